/*
 * Describes a publication job that names its publication either by PublicationId or by inline
 * PXmlPublication settings, together with catalog item, catalog base type and database type ids
 * and an optional name. Both constructors end in init. The XML constructor first reads its values
 * through the static getParametersFromXElement, which expects the child element names that
 * AsXElement writes. Validate requires that either PublicationId or Settings is present and that
 * the other three ids are set, and DoesProduceResult reports that this job yields a result.
 */
using System.Xml.Linq;
using Renraro.Localization;
using Renraro.Queries.Xml;

// $Id: 0f62df7a13ec467e6b8f2a506d87bc7fac0fdba2 $

namespace Renraro.Jobs
{
    public class JobAction_Publication : JobAction_Base
    {
        public override JobActionType ActionType
        {
            get { return JobActionType.Publication; }
        }

        public int? PublicationId { get; private set; }

        public int? CatalogItemId { get; private set; }
        public int? CatalogBaseTypeId { get; private set; }
        public int? DataBaseTypeId { get; private set; }

        public string PublicationName { get; private set; }

        public PXmlPublication Settings { get; private set; }


        public JobAction_Publication(int? publicationId, int? catalogItemId, int? catalogBaseTypeId, int? dataBaseTypeId, string publicationName, PXmlPublication settings)
        {
            this.init(publicationId, catalogItemId, catalogBaseTypeId, dataBaseTypeId, publicationName, settings);
        }
        /// <summary>
        /// Reads every value into locals first and assigns them only through init.
        /// </summary>
        public JobAction_Publication(XElement jobActionXElement)
        {
            int? publicationId, catalogItemId, catalogBaseTypeId, dataBaseTypeId;
            string publicationName;
            PXmlPublication settings;

            getParametersFromXElement(
                  jobActionXElement
                , out publicationId
                , out catalogItemId
                , out catalogBaseTypeId
                , out dataBaseTypeId
                , out publicationName
                , out settings
                );

            this.init(publicationId, catalogItemId, catalogBaseTypeId, dataBaseTypeId, publicationName, settings);
        }

        private void init(int? publicationId, int? catalogItemId, int? catalogBaseTypeId, int? dataBaseTypeId, string publicationName, PXmlPublication settings)
        {
            this.PublicationId = publicationId;
            this.CatalogItemId = catalogItemId;
            this.CatalogBaseTypeId = catalogBaseTypeId;
            this.DataBaseTypeId = dataBaseTypeId;
            this.PublicationName = publicationName;
            this.Settings = settings;
        }

        public override void Validate()
        {
            // The checks run in this order and the first failure is thrown. For example, with
            // PublicationId, Settings and CatalogItemId all null, only the neither-id-nor-xml
            // message is raised.
            if (this.PublicationId == null && this.Settings == null)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.JobValidationException_publication_neither_id_nor_xml));
            }
            if (this.CatalogItemId == null)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.JobValidationException_catalogItemId_must_be_set));
            }
            if (this.CatalogBaseTypeId == null)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.JobValidationException_catalogBaseTypeId_must_be_set));
            }
            if (this.DataBaseTypeId == null)
            {
                throw new JobValidationException(LOC.TEXT(LOC.ID.JobValidationException_dataBaseTypeId_must_be_set));
            }
        }

        public override bool DoesProduceResult()
        {
            return true;
        }

        public override XElement AsXElement()
        {
            // A null id is written as an empty element, since XElement treats null content as no
            // content.
            XElement element = this.asXElement(
                  new XElement("PublicationId", PublicationId)
                , new XElement("CatalogItemId", CatalogItemId)
                , new XElement("CatalogBaseTypeId", CatalogBaseTypeId)
                , new XElement("DataBaseTypeId", DataBaseTypeId)
                , new XElement("PublicationName", PublicationName)
                , this.Settings == null ? null : new XElement("Settings", this.Settings.ToXml())
                );

            return element;
        }

        /// <summary>
        /// Static, so it needs no instance; it fills all six out values from the child elements.
        /// </summary>
        public static void getParametersFromXElement(XElement jobActionXElement, out int? publicationId, out int? catalogItemId, out int? catalogBaseTypeId, out int? dataBaseTypeId, out string publicationName, out PXmlPublication settings)
        {
            // PublicationId and PublicationName allow null, while the three ids that Validate
            // requires are read with DoNotAllowNull.
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, "PublicationId", NullHandling.AllowNull, out publicationId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, "CatalogItemId", NullHandling.DoNotAllowNull, out catalogItemId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, "CatalogBaseTypeId", NullHandling.DoNotAllowNull, out catalogBaseTypeId);
            XDocumentUtil.GetIntegerFromChildElement(jobActionXElement, "DataBaseTypeId", NullHandling.DoNotAllowNull, out dataBaseTypeId);
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "PublicationName", NullHandling.AllowNull, out publicationName);

            string settingsAsString;
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Settings", NullHandling.AllowNull, out settingsAsString);
            settings = null;
            // A missing or empty Settings string leaves settings null, so Validate then needs
            // PublicationId. Otherwise the text is parsed as XML with the shared
            // Statics.XDocumentLoadOptions and wrapped in a PXmlPublication.
            if (!string.IsNullOrEmpty(settingsAsString))
            {
                settings = new PXmlPublication(XElement.Parse(settingsAsString, Statics.XDocumentLoadOptions));
            }
        }

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            // Base fields are compared first, then each publication field in turn under its XML
            // name.
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);
            JobAction_Publication otherPublication = other as JobAction_Publication;

            CompareHelper.ThrowIfValuesAreNotEqual("PublicationId", this.PublicationId, otherPublication.PublicationId);
            CompareHelper.ThrowIfValuesAreNotEqual("CatalogItemId", this.CatalogItemId, otherPublication.CatalogItemId);
            CompareHelper.ThrowIfValuesAreNotEqual("CatalogBaseTypeId", this.CatalogBaseTypeId, otherPublication.CatalogBaseTypeId);
            CompareHelper.ThrowIfValuesAreNotEqual("DataBaseTypeId", this.DataBaseTypeId, otherPublication.DataBaseTypeId);
            CompareHelper.ThrowIfValuesAreNotEqual("PublicationName", this.PublicationName, otherPublication.PublicationName);
            // Settings are compared by their ToString text. The null-conditional turns a missing
            // Settings into null instead of throwing.
            CompareHelper.ThrowIfValuesAreNotEqual("Settings", this.Settings?.ToString(), otherPublication.Settings?.ToString());
        }

        public override object Clone()
        {
            // The clone gets the same Settings value as this action, not one rebuilt from XML.
            JobAction_Publication clone = new JobAction_Publication(this.PublicationId, this.CatalogItemId, this.CatalogBaseTypeId, this.DataBaseTypeId, this.PublicationName, this.Settings);

            return clone;
        }
    }
}

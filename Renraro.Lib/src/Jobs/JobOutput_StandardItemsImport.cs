/*
 * Carries the counters from a standard items import (inserted, updated, binaries uploaded,
 * warnings) on top of the base message output. The counters can round-trip through XML: AsXElement
 * adds one child element per counter, and InitializeFromOutputXElement reads the same names back.
 * ThrowIfNotSame and Clone extend the base behaviour so that all four counters take part in
 * comparison and copying.
 */
using System;
using System.Xml.Linq;

namespace Renraro.Jobs
{
    public class JobOutput_StandardItemsImport : JobOutput_Message
    {
        protected override JobOutputType jobOutputType()
        {
            return JobOutputType.StandardItemsImport;
        }
        public int ItemsInserted { get; private set; }
        public int ItemsUpdated { get; private set; }
        public int BinariesUploaded { get; private set; }
        public int NoOfWarnings { get; private set; }
        
        /// <summary>
        /// Only ItemsInserted is set explicitly; the other three counters keep the int default of
        /// 0.
        /// </summary>
        public JobOutput_StandardItemsImport() : base() {
            ItemsInserted = 0;
        }

        public JobOutput_StandardItemsImport(string message
                , int itemsInserted
                , int itemsUpdated
                , int binariesUploaded
                , int noOfWarnings
            ) : base(message) {
            this.ItemsInserted = itemsInserted;
            this.ItemsUpdated = itemsUpdated;
            this.BinariesUploaded = binariesUploaded;
            this.NoOfWarnings = noOfWarnings;
        }

        /// <summary>
        /// The base element is built first, then the four counter elements are appended in a fixed
        /// order under the same names that InitializeFromOutputXElement looks up.
        /// </summary>
        public override XElement AsXElement()  {
            var xElement = base.AsXElement();
            xElement.Add(new XElement("ItemsInserted", this.ItemsInserted));
            xElement.Add(new XElement("ItemsUpdated", this.ItemsUpdated));
            xElement.Add(new XElement("BinariesUploaded", this.BinariesUploaded));
            xElement.Add(new XElement("NoOfWarnings", this.NoOfWarnings));
            return xElement;
        }

        /// <summary>
        /// Base fields are restored first. Each counter element must be present, since a missing
        /// one makes Element return null and accessing Value throws. Its text must parse as an int,
        /// or Convert.ToInt32 throws a FormatException; for example "12" becomes 12.
        /// </summary>
        public override void InitializeFromOutputXElement(XElement outputXElement)
        {
            base.InitializeFromOutputXElement(outputXElement);
            ItemsInserted = Convert.ToInt32(outputXElement.Element("ItemsInserted").Value);
            ItemsUpdated = Convert.ToInt32(outputXElement.Element("ItemsUpdated").Value);
            BinariesUploaded = Convert.ToInt32(outputXElement.Element("BinariesUploaded").Value);
            NoOfWarnings = Convert.ToInt32(outputXElement.Element("NoOfWarnings").Value);
        }

        public override void ThrowIfNotSame(JobOutputBase other, BinaryCompareKind binaryCompareKind)
        {
            base.ThrowIfNotSame(other, binaryCompareKind);
            // The type check runs after the base comparison, so a base-level mismatch is reported
            // before a type mismatch.
            if (!(other is JobOutput_StandardItemsImport))
            {
                throw new CompareException("Supplied 'other' JobOutputBase is not of dynamic type JobOutput_StandardItemsImport. "); 
            }
            var o = other as JobOutput_StandardItemsImport;

            // The counters are compared in the same order they are serialized.
            CompareHelper.ThrowIfValuesAreNotEqual<int>("ItemsInserted", ItemsInserted, o.ItemsInserted);
            CompareHelper.ThrowIfValuesAreNotEqual<int>("ItemsUpdated", ItemsUpdated, o.ItemsUpdated);
            CompareHelper.ThrowIfValuesAreNotEqual<int>("BinariesUploaded", BinariesUploaded, o.BinariesUploaded);
            CompareHelper.ThrowIfValuesAreNotEqual<int>("NoOfWarnings", NoOfWarnings, o.NoOfWarnings);
        }

        public override object Clone()
        {
            // The copy is built through the full constructor, passing Message and all four
            // counters.
            var res = new JobOutput_StandardItemsImport(
                            this.Message, 
                            this.ItemsInserted, 
                            this.ItemsUpdated,
                            this.BinariesUploaded,
                            this.NoOfWarnings);
            return res;
        }

        public JobOutput_StandardItemsImport CloneJobOutputStandardItemsImport()
        {
            var res = this.Clone() as JobOutput_StandardItemsImport;
            return res;
        }

        /// <summary>
        /// Only the type, the message and ItemsInserted appear in the text; the other counters are
        /// left out.
        /// </summary>
        public override string ToString()
        {
            var s = string.Format("{0} - Message: '{1}' - ItemsInserted: {2}", jobOutputType(), Message, this.ItemsInserted);
            return s;
        }

    }
}

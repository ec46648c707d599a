/*
 * Describes a job that runs one query text and yields a result. In XML the query is stored through
 * JobEncodingHelper.Base64ZipString. getParametersFromXElement, which the XML constructor calls
 * before init, decodes it again with UnBase64ZipString. Validate checks nothing.
 */
using System.Xml.Linq;

// $Id: 13f37c4417f085a7dfc6071a5476999368efa0b2 $

namespace Renraro.Jobs
{
    public class JobAction_RenraroQuery : JobAction_Base
    {
        public override JobActionType ActionType
        {
            get { return JobActionType.RenraroQuery; }
        }

        public string Query { get; private set; }

        public JobAction_RenraroQuery(string query)
        {
            this.init(query);
        }
        public JobAction_RenraroQuery(XElement jobActionXElement)
        {
            string query;
            getParametersFromXElement(jobActionXElement, out query);

            this.init(query);
        }

        private void init(string query)
        {
            this.Query = query;
        }

        public override void Validate()
        {
        }

        public override bool DoesProduceResult()
        {
            return true;
        }

        public override XElement AsXElement()
        {
            XElement element = this.asXElement(
                new XElement("Query", JobEncodingHelper.Base64ZipString(Query))
                );
            return element;
        }

        public static void getParametersFromXElement(XElement jobActionXElement, out string query)
        {
            string queryAsBase64;
            // The Query element is read with AllowNull, so a missing element passes null to
            // UnBase64ZipString.
            XDocumentUtil.GetStringFromChildElement(jobActionXElement, "Query", NullHandling.AllowNull, out queryAsBase64);

            query = JobEncodingHelper.UnBase64ZipString(queryAsBase64);
        }

        public override void ThrowExceptionIfNotSameJobAction(JobAction_Base other, BinaryCompareKind binaryCompare)
        {
            // After the base comparison, the decoded query texts are compared, not their encoded
            // form.
            base.ThrowExceptionIfNotSameJobAction(other, binaryCompare);
            JobAction_RenraroQuery otherQuery = other as JobAction_RenraroQuery;
            CompareHelper.ThrowIfValuesAreNotEqual("Query", this.Query, otherQuery.Query);
        }
        public override object Clone()
        {
            // Strings are immutable, so sharing Query with the clone is enough.
            JobAction_RenraroQuery clone = new JobAction_RenraroQuery(this.Query);
            return clone;
        }
    }
}

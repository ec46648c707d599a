using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace Renraro.AddIn.Office.RenraroAPI
{
    /// <summary>
    /// Client proxy of the service's GetData.asmx (SOAP 1.1, document/literal, wrapped), with the four operations the
    /// panel calls. The binding name and namespace must match the service's disco document for Discover() to succeed.
    /// </summary>
    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "GetDataSoap", Namespace = "http://tempuri.org/")]
    public partial class GetData : SoapHttpClientProtocol
    {
        [SoapDocumentMethod("http://tempuri.org/GetLanguages", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetLanguages()
        {
            object[] results = this.Invoke("GetLanguages", new object[0]);
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetSelectableFeatures", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetSelectableFeatures(string language)
        {
            object[] results = this.Invoke("GetSelectableFeatures", new object[] { language });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/GetTypesUsedBy", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string GetTypesUsedBy(int[] itemIDs, string language)
        {
            object[] results = this.Invoke("GetTypesUsedBy", new object[] { itemIDs, language });
            return ((string)(results[0]));
        }

        [SoapDocumentMethod("http://tempuri.org/ExecuteQuery", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public string ExecuteQuery(string query)
        {
            object[] results = this.Invoke("ExecuteQuery", new object[] { query });
            return ((string)(results[0]));
        }
    }

    // Completion arguments of the service's asynchronous calls (the delegates in CompletedEventHandlers.cs).
    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public class StringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs
    {
        private object[] results;

        internal StringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) :
                base(exception, cancelled, userState)
        {
            this.results = results;
        }

        public string Result
        {
            get
            {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }

    public class ExecuteQueryCompletedEventArgs : StringCompletedEventArgs { internal ExecuteQueryCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class FilterValuesToUrlQueryPartCompletedEventArgs : StringCompletedEventArgs { internal FilterValuesToUrlQueryPartCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class GetFilterAsHtmlCompletedEventArgs : StringCompletedEventArgs { internal GetFilterAsHtmlCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class GetFilterAsXmlCompletedEventArgs : StringCompletedEventArgs { internal GetFilterAsXmlCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class GetLanguagesCompletedEventArgs : StringCompletedEventArgs { internal GetLanguagesCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class GetSelectableFeaturesCompletedEventArgs : StringCompletedEventArgs { internal GetSelectableFeaturesCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class GetTypesUsedByCompletedEventArgs : StringCompletedEventArgs { internal GetTypesUsedByCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class ShortFormToXmlWhereClauseCompletedEventArgs : StringCompletedEventArgs { internal ShortFormToXmlWhereClauseCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
    public class XmlSubmitToUrlQueryPartCompletedEventArgs : StringCompletedEventArgs { internal XmlSubmitToUrlQueryPartCompletedEventArgs(object[] r, System.Exception e, bool c, object u) : base(r, e, c, u) { } }
}

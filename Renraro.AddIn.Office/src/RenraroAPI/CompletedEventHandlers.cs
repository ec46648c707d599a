using System.CodeDom.Compiler;
using System.Web.Services;

namespace Renraro.AddIn.Office.RenraroAPI
{
    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void CalcImageScaleCompletedEventHandler(object sender, CalcImageScaleCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void ExecuteQueryCompletedEventHandler(object sender, ExecuteQueryCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void FilterValuesToUrlQueryPartCompletedEventHandler(object sender, FilterValuesToUrlQueryPartCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void GetFilterAsHtmlCompletedEventHandler(object sender, GetFilterAsHtmlCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void GetFilterAsXmlCompletedEventHandler(object sender, GetFilterAsXmlCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void GetLanguagesCompletedEventHandler(object sender, GetLanguagesCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void GetSelectableFeaturesCompletedEventHandler(object sender, GetSelectableFeaturesCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void GetTypesUsedByCompletedEventHandler(object sender, GetTypesUsedByCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void ShortFormToXmlWhereClauseCompletedEventHandler(object sender, ShortFormToXmlWhereClauseCompletedEventArgs e);

    [GeneratedCode("System.Web.Services", "4.8.3761.0")]
    public delegate void XmlSubmitToUrlQueryPartCompletedEventHandler(object sender, XmlSubmitToUrlQueryPartCompletedEventArgs e);
}

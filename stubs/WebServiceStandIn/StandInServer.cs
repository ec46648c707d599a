// Stand-in for the product's web service, for running the add-in here: the HTTP side. GetData.asmx answers the service
// page, ?disco and SOAP 1.1 calls (document/literal, namespace http://tempuri.org/, binding GetDataSoap); image.aspx
// answers ?ID={guid}&size=WxH with a PNG.
using System;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace WebServiceStandIn
{
    public class StandInServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://tempuri.org/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Catalogue catalogue;

        public StandInServer(Catalogue catalogue, int port)
        {
            this.catalogue = catalogue;
            Url = $"http://127.0.0.1:{port}/GetData.asmx";
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
        }

        public string Url { get; }

        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (listener.IsListening)
                {
                    HttpListenerContext context;
                    try { context = listener.GetContext(); } catch (Exception) { return; }
                    ThreadPool.QueueUserWorkItem(_ => handle(context));
                }
            }) { IsBackground = true }.Start();
        }

        public void Dispose() => listener.Close();

        private void handle(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url.AbsolutePath.ToLowerInvariant();
            try
            {
                if (path.EndsWith("/image.aspx"))
                {
                    byte[] png = catalogue.GetImage(Guid.Parse(request.QueryString["ID"]), request.QueryString["size"]);
                    if (png == null) write(context, 404, "text/plain", "Unknown image");
                    else write(context, 200, "image/png", png);
                }
                else if (!path.EndsWith(".asmx"))
                    write(context, 404, "text/plain", "Not found");
                else if (request.HttpMethod == "POST")
                    soapCall(context);
                else if (request.Url.Query == "?disco")
                    write(context, 200, "text/xml; charset=utf-8", new XElement((XNamespace)"http://schemas.xmlsoap.org/disco/" + "discovery",
                        new XElement((XNamespace)"http://schemas.xmlsoap.org/disco/soap/" + "soap",
                            new XAttribute("address", request.Url.GetLeftPart(UriPartial.Path)),
                            new XAttribute(XNamespace.Xmlns + "q1", Ns), new XAttribute("binding", "q1:GetDataSoap"))).ToString());
                else
                    write(context, 200, "text/html; charset=utf-8", "<html><head><link rel=\"alternate\" type=\"text/xml\" href=\""
                        + request.Url.Segments.Last() + "?disco\" /></head><body><h1>GetData</h1></body></html>");
            }
            catch (Exception ex)
            {
                write(context, 500, "text/plain", ex.Message);
            }
            finally
            {
                context.Response.Close();
            }
        }

        /// <summary>A failing call answers with a SOAP fault carrying the error message.</summary>
        private void soapCall(HttpListenerContext context)
        {
            // The operation is taken from the first element in the Body and the SOAPAction header
            // is ignored, whereas ASMX routes SOAP 1.1 calls by SOAPAction by default.
            var call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
            string operation = call.Name.LocalName;
            int status = 200;
            XElement body;
            try
            {
                string result = operation switch
                {
                    "GetLanguages" => catalogue.GetLanguages(),
                    "GetSelectableFeatures" => catalogue.GetSelectableFeatures((string)call.Element(Ns + "language")),
                    "GetTypesUsedBy" => catalogue.GetTypesUsedBy(call.Element(Ns + "itemIDs").Elements().Select(e => (int)e).ToArray(), (string)call.Element(Ns + "language")),
                    "ExecuteQuery" => catalogue.ExecuteQuery((string)call.Element(Ns + "query")),
                    _ => throw new NotSupportedException("Unknown operation " + operation),
                };
                body = new XElement(Ns + (operation + "Response"), new XElement(Ns + (operation + "Result"), result));
            }
            catch (Exception ex)
            {
                status = 500;
                body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", ex.Message), new XElement("detail"));
            }
            write(context, status, "text/xml; charset=utf-8",
                new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body)).ToString());
        }

        private static void write(HttpListenerContext context, int status, string contentType, string text) =>
            write(context, status, contentType, Encoding.UTF8.GetBytes(text));

        private static void write(HttpListenerContext context, int status, string contentType, byte[] body)
        {
            context.Response.StatusCode = status;
            context.Response.ContentType = contentType;
            context.Response.ContentLength64 = body.Length;
            context.Response.OutputStream.Write(body, 0, body.Length);
        }
    }
}

// Stand-in for the vendor's serial-number SOAP service (SerialNumberGenerator30), the licence service that
// 009_JalraRo's SerialNumberGenerator30SoapClient calls. A licence service stand-in issues nothing: every SOAP
// operation is answered with a refusal (a SOAP 1.1 fault) whose reason repeats the operation and the field
// values received. Listens on 127.0.0.1:5095 (or --urls).
using System.Xml.Linq;

namespace SerialService
{
    public static class SerialServiceHost
    {
        public static void Main(string[] args)
        {
            Build(args, "http://127.0.0.1:5095").Run();
        }

        public static WebApplication Build(string[] args, string url)
        {
            WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
            if (builder.Configuration["urls"] == null)
                builder.WebHost.UseUrls(url);
            WebApplication app = builder.Build();
            app.MapPost("/{**path}", async (HttpRequest request) =>
            {
                XDocument envelope = await XDocument.LoadAsync(request.Body, LoadOptions.None, request.HttpContext.RequestAborted);
                XElement operation = envelope.Root?.Elements().FirstOrDefault(e => e.Name.LocalName == "Body")?.Elements().FirstOrDefault();
                string reason = operation == null
                    ? "Serial number request refused: no SOAP operation received"
                    : "Serial number request refused: " + operation.Name.LocalName + "(" + string.Join(", ", operation.Elements().Select(f =>
                        f.Name.LocalName + "=" + (f.HasElements ? "[" + string.Join(",", f.Elements().Select(i => i.Value)) + "]" : f.Value))) + ")";
                XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
                XDocument fault = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap),
                    new XElement(soap + "Body", new XElement(soap + "Fault",
                        new XElement("faultcode", "soap:Client"),
                        new XElement("faultstring", reason)))));
                return Results.Text(fault.ToString(SaveOptions.DisableFormatting), "text/xml; charset=utf-8", statusCode: 500);
            });
            return app;
        }
    }
}

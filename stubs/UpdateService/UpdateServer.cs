// Stand-in for the tax authority's SOAP update service: answers GetActiveTemplatesList and
// UploadActiveTemplates as an ASMX service does (SOAP 1.1, document/literal wrapped, XmlSerializer).
using System;
using System.Net;
using System.Threading;
using System.Xml;
using System.Xml.Serialization;
using BELRETOR.TaxPayer.ServicesHelper.UpdateServiceReference;

namespace UpdateService
{
    public class UpdateServer
    {
        private const string Ns = "http://tempuri.org/";
        private const string SoapNs = "http://schemas.xmlsoap.org/soap/envelope/";
        private readonly TemplateCatalog catalog;
        private readonly HttpListener listener = new HttpListener();

        public UpdateServer(TemplateCatalog catalog, int port)
        {
            this.catalog = catalog;
            Url = String.Format("http://127.0.0.1:{0}/UpdateService.asmx", port);
            listener.Prefixes.Add(String.Format("http://127.0.0.1:{0}/", port));
        }

        public string Url { get; private set; }

        /// <summary>
        /// Starts answering requests on a background thread.
        /// </summary>
        public void Start()
        {
            listener.Start();
            new Thread(() =>
            {
                while (true)
                {
                    try
                    {
                        Answer(listener.GetContext());
                    }
                    catch (Exception ex)
                    {
                        Console.Error.WriteLine(ex.Message);
                    }
                }
            }) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Every request gets a SOAP 1.1 envelope, whatever its method or path. No WSDL is served
        /// for ?wsdl and SOAP 1.2 requests are not told apart, unlike a real ASMX service.
        /// </summary>
        private void Answer(HttpListenerContext context)
        {
            string action = (context.Request.Headers["SOAPAction"] ?? "").Trim('"');
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (XmlWriter writer = XmlWriter.Create(context.Response.OutputStream, new XmlWriterSettings { Encoding = new System.Text.UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SoapNs);
                writer.WriteStartElement("Body", SoapNs);
                try
                {
                    XmlReader reader = XmlReader.Create(context.Request.InputStream);
                    reader.ReadToDescendant("Body", SoapNs);
                    reader.ReadStartElement();
                    reader.MoveToContent();
                    switch (action)
                    {
                        case Ns + "GetActiveTemplatesList":
                            Wrapper("GetActiveTemplatesListResponse", "GetActiveTemplatesListResult", typeof(TemplateHeader[]))
                                .Serialize(writer, new object[] { catalog.ActiveHeaders() });
                            break;
                        case Ns + "UploadActiveTemplates":
                            // Of the service's operations, only this one and
                            // GetActiveTemplatesList are answered. Any other SOAPAction gets a
                            // soap:Server fault with the message ASMX uses for an unknown action.
                            object[] request = (object[])Wrapper("UploadActiveTemplates", "taxIds", typeof(string[])).Deserialize(reader);
                            Wrapper("UploadActiveTemplatesResponse", "UploadActiveTemplatesResult", typeof(UploadEnvelope))
                                .Serialize(writer, new object[] { catalog.Envelope((string[])request[0] ?? new string[0]) });
                            break;
                        default:
                            throw new InvalidOperationException("Server did not recognize the value of HTTP Header SOAPAction: " + action);
                    }
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    writer.WriteStartElement("Fault", SoapNs);
                    writer.WriteElementString("faultcode", "soap:Server");
                    writer.WriteElementString("faultstring", ex.Message);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            context.Response.Close();
        }

        /// <summary>
        /// The serializer of a wrapper element holding one member, as the SOAP client proxy maps it.
        /// </summary>
        private static XmlSerializer Wrapper(string element, string member, Type type)
        {
            XmlReflectionMember[] members = { new XmlReflectionMember { MemberName = member, MemberType = type } };
            return XmlSerializer.FromMappings(new[] { new XmlReflectionImporter().ImportMembersMapping(element, Ns, members, true) })[0];
        }
    }
}

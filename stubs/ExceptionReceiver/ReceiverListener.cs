// Stand-in for the developers' SOAP exception receiver service: answers the Receive call of the
// BELRETOR.Forms.ExceptionReceiver.Receiver proxy on 127.0.0.1 and appends one line per report
// (application, title, message, info, details; tab-separated, line breaks written as \r \n).
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;

namespace ExceptionReceiver
{
    public class ReceiverListener
    {
        const string ServiceNamespace = "http://tempuri.org/";
        static readonly string[] Parameters = { "application", "title", "message", "info", "details" };

        readonly HttpListener listener = new HttpListener();
        readonly string logPath;

        public ReceiverListener(int port, string logPath)
        {
            Url = "http://127.0.0.1:" + port + "/";
            this.logPath = logPath;
            listener.Prefixes.Add(Url);
        }

        public string Url { get; }

        public void Start()
        {
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (true)
            {
                HttpListenerContext context = listener.GetContext();
                string reply;
                try
                {
                    Record(context.Request.InputStream);
                    reply = "<ReceiveResponse xmlns=\"" + ServiceNamespace + "\" />";
                }
                catch (Exception ex)
                {
                    context.Response.StatusCode = 500;
                    reply = "<soap:Fault><faultcode>soap:Client</faultcode><faultstring>" + System.Security.SecurityElement.Escape(ex.Message) + "</faultstring></soap:Fault>";
                }
                byte[] body = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\"><soap:Body>" + reply + "</soap:Body></soap:Envelope>");
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.ContentLength64 = body.Length;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        }

        void Record(Stream request)
        {
            XmlDocument envelope = new XmlDocument();
            envelope.Load(request);
            XmlElement receive = envelope.GetElementsByTagName("Receive", ServiceNamespace)[0] as XmlElement;
            if (receive == null)
                throw new InvalidOperationException("No Receive call in the request");
            string[] fields = new string[Parameters.Length];
            for (int i = 0; i < Parameters.Length; i++)
            {
                XmlElement field = receive[Parameters[i], ServiceNamespace];
                fields[i] = field == null ? "" : field.InnerText.Replace("\\", "\\\\").Replace("\r", "\\r").Replace("\n", "\\n").Replace("\t", "\\t");
            }
            lock (listener)
                File.AppendAllText(logPath, string.Join("\t", fields) + Environment.NewLine, new UTF8Encoding(false));
        }
    }
}

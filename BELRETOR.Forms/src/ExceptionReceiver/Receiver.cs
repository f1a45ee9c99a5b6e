using System.Web.Services;
using System.Web.Services.Protocols;

namespace BELRETOR.Forms.ExceptionReceiver
{
    /// <summary>SOAP client proxy of the developers' exception receiver service.</summary>
    [WebServiceBinding(Name = "ReceiverSoap", Namespace = "http://tempuri.org/")]
    public class Receiver : SoapHttpClientProtocol
    {
        // BeginInvoke("Receive") takes the operation's description from this method.
        [SoapDocumentMethod("http://tempuri.org/Receive", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void Receive(string application, string title, string message, string info, string details)
        {
            this.Invoke("Receive", new object[] { application, title, message, info, details });
        }

        /// <summary>Sends without waiting; the answer and any error are not looked at.</summary>
        public void ReceiveAsync(string application, string title, string message, string info, string details)
        {
            this.BeginInvoke("Receive", new object[] { application, title, message, info, details }, null, null);
        }
    }
}

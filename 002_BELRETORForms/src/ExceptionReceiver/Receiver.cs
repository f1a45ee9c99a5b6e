using System.ComponentModel;
using System.Threading;
using System.Web.Services;
using System.Web.Services.Protocols;

namespace BELRETOR.Forms.ExceptionReceiver
{
    /// <summary>SOAP client proxy of the developers' exception receiver service.</summary>
    [WebServiceBinding(Name = "ReceiverSoap", Namespace = "http://tempuri.org/")]
    public class Receiver : SoapHttpClientProtocol
    {
        private SendOrPostCallback ReceiveOperationCompleted;

        public Receiver()
        {
            this.Url = "http://www.receiver.example/ExceptionReceiver/Receiver.asmx";
        }

        public event AsyncCompletedEventHandler ReceiveCompleted;

        [SoapDocumentMethod("http://tempuri.org/Receive", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public void Receive(string application, string title, string message, string info, string details)
        {
            this.Invoke("Receive", new object[] { application, title, message, info, details });
        }

        public void ReceiveAsync(string application, string title, string message, string info, string details)
        {
            if (this.ReceiveOperationCompleted == null)
                this.ReceiveOperationCompleted = new SendOrPostCallback(this.OnReceiveOperationCompleted);
            this.InvokeAsync("Receive", new object[] { application, title, message, info, details }, this.ReceiveOperationCompleted, null);
        }

        private void OnReceiveOperationCompleted(object arg)
        {
            if (this.ReceiveCompleted != null)
            {
                InvokeCompletedEventArgs invokeArgs = (InvokeCompletedEventArgs)arg;
                this.ReceiveCompleted(this, new AsyncCompletedEventArgs(invokeArgs.Error, invokeArgs.Cancelled, invokeArgs.UserState));
            }
        }
    }
}

/*
 * Stores a Message and, when Notify is called, passes it to NotifyClient subscribers, doing
 * nothing if none are attached.
 */
namespace BELRETOR.TaxPayer.GUI
{
    public class ProcessHandler
    {
        public event OnNotifyClient NotifyClient;

        private string _Message;
        public string Message
        {
            get { return _Message; }
            set { _Message = value; }
        }

        public void Notify()
        {
            if (NotifyClient != null)
                NotifyClient(Message);
        }
    }
}

// Stand-in for the developers' SOAP exception receiver service: the command line entry.
// Usage: mono ExceptionReceiver.exe <port> [log file]
using System;
using System.IO;
using System.Threading;

namespace ExceptionReceiver
{
    static class Program
    {
        static void Main(string[] args)
        {
            string log = Path.GetFullPath(args.Length > 1 ? args[1] : "ExceptionReceiver.log");
            ReceiverListener listener = new ReceiverListener(int.Parse(args[0]), log);
            listener.Start();
            Console.WriteLine("Receiving reports on {0}, recording them in {1}", listener.Url, log);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

// Stand-in for the tax authority's SOAP update service: the command line entry.
// Usage: mono UpdateService.exe serve <port> <templates file>
//        mono UpdateService.exe file <out path> <templates file>   (an update file for "Update from file")
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using BELRETOR.Resources;

namespace UpdateService
{
    static class Program
    {
        static void Main(string[] args)
        {
            TemplateCatalog catalog = new TemplateCatalog(args[2]);
            ResourceAccess.Dispose();
            if (args[0] == "file")
            {
                using (FileStream stream = File.Create(args[1]))
                    new BinaryFormatter().Serialize(stream, catalog.Envelope(catalog.ActiveHeaders().Select(h => h.TaxId)));
                Console.WriteLine("Wrote {0} templates to {1}", catalog.ActiveHeaders().Length, args[1]);
                return;
            }
            UpdateServer server = new UpdateServer(catalog, int.Parse(args[1]));
            server.Start();
            Console.WriteLine("Serving {0} templates at {1}", catalog.ActiveHeaders().Length, server.Url);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

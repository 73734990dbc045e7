// Stand-in for the UHF RFID reader device (not the device itself): the command line that starts it.
using System;
using System.IO;
using System.Threading;

namespace ReaderStandIn
{
    static class Program
    {
        /// <summary>
        /// ReaderStandIn.exe [--model DWARFG2] [--port 10001] [--tags tags.txt] [--firmware 0215]
        /// </summary>
        static void Main(string[] args)
        {
            string model = "DWARFG2";
            string firmware = "0215";
            string tags = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "tags.txt");
            int port = 10001;
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--model": model = args[i + 1].ToUpper(); break;
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--tags": tags = args[i + 1]; break;
                    case "--firmware": firmware = args[i + 1]; break;
                    default: Console.Error.WriteLine("unknown option " + args[i]); return;
                }
            }
            StandInReader reader = new StandInReader(model, firmware, tags);
            reader.Start(port);
            Console.WriteLine("Reader stand-in " + model + " (firmware " + firmware + ") listening on 127.0.0.1:" + reader.Port + " with the tags of " + tags);
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

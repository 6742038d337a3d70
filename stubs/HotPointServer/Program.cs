// Stand-in for the hot-point server: runs a HotPointReceiver on 127.0.0.1.
// Usage: HotPointServer [port=8080] [maxRequests=100] [maxSeconds=60]; it exits after that many requests
// or seconds. Point the game's HTTP client at it with HTTP_PROXY=http://127.0.0.1:<port>.
using System;

namespace HotPointServer
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            int port = args.Length > 0 ? int.Parse(args[0]) : 8080;
            int maxRequests = args.Length > 1 ? int.Parse(args[1]) : 100;
            int maxSeconds = args.Length > 2 ? int.Parse(args[2]) : 60;
            using (HotPointReceiver receiver = new HotPointReceiver(port, Console.WriteLine))
            {
                Console.WriteLine("HotPointServer: listening on 127.0.0.1:" + receiver.Port + " for " + maxRequests +
                                  " requests or " + maxSeconds + " s");
                int served = receiver.Serve(maxRequests, TimeSpan.FromSeconds(maxSeconds));
                Console.WriteLine("HotPointServer: answered " + served + " requests, exiting");
            }
            return 0;
        }
    }
}

using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SelleBex.Tests
{
    /// <summary>
    /// stubs/SchoolServer, started once for the whole run (by AppSession, before the first app starts) on a free
    /// port of 127.0.0.1, in this process, so that the SMS and mails it writes to the console show in
    /// AppSession.Output. SELLEBEX_SERVER points the app at it before anything reads Constants.
    /// </summary>
    static class SchoolServerForTests
    {
        public static string Url { get; private set; }

        internal static void Start()
        {
            if (Url != null)
                return;
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Url = "http://127.0.0.1:" + port + "/";
            Environment.SetEnvironmentVariable("SELLEBEX_SERVER", Url);
            var entry = typeof(SchoolServer.Api).Assembly.EntryPoint;
            new Thread(() => entry.Invoke(null, new object[] { new[] { "--urls", Url.TrimEnd('/') } })) { IsBackground = true }.Start();
            using (var client = new System.Net.Http.HttpClient())
                for (DateTime end = DateTime.UtcNow.AddSeconds(30); ; Thread.Sleep(100))
                    try
                    {
                        client.GetAsync(Url).Wait();
                        return;
                    }
                    catch (AggregateException) when (DateTime.UtcNow < end)
                    {
                    }
        }
    }
}

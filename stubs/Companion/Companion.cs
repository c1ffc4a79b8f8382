// Stand-in for the companion server on port 8001, another program.
// Mono serves one HTTP request at a time, so a call back inside Server1's open call
// would wait for the timeout: it answers first, then calls back.
using System;
using System.ServiceModel;
using System.Threading;
using static Server.lab5;

namespace Companion
{
    public class MyService : IMyService
    {
        public int GetInt(int Num)
        {
            Console.WriteLine(Num);
            if (Num > 0) ThreadPool.QueueUserWorkItem(_ =>
            {
                using (ChannelFactory<IMyService> factory = new ChannelFactory<IMyService>(
                    new BasicHttpBinding(), new EndpointAddress("http://localhost:8002/MyService")))
                    factory.CreateChannel().GetInt(Num - 1);
            });
            return 0;
        }
    }

    class Program
    {
        static void Main(string[] args)
        {
            ServiceHost selfHost = new ServiceHost(typeof(MyService), new Uri("http://localhost:8001/MyService"));
            selfHost.AddServiceEndpoint(typeof(IMyService), new BasicHttpBinding(), "");
            selfHost.Open();
            Console.WriteLine("Companion ready");
            Console.ReadLine();
            selfHost.Close();
        }
    }
}

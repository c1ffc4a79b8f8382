/*
 * Hosts a WCF service over basic HTTP on port 8002 whose GetInt prints the number, then calls the
 * same contract on a peer at port 8001 with a smaller number. Main serves requests until a console
 * line is read.
 */
using System;
using System.ServiceModel;

namespace Server
{
    public class lab5
    {
        [ServiceContract]
        public interface IMyService
        {
            [OperationContract]
                int GetInt(int Num);
        }

        // Service class which implements the service contract.
        public class MyService : IMyService
        {
            public int GetInt(int Num)
            {
                Console.WriteLine(Num);
                Uri baseAddress = new Uri("http://localhost:8001/MyService");
                EndpointAddress endpoint = new EndpointAddress(
                    baseAddress
                    );

                // Create a client
                BasicHttpBinding binding = new BasicHttpBinding();
                // The factory is disposed when the block ends, after every call to the peer has
                // returned.
                using (ChannelFactory<IMyService> factory = new ChannelFactory<IMyService>(
                    binding,
                    endpoint))
                {
                    
                    IMyService client = factory.CreateChannel();
                    // The peer's reply replaces Num; with Num 5 the peer gets 4, and if it answers
                    // 0 like this method does, the loop stops and the check below is skipped.
                    while (Num > 1) {
                        Num = client.GetInt(Num-1);
                    }
                    // An input of exactly 1 never enters the loop, so the peer still receives 0.
                    if (Num == 1) client.GetInt(Num - 1);
                }
                return 0;
            }
        }

        class Program
        {
            static void Main(string[] args)
            {
                // Create a URI to serve as the base address.
                Uri baseAddress = new Uri("http://localhost:8002/MyService");

                // Create a ServiceHost instance
                ServiceHost selfHost = new ServiceHost(typeof(MyService), baseAddress);

                // Add a service endpoint.
                selfHost.AddServiceEndpoint(typeof(IMyService), new BasicHttpBinding(), "");

                // Start the service.
                selfHost.Open();
                Console.WriteLine("Server1 ready");


                // Close the ServiceHost.
                Console.ReadLine();
                selfHost.Close();
            }
        }
    }
}

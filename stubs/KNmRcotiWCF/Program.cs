// Stand-in for the app server: serves IAppServerContract until the process is stopped.
// Usage: KNmRcotiWCF.exe PORT USER PASSWORD
using System;
using System.Threading;

namespace KNmRcotiWCF
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            AppServer.Start(int.Parse(args[0]), args[1], args[2]);
            Console.WriteLine("KNmRcotiWCF listening on net.tcp://localhost:" + args[0] + "/KNmRcotiWCF");
            Thread.Sleep(Timeout.Infinite);
        }
    }
}

// Stand-in for the warehouse server (the real one cannot be had here). It hosts the EAN service
// and the terminal service on 127.0.0.1 and answers them from a plain data file.
using System;
using System.IO;
using System.ServiceModel;
using System.Threading;

namespace ObdeDor.Server
{
	public static class Program
	{
		/// <summary>
		/// args: port, service name, optional data file (sklad.xml beside the program).
		/// </summary>
		public static void Main(string[] args)
		{
			string szSoubor = args.Length > 2 ? args[2] : Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sklad.xml");
			Sklad sklad = new Sklad(szSoubor);
			Hostuj(sklad, args[0], args[1]);
			Console.WriteLine("server: listening at 127.0.0.1:" + args[0] + "/" + args[1] + ", data " + szSoubor + ", version " + sklad.Verze);
			Thread.Sleep(Timeout.Infinite);
		}

		/// <summary>
		/// Opens both services at the paths that EANKusWebService and TerminalWebService build.
		/// </summary>
		public static ServiceHost[] Hostuj(Sklad sklad, string szPort, string szSluzba)
		{
			string szAdresa = "http://127.0.0.1:" + szPort + "/" + szSluzba + "/";
			ServiceHost ean = new ServiceHost(new EANKusService(sklad), new Uri(szAdresa + "EANKusWebService.asmx"));
			ean.AddServiceEndpoint(typeof(IEANKusService), new BasicHttpBinding(), "");
			ean.Open();
			ServiceHost terminal = new ServiceHost(new TerminalService(sklad), new Uri(szAdresa + "TerminalWebService.asmx"));
			terminal.AddServiceEndpoint(typeof(ITerminalService), new BasicHttpBinding(), "");
			terminal.Open();
			return new ServiceHost[] { ean, terminal };
		}
	}
}

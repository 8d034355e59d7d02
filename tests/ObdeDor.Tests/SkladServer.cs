using System;
using System.Collections.Specialized;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Xml.Linq;

using ObdeDor.Server;

namespace ObdeDor.Tests
{
	/// <summary>
	/// The stand-in warehouse server with its data file, hosted in the test process on a free
	/// loopback port, and the settings that point the program at it.
	/// </summary>
	public class SkladServer : IDisposable
	{
		private readonly ServiceHost[] m_hosty;

		/// <param name="szVerze">Another required version than the data file's.</param>
		public SkladServer(string szVerze = null)
		{
			string szSoubor = Path.Combine(Path.GetDirectoryName(typeof(Sklad).Assembly.Location), "sklad.xml");
			if (szVerze != null)
			{
				XElement data = XElement.Load(szSoubor);
				data.SetAttributeValue("verze", szVerze);
				szSoubor = Path.GetTempFileName();
				data.Save(szSoubor);
			}
			Sklad = new Sklad(szSoubor);
			TcpListener volny = new TcpListener(IPAddress.Loopback, 0);
			volny.Start();
			string szPort = ((IPEndPoint)volny.LocalEndpoint).Port.ToString();
			volny.Stop();
			m_hosty = ObdeDor.Server.Program.Hostuj(Sklad, szPort, "Sklad");
			Nastaveni = new NameValueCollection
			{
				{ "szIPAdresa", "127.0.0.1:" + szPort }, { "szSluzba", "Sklad" }, { "nIDUser", "1" },
				{ "szUser", "test" }, { "szHeslo", "" }, { "nIDBht", "1" }, { "nTyp", "0" },
			};
		}

		public Sklad Sklad { get; private set; }

		public NameValueCollection Nastaveni { get; private set; }

		public void Dispose()
		{
			foreach (ServiceHost host in m_hosty)
				host.Close();
		}
	}
}

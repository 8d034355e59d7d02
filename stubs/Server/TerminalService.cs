// Stand-in for the warehouse server: the terminal service, which tells the version it requires.
using System;
using System.ServiceModel;

namespace ObdeDor.Server
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	[XmlSerializerFormat]
	public interface ITerminalService
	{
		[OperationContract(Action = "http://tempuri.org/BHT_Verze")]
		string BHT_Verze();
	}

	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
	public class TerminalService : ITerminalService
	{
		private Sklad m_sklad;

		public TerminalService(Sklad sklad)
		{
			m_sklad = sklad;
		}

		public string BHT_Verze()
		{
			Console.WriteLine("BHT_Verze -> " + m_sklad.Verze);
			return m_sklad.Verze;
		}
	}
}

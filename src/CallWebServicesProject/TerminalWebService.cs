using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Services.Description;

namespace CallWebServicesProject
{
	/// <summary>
	/// Služba terminálu na serveru skladu; adresu a název služby nastaví volající z nastavení.
	/// </summary>
	public class TerminalWebService
	{
		public string IPAdress { get; set; }

		public string ServiceName { get; set; }

		public WebServicesTerminal WebServicesTerminal { get; private set; }

		public void InitializeWebService()
		{
			WebServicesTerminal = new WebServicesTerminal();
			WebServicesTerminal.Url = "http://" + IPAdress + "/" + ServiceName + "/TerminalWebService.asmx";
		}
	}

	/// <summary>
	/// SOAP proxy služby terminálu.
	/// </summary>
	[WebServiceBinding(Name = "TerminalWebServiceSoap", Namespace = WebServicesTerminal.Ns)]
	public class WebServicesTerminal : SoapHttpClientProtocol
	{
		public const string Ns = "http://tempuri.org/";

		/// <summary>
		/// Verze aplikace, kterou server požaduje.
		/// </summary>
		[SoapDocumentMethod(Ns + "BHT_Verze", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public string BHT_Verze()
		{
			return (string)Invoke("BHT_Verze", new object[0])[0];
		}
	}
}

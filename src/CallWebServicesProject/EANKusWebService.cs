/*
 * Builds and drives a SOAP client for the warehouse EAN service. The caller sets IPAdress and
 * ServiceName, then calls InitializeWebService, which creates the WebServicesEAN proxy with its
 * address. Each proxy method passes its inputs and the current ref values to
 * SoapHttpClientProtocol.Invoke. It then copies the reply back: index 0 is the return value, and
 * the next entries fill the ref parameters in declaration order.
 */
using System.Data;
using System.Web.Services;
using System.Web.Services.Protocols;
using System.Web.Services.Description;

namespace CallWebServicesProject
{
	/// <summary>
	/// Služba EAN (příjem, naskladnění, výdej, vyskladnění) na serveru skladu.
	/// </summary>
	public class EANKusWebService
	{
		public string IPAdress { get; set; }

		public string ServiceName { get; set; }

		public WebServicesEAN WebServicesEAN { get; private set; }

		/// <summary>
		/// Must run after IPAdress and ServiceName are set, because the URL is built only here.
		/// Changing them later does not move an existing proxy, and until this runs WebServicesEAN
		/// is null.
		/// </summary>
		public void InitializeWebService()
		{
			WebServicesEAN = new WebServicesEAN();
			// The parts are joined with no checks or escaping, so IPAdress may carry a port as
			// host:port.
			WebServicesEAN.Url = "http://" + IPAdress + "/" + ServiceName + "/EANKusWebService.asmx";
		}
	}

	/// <summary>
	/// SOAP proxy služby EAN. Výstupy jdou přes ref parametry, návratová hodnota je číslo chyby
	/// (u naskladnění je chyba poslední ref parametr).
	/// </summary>
	[WebServiceBinding(Name = "EANKusWebServiceSoap", Namespace = WebServicesEAN.Ns)]
	public class WebServicesEAN : SoapHttpClientProtocol
	{
		/// <summary>
		/// Serves as both the binding namespace and the prefix of every SOAP action, so it has to
		/// match the namespace the server expects.
		/// </summary>
		public const string Ns = "http://tempuri.org/";

		/// <summary>
		/// In wrapped literal style, each parameter becomes an element named after the C#
		/// parameter, so renaming or reordering parameters changes the request.
		/// </summary>
		[SoapDocumentMethod(Ns + "BHT_Kont_Prij_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int BHT_Kont_Prij_EAN(int nIDUser, int nIDBht, int nIDTask, string szEAN, int nCisloZbozi, int nPocet,
			string szNazevZbozi, string szPaleta, string szRezim, string szCislo, double dMnozstvi, int nKod, int nRezim,
			ref string szInfo, ref string szCisloZbozi, ref string szText, ref string szNazev, ref int nCislo,
			ref string szPoznamka, ref double dCena, ref string szJednotka, ref int nVysledek)
		{
			// Invoke looks up this method's SOAP metadata by the given name, so the string must
			// equal the method name. The array lists every parameter in signature order, including
			// the ref ones, which are sent as inputs too.
			object[] vysledky = Invoke("BHT_Kont_Prij_EAN", new object[] { nIDUser, nIDBht, nIDTask, szEAN, nCisloZbozi, nPocet,
				szNazevZbozi, szPaleta, szRezim, szCislo, dMnozstvi, nKod, nRezim,
				szInfo, szCisloZbozi, szText, szNazev, nCislo, szPoznamka, dCena, szJednotka, nVysledek });
			// For example, szInfo is the first ref parameter and reads index 1, while nVysledek,
			// the ninth, reads index 9. A cast throws if a slot holds another type.
			szInfo = (string)vysledky[1];
			szCisloZbozi = (string)vysledky[2];
			szText = (string)vysledky[3];
			szNazev = (string)vysledky[4];
			nCislo = (int)vysledky[5];
			szPoznamka = (string)vysledky[6];
			dCena = (double)vysledky[7];
			szJednotka = (string)vysledky[8];
			nVysledek = (int)vysledky[9];
			return (int)vysledky[0];
		}

		[SoapDocumentMethod(Ns + "BHT_Naskl_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public DataSet BHT_Naskl_EAN(int nIDUser, int nIDBht, int nIDTask, string szPaleta, int nKod, string szZbozi,
			string szNaPaletu, string szText, int nIDBaleni,
			ref string szZprava, ref string szPozice, ref int nTypPalety, ref string szInfo, ref int nIDBaleniOut, ref int nChyba)
		{
			object[] vysledky = Invoke("BHT_Naskl_EAN", new object[] { nIDUser, nIDBht, nIDTask, szPaleta, nKod, szZbozi,
				szNaPaletu, szText, nIDBaleni, szZprava, szPozice, nTypPalety, szInfo, nIDBaleniOut, nChyba });
			szZprava = (string)vysledky[1];
			szPozice = (string)vysledky[2];
			nTypPalety = (int)vysledky[3];
			szInfo = (string)vysledky[4];
			nIDBaleniOut = (int)vysledky[5];
			nChyba = (int)vysledky[6];
			// A reply without a DataSet casts to null here, not to an exception.
			return (DataSet)vysledky[0];
		}

		[SoapDocumentMethod(Ns + "BHT_Kont_Vyd_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int BHT_Kont_Vyd_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref string szCislo, ref string szNazev, ref string szText, ref string szJednotka, ref int nCislo)
		{
			object[] vysledky = Invoke("BHT_Kont_Vyd_EAN", new object[] { nIDUser, nIDBht, nIDTask, szKod, nPocet, nKod1, nKod2,
				szInfo, szCislo, szNazev, szText, szJednotka, nCislo });
			szInfo = (string)vysledky[1];
			szCislo = (string)vysledky[2];
			szNazev = (string)vysledky[3];
			szText = (string)vysledky[4];
			szJednotka = (string)vysledky[5];
			nCislo = (int)vysledky[6];
			return (int)vysledky[0];
		}

		[SoapDocumentMethod(Ns + "BHT_Kont_Vyd_EANSpz", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int BHT_Kont_Vyd_EANSpz(int nIDUser, int nIDBht, int nIDTask, string szSpz, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref string szCislo, ref string szNazev, ref string szPaleta, ref string szJednotka, ref int nCislo)
		{
			// Same layout as BHT_Kont_Vyd_EAN, except that szSpz is sent after nIDTask and index 4
			// fills szPaleta instead of szText.
			object[] vysledky = Invoke("BHT_Kont_Vyd_EANSpz", new object[] { nIDUser, nIDBht, nIDTask, szSpz, szKod, nPocet, nKod1, nKod2,
				szInfo, szCislo, szNazev, szPaleta, szJednotka, nCislo });
			szInfo = (string)vysledky[1];
			szCislo = (string)vysledky[2];
			szNazev = (string)vysledky[3];
			szPaleta = (string)vysledky[4];
			szJednotka = (string)vysledky[5];
			nCislo = (int)vysledky[6];
			return (int)vysledky[0];
		}

		[SoapDocumentMethod(Ns + "BHT_Vyskl_EAN", RequestNamespace = Ns, ResponseNamespace = Ns, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
		public int BHT_Vyskl_EAN(int nIDUser, int nIDBht, int nIDTask, int nIDRadek, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref int nIDRadekOut, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev,
			ref string szText, ref string szJednotka, ref int nPocetOut, ref int nIDTaskOut)
		{
			// The outputs fill indices 1 to 10. nIDRadekOut and nIDTaskOut are separate from the
			// nIDRadek and nIDTask inputs.
			object[] vysledky = Invoke("BHT_Vyskl_EAN", new object[] { nIDUser, nIDBht, nIDTask, nIDRadek, szKod, nPocet, nKod1, nKod2,
				szInfo, nIDRadekOut, szPaleta, szPozice, szZbozi, szNazev, szText, szJednotka, nPocetOut, nIDTaskOut });
			szInfo = (string)vysledky[1];
			nIDRadekOut = (int)vysledky[2];
			szPaleta = (string)vysledky[3];
			szPozice = (string)vysledky[4];
			szZbozi = (string)vysledky[5];
			szNazev = (string)vysledky[6];
			szText = (string)vysledky[7];
			szJednotka = (string)vysledky[8];
			nPocetOut = (int)vysledky[9];
			nIDTaskOut = (int)vysledky[10];
			return (int)vysledky[0];
		}
	}
}

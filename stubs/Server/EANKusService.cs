// Stand-in for the warehouse server: the EAN service (receipt, stocking, issue, picking, issue
// with a licence plate), answering by the rules of PROTOCOL.md from the data file and the state.
using System;
using System.Data;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;

namespace ObdeDor.Server
{
	[ServiceContract(Namespace = "http://tempuri.org/")]
	[XmlSerializerFormat]
	public interface IEANKusService
	{
		[OperationContract(Action = "http://tempuri.org/BHT_Kont_Prij_EAN")]
		int BHT_Kont_Prij_EAN(int nIDUser, int nIDBht, int nIDTask, string szEAN, int nCisloZbozi, int nPocet,
			string szNazevZbozi, string szPaleta, string szRezim, string szCislo, double dMnozstvi, int nKod, int nRezim,
			ref string szInfo, ref string szCisloZbozi, ref string szText, ref string szNazev, ref int nCislo,
			ref string szPoznamka, ref double dCena, ref string szJednotka, ref int nVysledek);

		[OperationContract(Action = "http://tempuri.org/BHT_Naskl_EAN")]
		DataSet BHT_Naskl_EAN(int nIDUser, int nIDBht, int nIDTask, string szPaleta, int nKod, string szZbozi,
			string szNaPaletu, string szText, int nIDBaleni,
			ref string szZprava, ref string szPozice, ref int nTypPalety, ref string szInfo, ref int nIDBaleniOut, ref int nChyba);

		[OperationContract(Action = "http://tempuri.org/BHT_Kont_Vyd_EAN")]
		int BHT_Kont_Vyd_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref string szCislo, ref string szNazev, ref string szText, ref string szJednotka, ref int nCislo);

		[OperationContract(Action = "http://tempuri.org/BHT_Kont_Vyd_EANSpz")]
		int BHT_Kont_Vyd_EANSpz(int nIDUser, int nIDBht, int nIDTask, string szSpz, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref string szCislo, ref string szNazev, ref string szPaleta, ref string szJednotka, ref int nCislo);

		[OperationContract(Action = "http://tempuri.org/BHT_Vyskl_EAN")]
		int BHT_Vyskl_EAN(int nIDUser, int nIDBht, int nIDTask, int nIDRadek, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref int nIDRadekOut, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev,
			ref string szText, ref string szJednotka, ref int nPocetOut, ref int nIDTaskOut);
	}

	[ServiceBehavior(InstanceContextMode = InstanceContextMode.Single, UseSynchronizationContext = false)]
	public class EANKusService : IEANKusService
	{
		/// <summary>
		/// Returned for a code combination that no rule knows.
		/// </summary>
		private const int NEZNAMY_KOD = 99;

		private Sklad m_sklad;

		public EANKusService(Sklad sklad)
		{
			m_sklad = sklad;
		}

		private static int Vypis(int nVysledek, string szMetoda, params object[] vstupy)
		{
			Console.WriteLine(szMetoda + " " + string.Join(" ", vstupy) + " -> " + nVysledek);
			return nVysledek;
		}

		/// <summary>
		/// A known document of kind szDruh starts a new task: its id and an info line; else 1.
		/// </summary>
		private int ZahajUlohu(string szDruh, string szKod, string szPopis, ref string szInfo, ref int nIDTask)
		{
			XElement doklad = m_sklad.Najdi(szDruh, szKod);
			if (doklad == null)
				return 1;
			nIDTask = m_sklad.NovaUloha(doklad).nID;
			szInfo = szPopis + szKod;
			return 0;
		}

		private static string Atr(XElement e, string szAtribut)
		{
			return (string)e.Attribute(szAtribut) ?? "";
		}

		#region Příjem
		public int BHT_Kont_Prij_EAN(int nIDUser, int nIDBht, int nIDTask, string szEAN, int nCisloZbozi, int nPocet,
			string szNazevZbozi, string szPaleta, string szRezim, string szCislo, double dMnozstvi, int nKod, int nRezim,
			ref string szInfo, ref string szCisloZbozi, ref string szText, ref string szNazev, ref int nCislo,
			ref string szPoznamka, ref double dCena, ref string szJednotka, ref int nVysledek)
		{
			szInfo = szCisloZbozi = szText = szNazev = szPoznamka = szJednotka = "";
			nCislo = nVysledek = 0;
			dCena = 0;
			int nRet = Prijem(nIDTask, szEAN, nPocet, szPaleta, nKod, nRezim, ref szInfo, ref szCisloZbozi, ref szNazev, ref szJednotka, ref nVysledek);
			return Vypis(nRet, "BHT_Kont_Prij_EAN", "task=" + nIDTask, "code=" + nKod + "," + nRezim, "ean=" + szEAN, "pallet=" + szPaleta, "count=" + nPocet);
		}

		private int Prijem(int nIDTask, string szEAN, int nPocet, string szPaleta, int nKod, int nRezim,
			ref string szInfo, ref string szCisloZbozi, ref string szNazev, ref string szJednotka, ref int nVysledek)
		{
			if (nKod == 10 && nRezim == 1)
				return ZahajUlohu("prijemka", szEAN, "Příjemka ", ref szInfo, ref nVysledek);
			Uloha uloha = m_sklad.Uloha(nIDTask, "prijemka");
			if (uloha == null)
				return 1;
			XElement zbozi = Sklad.Najdi(uloha.Doklad, "zbozi", szEAN, "ean");
			string szKlic = szPaleta + "|" + szEAN;
			switch (nKod * 10 + nRezim)
			{
				case 21:
					if (Sklad.Najdi(uloha.Doklad, "paleta", szPaleta) == null)
						return 2;
					szInfo = "Paleta " + szPaleta;
					return 0;
				case 11:
					if (zbozi == null)
						return 4;
					szCisloZbozi = Atr(zbozi, "cislo");
					szNazev = Atr(zbozi, "nazev");
					szJednotka = Atr(zbozi, "jednotka");
					nVysledek = (int)zbozi.Attribute("baleni");
					szInfo = "Paleta " + szPaleta + ": " + szNazev;
					return uloha.Pocty.ContainsKey(szKlic) ? 3 : 0;
				case 31:
				case 82:
					if (string.IsNullOrEmpty(szEAN) || (nKod == 3 && nPocet <= 0))
						return 0;
					if (zbozi == null)
						return 4;
					uloha.Pocty[szKlic] = nPocet;
					szInfo = Atr(zbozi, "nazev") + ": " + nPocet + " " + Atr(zbozi, "jednotka");
					return 0;
				case 52:
					uloha.Stav = "přerušena";
					return 0;
				case 41:
					bool bVse = uloha.Doklad.Elements("zbozi").All(z => uloha.Pocty.Keys.Any(k => k.EndsWith("|" + Atr(z, "ean"))));
					return bVse ? 0 : 9;
				case 63:
					uloha.Stav = "ukončena";
					szInfo = "Příjem ukončen";
					return 0;
				case 43:
					uloha.Hotovo.Add(szPaleta);
					szInfo = "Paleta " + szPaleta + " uzavřena";
					return 0;
			}
			return NEZNAMY_KOD;
		}
		#endregion

		#region Naskladnění
		public DataSet BHT_Naskl_EAN(int nIDUser, int nIDBht, int nIDTask, string szPaleta, int nKod, string szZbozi,
			string szNaPaletu, string szText, int nIDBaleni,
			ref string szZprava, ref string szPozice, ref int nTypPalety, ref string szInfo, ref int nIDBaleniOut, ref int nChyba)
		{
			szZprava = szPozice = szInfo = "";
			nTypPalety = nIDBaleniOut = 0;
			// Never null: Mono's web service client misreads a nil DataSet and the outputs after it.
			DataSet dsBaleni = new DataSet();
			nChyba = Naskladneni(nIDBht, szPaleta, nKod, szZbozi, szNaPaletu, ref szZprava, ref szPozice, ref nTypPalety, ref nIDBaleniOut, ref dsBaleni);
			Vypis(nChyba, "BHT_Naskl_EAN", "bht=" + nIDBht, "code=" + nKod, "pallet=" + szPaleta, "goods=" + szZbozi, "to=" + szNaPaletu, "message=" + szZprava);
			return dsBaleni;
		}

		private int Naskladneni(int nIDBht, string szPaleta, int nKod, string szZbozi, string szNaPaletu,
			ref string szZprava, ref string szPozice, ref int nTypPalety, ref int nIDBaleniOut, ref DataSet dsBaleni)
		{
			Naskladneni drzeno;
			m_sklad.Drzeno.TryGetValue(nIDBht, out drzeno);
			if (nKod == 1)
			{
				XElement paleta = m_sklad.Najdi("paletaNaskl", szPaleta);
				if (paleta == null)
					return 2;
				drzeno = new Naskladneni();
				drzeno.Paleta = paleta;
				nTypPalety = (int)paleta.Attribute("typ");
				if (nTypPalety == 0)
					drzeno.szPozice = szPozice = Atr(paleta, "pozice");
				nIDBaleniOut = (int)paleta.Attribute("baleni");
				m_sklad.Drzeno[nIDBht] = drzeno;
				szZprava = "Paleta " + szPaleta + (nTypPalety == 0 ? ": celá na pozici " + szPozice : ": naskenujte zboží");
				DataTable tabulka = dsBaleni.Tables.Add("Baleni");
				tabulka.Columns.Add("lIDCisBaleni", typeof(int));
				tabulka.Columns.Add("szNazev", typeof(string));
				foreach (XElement baleni in m_sklad.Vse("baleni"))
					tabulka.Rows.Add((int)baleni.Attribute("id"), Atr(baleni, "nazev"));
				return 0;
			}
			if (nKod == 7)
			{
				m_sklad.Drzeno.Remove(nIDBht);
				return 0;
			}
			if (nKod == 4)
				return 0;
			if (drzeno == null)
				return 2;
			switch (nKod)
			{
				case 3:
					XElement zbozi = Sklad.Najdi(drzeno.Paleta, "zbozi", szZbozi, "ean");
					if (zbozi == null)
						return 4;
					drzeno.szZbozi = szZbozi;
					drzeno.szPozice = szPozice = Atr(zbozi, "pozice");
					szZprava = "Zboží " + szZbozi + " na pozici " + szPozice;
					return 0;
				case 6:
					if (m_sklad.Najdi("pozice", szZbozi) == null)
						return 5;
					drzeno.szPozice = szZbozi;
					return 0;
				case 5:
					if (!m_sklad.CilovePalety.Contains(szNaPaletu))
						return 6;
					drzeno.szNaPaletu = szNaPaletu;
					return 0;
				case 8:
					if (string.IsNullOrEmpty(szNaPaletu) || !m_sklad.CilovePalety.Add(szNaPaletu))
						return 6;
					drzeno.szNaPaletu = szNaPaletu;
					return 0;
				case 2:
					int nTyp = (int)drzeno.Paleta.Attribute("typ");
					string szKam = nTyp == 1 ? drzeno.szNaPaletu : drzeno.szPozice;
					if (szKam.Length == 0)
						return nTyp == 1 ? 6 : 5;
					string szCo = nTyp == 0 ? "paleta " + Atr(drzeno.Paleta, "kod") : "zboží " + drzeno.szZbozi + " z palety " + Atr(drzeno.Paleta, "kod");
					szZprava = szCo + (nTyp == 1 ? " na paletu " : " na pozici ") + szKam;
					m_sklad.Zaknihovano.Add(szZprava);
					m_sklad.Drzeno.Remove(nIDBht);
					return 0;
			}
			return NEZNAMY_KOD;
		}
		#endregion

		#region Výdej
		public int BHT_Kont_Vyd_EAN(int nIDUser, int nIDBht, int nIDTask, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref string szCislo, ref string szNazev, ref string szText, ref string szJednotka, ref int nCislo)
		{
			string szPaleta = "";
			szText = "";
			int nRet = Vydej("vydejka", "radek", 4, nIDTask, szKod, nPocet, nKod1, nKod2, "", ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szJednotka, ref nCislo);
			return Vypis(nRet, "BHT_Kont_Vyd_EAN", "task=" + nIDTask, "code=" + nKod1 + "," + nKod2, "item=" + szKod, "count=" + nPocet);
		}

		public int BHT_Kont_Vyd_EANSpz(int nIDUser, int nIDBht, int nIDTask, string szSpz, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref string szCislo, ref string szNazev, ref string szPaleta, ref string szJednotka, ref int nCislo)
		{
			int nRet = Vydej("vydejkaSpz", "paleta", 2, nIDTask, szKod, nPocet, nKod1, nKod2, szSpz, ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szJednotka, ref nCislo);
			return Vypis(nRet, "BHT_Kont_Vyd_EANSpz", "task=" + nIDTask, "code=" + nKod1 + "," + nKod2, "plate=" + szSpz, "pallet=" + szKod, "count=" + nPocet);
		}

		/// <summary>
		/// Issue by box (lines of an issue note) and with a licence plate (pallets of a plate
		/// issue note) follow the same rules; nNeznamy is the error for a code not on the note.
		/// </summary>
		private int Vydej(string szDoklad, string szRadek, int nNeznamy, int nIDTask, string szKod, int nPocet, int nKod1, int nKod2, string szSpz,
			ref string szInfo, ref string szCislo, ref string szNazev, ref string szPaleta, ref string szJednotka, ref int nCislo)
		{
			szInfo = szCislo = szNazev = szPaleta = szJednotka = "";
			nCislo = 0;
			if (nKod1 == 4 && nKod2 == 1)
				return ZahajUlohu(szDoklad, szKod, "Výdejka ", ref szInfo, ref nCislo);
			Uloha uloha = m_sklad.Uloha(nIDTask, szDoklad);
			if (uloha == null)
				return 1;
			XElement radek = Sklad.Najdi(uloha.Doklad, szRadek, szKod);
			switch (nKod1 * 10 + nKod2)
			{
				case 10:
				case 21:
				case 31:
					if (radek == null)
						return nNeznamy;
					int nVydano = uloha.Pocty.ContainsKey(szKod) ? uloha.Pocty[szKod] : 0;
					int nZbyva = (int)radek.Attribute("mnozstvi") - nVydano;
					if (nKod1 == 1)
					{
						szCislo = Atr(radek, "cislo");
						szNazev = Atr(radek, "nazev");
						szJednotka = Atr(radek, "jednotka");
						szPaleta = szKod;
						nCislo = nZbyva;
						szInfo = szNazev + ": zbývá " + nZbyva + " " + szJednotka;
						return 0;
					}
					if (nKod1 == 2 && nPocet != nZbyva)
						return 10;
					uloha.Pocty[szKod] = nVydano + nPocet;
					uloha.Hotovo.Add(szKod);
					uloha.szSpz = szSpz;
					szInfo = "Vydáno " + szKod + ": " + nPocet + " " + Atr(radek, "jednotka") + (szSpz.Length > 0 ? " na SPZ " + szSpz : "");
					return 0;
				case 2:
					uloha.Stav = "přerušena";
					return 0;
				case 3:
				case 4:
					if (nKod2 == 3 && !uloha.Doklad.Elements(szRadek).All(r => uloha.Hotovo.Contains(Atr(r, "kod"))))
						return 45;
					uloha.Stav = "uložena";
					szInfo = "Výdejka uložena";
					return 0;
			}
			return NEZNAMY_KOD;
		}
		#endregion

		#region Vyskladnění
		public int BHT_Vyskl_EAN(int nIDUser, int nIDBht, int nIDTask, int nIDRadek, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref int nIDRadekOut, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev,
			ref string szText, ref string szJednotka, ref int nPocetOut, ref int nIDTaskOut)
		{
			szInfo = szPaleta = szPozice = szZbozi = szNazev = szText = szJednotka = "";
			nIDRadekOut = nPocetOut = nIDTaskOut = 0;
			int nRet = Vyskladneni(nIDTask, nIDRadek, szKod, nPocet, nKod1, nKod2, ref szInfo, ref nIDRadekOut, ref szPaleta, ref szPozice, ref szZbozi, ref szNazev, ref szJednotka, ref nPocetOut, ref nIDTaskOut);
			return Vypis(nRet, "BHT_Vyskl_EAN", "task=" + nIDTask, "code=" + nKod1 + "," + nKod2, "line=" + nIDRadek, "code=" + szKod, "count=" + nPocet);
		}

		private int Vyskladneni(int nIDTask, int nIDRadek, string szKod, int nPocet, int nKod1, int nKod2,
			ref string szInfo, ref int nIDRadekOut, ref string szPaleta, ref string szPozice, ref string szZbozi, ref string szNazev,
			ref string szJednotka, ref int nPocetOut, ref int nIDTaskOut)
		{
			if (nKod1 == 5 && nKod2 == 1)
				return ZahajUlohu("vyskladneni", szKod, "Vyskladnění ", ref szInfo, ref nIDTaskOut);
			Uloha uloha = m_sklad.Uloha(nIDTask, "vyskladneni");
			if (uloha == null)
				return 1;
			XElement radek = uloha.Doklad.Elements("radek").ElementAtOrDefault(nIDRadek - 1);
			string szRadek = nIDRadek.ToString();
			switch (nKod1 * 10 + nKod2)
			{
				case 31:
					if (nIDRadek == 0)
					{
						XElement dalsi = uloha.Poradi.FirstOrDefault(r => !uloha.Hotovo.Contains(IDRadku(uloha, r)) && !uloha.Chybi.Contains(IDRadku(uloha, r)));
						if (dalsi == null)
							return 8;
						nIDRadekOut = int.Parse(IDRadku(uloha, dalsi));
						szPaleta = Atr(dalsi, "paleta");
						szPozice = Atr(dalsi, "pozice");
						szZbozi = Atr(dalsi, "zbozi");
						szNazev = Atr(dalsi, "nazev");
						szJednotka = Atr(dalsi, "jednotka");
						nPocetOut = (int)dalsi.Attribute("mnozstvi");
						szInfo = "Řádek " + nIDRadekOut + " z " + uloha.Poradi.Count;
						return 0;
					}
					if (radek == null || Atr(radek, "zbozi") != szKod)
						return 4;
					uloha.Hotovo.Add(szRadek);
					return 0;
				case 21:
					if (radek == null)
						return 2;
					if (string.IsNullOrEmpty(szKod))
					{
						uloha.Chybi.Add(szRadek);
						return 0;
					}
					if (Atr(radek, "paleta") != szKod)
						return 2;
					uloha.Pocty[szRadek] = nPocet;
					nIDRadekOut = nIDRadek;
					return 0;
				case 41:
					if (radek == null)
						return 4;
					uloha.Poradi.Remove(radek);
					uloha.Poradi.Add(radek);
					return 0;
				case 3:
					uloha.Stav = "uložena";
					return 0;
				case 2:
					uloha.Stav = "přerušena";
					return 0;
			}
			return NEZNAMY_KOD;
		}

		private static string IDRadku(Uloha uloha, XElement radek)
		{
			return (uloha.Doklad.Elements("radek").ToList().IndexOf(radek) + 1).ToString();
		}
		#endregion
	}
}

// Stand-in for the warehouse server: the data read from the plain data file, and the state
// (tasks, counts, issued and picked quantities, bookings) kept in memory while it runs.
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace ObdeDor.Server
{
	public class Sklad
	{
		private XElement m_data;
		private int m_nPosledniUloha;

		public Sklad(string szSoubor)
		{
			m_data = XElement.Load(szSoubor);
			Verze = (string)m_data.Attribute("verze");
			Ulohy = new Dictionary<int, Uloha>();
			Drzeno = new Dictionary<int, Naskladneni>();
			Zaknihovano = new List<string>();
			CilovePalety = new HashSet<string>(m_data.Elements("cilovaPaleta").Select(e => (string)e.Attribute("kod")));
		}

		/// <summary>
		/// Version of the program that the server requires.
		/// </summary>
		public string Verze { get; private set; }

		public Dictionary<int, Uloha> Ulohy { get; private set; }

		/// <summary>
		/// What each terminal (idBht) holds while stocking.
		/// </summary>
		public Dictionary<int, Naskladneni> Drzeno { get; private set; }

		/// <summary>
		/// Stocking bookings, one line each.
		/// </summary>
		public List<string> Zaknihovano { get; private set; }

		/// <summary>
		/// Target pallets: those of the data file and those created by code 8.
		/// </summary>
		public HashSet<string> CilovePalety { get; private set; }

		public IEnumerable<XElement> Vse(string szDruh)
		{
			return m_data.Elements(szDruh);
		}

		/// <summary>
		/// The child of szDruh whose attribute szAtribut is szHodnota, or null.
		/// </summary>
		public static XElement Najdi(XElement rodic, string szDruh, string szHodnota, string szAtribut = "kod")
		{
			return rodic == null || string.IsNullOrEmpty(szHodnota) ? null
				: rodic.Elements(szDruh).FirstOrDefault(e => (string)e.Attribute(szAtribut) == szHodnota);
		}

		public XElement Najdi(string szDruh, string szHodnota)
		{
			return Najdi(m_data, szDruh, szHodnota);
		}

		public Uloha NovaUloha(XElement doklad)
		{
			Uloha uloha = new Uloha(++m_nPosledniUloha, doklad);
			Ulohy.Add(uloha.nID, uloha);
			return uloha;
		}

		/// <summary>
		/// The task, if it was started on a document of this kind.
		/// </summary>
		public Uloha Uloha(int nIDTask, string szDruh)
		{
			Uloha uloha;
			return Ulohy.TryGetValue(nIDTask, out uloha) && uloha.Doklad.Name == szDruh ? uloha : null;
		}
	}

	/// <summary>
	/// One task on one document.
	/// </summary>
	public class Uloha
	{
		public Uloha(int nID, XElement doklad)
		{
			this.nID = nID;
			Doklad = doklad;
			Stav = "otevřena";
			Pocty = new Dictionary<string, int>();
			Hotovo = new HashSet<string>();
			Chybi = new HashSet<string>();
			Poradi = doklad.Elements("radek").ToList();
		}

		public int nID { get; private set; }

		public XElement Doklad { get; private set; }

		/// <summary>
		/// otevřena, přerušena, ukončena or uložena.
		/// </summary>
		public string Stav { get; set; }

		/// <summary>
		/// Receipt: count per pallet|EAN; issue: issued quantity per line or pallet; picking:
		/// picked count per line id.
		/// </summary>
		public Dictionary<string, int> Pocty { get; private set; }

		/// <summary>
		/// Lines or pallets that are issued, picked or closed.
		/// </summary>
		public HashSet<string> Hotovo { get; private set; }

		/// <summary>
		/// The licence plate that the pallets were issued onto.
		/// </summary>
		public string szSpz { get; set; }

		/// <summary>
		/// Picking lines reported as missing (Není).
		/// </summary>
		public HashSet<string> Chybi { get; private set; }

		/// <summary>
		/// Picking lines in the order they are offered.
		/// </summary>
		public List<XElement> Poradi { get; private set; }
	}

	/// <summary>
	/// What a terminal holds while stocking: the source pallet, the goods, the position and the
	/// target pallet.
	/// </summary>
	public class Naskladneni
	{
		public XElement Paleta;
		public string szZbozi = "";
		public string szPozice = "";
		public string szNaPaletu = "";
	}
}

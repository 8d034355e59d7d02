/*
 * Turns the error numbers returned by the warehouse web services into Czech messages for the
 * terminal, with a numbered fallback text.
 */
namespace DevTerminal.Library
{
	/// <summary>
	/// Číselník chyb: text pro číslo chyby, které vrací webové služby skladu.
	/// </summary>
	public class CisChyba
	{
		public string GetErrText(int nChyba)
		{
			// Numbers not listed, such as 7, and also 0 fall to default. For example, 7 gives
			// "Neznámá chyba č. 7.", so callers should test for success before asking for text.
			switch (nChyba)
			{
				case 1: return "Neznámý doklad.";
				case 2: return "Neznámá paleta nebo paleta není na dokladu.";
				case 3: return "Zboží je na paletě již načteno. Zadat jiný počet?";
				case 4: return "Neznámý EAN nebo zboží není na dokladu.";
				case 5: return "Neznámá pozice.";
				case 6: return "Chybná cílová paleta: neznámá nebo již existuje.";
				case 8: return "Není další položka k vyskladnění.";
				case 9: return "Příjem není dokončen, některé zboží nemá počet.";
				case 10: return "Množství se liší od dokladu. Vydat přesto?";
				case 45: return "Doklad není kompletní. Uložit přesto?";
				default: return "Neznámá chyba č. " + nChyba + ".";
			}
		}
	}
}

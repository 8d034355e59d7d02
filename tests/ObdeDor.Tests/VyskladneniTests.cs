/*
 * Runs the picking screens through Beh, with "20" after the screen name in args, and checks the
 * per-row counts and which rows end up in Hotovo or Chybi.
 */
using System.Linq;

using DevTerminal.Library;
using ObdeDor.Server;
using Xunit;

namespace ObdeDor.Tests
{
	public class VyskladneniTests
	{
		private readonly CisChyba m_cisChyba = new CisChyba();

		[Theory]
		[InlineData("FrmVydejKosKont")]
		[InlineData("FrmVydejKosKont_Big")]
		[InlineData("FrmVysklEANKontSpz")]
		[InlineData("FrmVysklEANKontSpz_Big")]
		public void Vyskladneni_radky_do_konce(string szObrazovka)
		{
			using (SkladServer server = new SkladServer())
			{
				// Scanning the pallet shown in txtBox completes that row and moves to the next
				// one, and completing the last row raises CisChyba text 8. Row 2's count of 5 is
				// checked only in the stored data.
				Beh beh = new Beh()
					.Sken("VY3001")
					.Over("lblInfoKos", "Řádek 1 z 2").Over("txtBox", "PAL31").Over("txtPozice", "A-01-01")
					.Over("txtZbozi", "8590000000017").Over("txtNazev", "Šrouby M6").Over("txtPocet", "2").Over("txtJednotka", "bal")
					.Sken("PAL31")
					.Over("lblInfoKos", "Řádek 2 z 2").Over("txtBox", "PAL32").Over("txtPozice", "A-01-02")
					.Sken("PAL32").Zprava();

				beh.Spust(server, szObrazovka, "20");

				Uloha uloha = server.Sklad.Ulohy.Values.Single();
				Assert.Equal(new[] { m_cisChyba.GetErrText(8) }, beh.Zpravy);
				Assert.Equal(2, uloha.Pocty["1"]);
				Assert.Equal(5, uloha.Pocty["2"]);
				// The rows are sorted, so the order in which they were stored does not matter.
				Assert.Equal(new[] { "1", "2" }, uloha.Hotovo.OrderBy(r => r));
				Assert.Equal("uložena", uloha.Stav);
			}
		}

		[Fact]
		public void Vyskladneni_spatna_paleta_dalsi_a_neni()
		{
			using (SkladServer server = new SkladServer())
			{
				// A wrong pallet is refused, and keys 2 and 1 switch rows. With txtBox focused,
				// scanning PAL33 completes row 1 with 3, while row 2 ends up in Chybi.
				Beh beh = new Beh()
					.Sken("VY3002").Over("txtBox", "PAL33")
					.Sken("PAL34").Zprava()
					.Klavesa('2').Over("txtBox", "PAL34")
					.Klavesa('1').Over("txtBox", "PAL33")
					.Krok(f => f.Controls.Find("txtBox", true)[0].Focus())
					.Sken("PAL33").Zprava();

				beh.Spust(server, "FrmVydejKosKont", "20");

				Uloha uloha = server.Sklad.Ulohy.Values.Single();
				Assert.Equal(new[] { "Špatné číslo palety!", m_cisChyba.GetErrText(8) }, beh.Zpravy);
				Assert.Equal(new[] { "2" }, uloha.Chybi);
				Assert.Equal(new[] { "1" }, uloha.Hotovo);
				Assert.Equal(3, uloha.Pocty["1"]);
			}
		}
	}
}

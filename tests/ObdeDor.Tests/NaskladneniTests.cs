/*
 * Runs the stocking screens in both layouts through Beh against a SkladServer, then checks the
 * message texts answered and what the server booked.
 */
using System.Linq;
using System.Windows.Forms;

using DevTerminal.Library;
using Xunit;

namespace ObdeDor.Tests
{
	public class NaskladneniTests
	{
		private readonly CisChyba m_cisChyba = new CisChyba();

		[Theory]
		[InlineData("FrmNaskladEANKus")]
		[InlineData("FrmNaskladEANKus_Big")]
		public void Naskladneni_cela_paleta_a_zbozi_na_novou_paletu(string szObrazovka)
		{
			using (SkladServer server = new SkladServer())
			{
				// Scanning CP01 as the new pallet draws CisChyba text 6, so NP01 becomes the
				// target pallet; pallet N100 goes to the offered position A-01-01.
				Beh beh = new Beh()
					.Sken("N100").Over("txtPozice", "A-01-01").Sken("A-01-01")
					.Sken("N200").Over("cbBaleni", "Karton").Sken("8590000000017").Over("txtPozice", "B-02-01").Sken("B-02-01")
					.Klik("btnNovaPaleta").Zprava().Sken("CP01").Zprava().Sken("NP01")
					.Klik("butPrerusit");

				Assert.Equal(DialogResult.Cancel, beh.Spust(server, szObrazovka));

				Assert.Equal(new[] { "Naskenujte novou paletu.", m_cisChyba.GetErrText(6) }, beh.Zpravy);
				Assert.Equal(new[] { "paleta N100 na pozici A-01-01", "zboží 8590000000017 z palety N200 na paletu NP01" }, server.Sklad.Zaknihovano);
				Assert.Contains("NP01", server.Sklad.CilovePalety);
			}
		}

		[Theory]
		[InlineData("FrmNaskladEANKus", true)]
		[InlineData("FrmNaskladEANKus_Big", false)]
		public void Naskladneni_bez_signalu_hlasi_chybu_spojeni(string szObrazovka, bool bZustaneOtevrena)
		{
			using (SkladServer server = new SkladServer())
			{
				// Closing the server's hosts after the N100 scan makes each later button press
				// fail, and each failure opens two message boxes in turn.
				Beh beh = new Beh()
					.Sken("N100")
					.Krok(f => server.Dispose())
					.Klik("butStorno").Zprava().Zprava().Over("txtPaleta", "N100")
					.Klik("butPrerusit").Zprava().Zprava();

				beh.Spust(server, szObrazovka);

				// Zpravy holds four texts, and indices 1 and 3 (the second box of each pair) must
				// be the no-signal text.
				Assert.Equal(Enumerable.Repeat("Není signál. Nelze zpracovat požadavek.", 2), beh.Zpravy.Where((szZprava, i) => i % 2 == 1));
				// True only if the entry screen was the last open form when the steps ran out, so
				// that the run closed it.
				Assert.Equal(bZustaneOtevrena, beh.ZustalaOtevrena);
			}
		}

		[Fact]
		public void Naskladneni_odmitne_neznamou_paletu_pozici_a_cilovou_paletu()
		{
			using (SkladServer server = new SkladServer())
			{
				// A-01-02 is refused as N100's position, but after the other-position button the
				// same code is accepted, as the booking checks.
				Beh beh = new Beh()
					.Sken("N999").Zprava()
					.Sken("N100").Sken("A-01-02").Zprava()
					.Klik("btnJinaPozice").Sken("Z-99").Zprava().Sken("A-01-02")
					.Sken("N201").Sken("8590000000031").Sken("B-02-01").Sken("CP99").Zprava().Sken("CP01")
					.Klik("butPrerusit");

				beh.Spust(server, "FrmNaskladEANKus");

				Assert.Equal(new[] { m_cisChyba.GetErrText(2), "Špatné čislo pozice.", m_cisChyba.GetErrText(5), m_cisChyba.GetErrText(6) }, beh.Zpravy);
				Assert.Equal(new[] { "paleta N100 na pozici A-01-02", "zboží 8590000000031 z palety N201 na paletu CP01" }, server.Sklad.Zaknihovano);
			}
		}
	}
}

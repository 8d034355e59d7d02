/*
 * Runs the goods-receipt screens through Beh against a SkladServer and checks the counts the
 * server stored, keyed "pallet|EAN", along with the job state and the texts answered.
 */
using System.Linq;
using System.Windows.Forms;

using DevTerminal.Library;
using ObdeDor.Server;
using Xunit;

namespace ObdeDor.Tests
{
	public class PrijemTests
	{
		private const string EAN1 = "8590000000017";
		private const string EAN2 = "8590000000024";

		private readonly CisChyba m_cisChyba = new CisChyba();

		[Theory]
		[InlineData("FrmReadPrijemka")]
		[InlineData("FrmReadPrijemka_Big")]
		public void Prijem_pocty_potvrzene_i_jiny_pocet_az_po_ukonceni(string szObrazovka)
		{
			using (SkladServer server = new SkladServer())
			{
				// The second EAN1 scan confirms the offered count 10, and the first Ukoncit press
				// draws CisChyba text 9 and leaves the screen open. Napis then types "8",
				// Backspace, "7" and "." into txtPocet, and 7 ends up stored.
				Beh beh = new Beh()
					.Sken("P1001").Sken("PAL11").Sken(EAN1)
					.Over("txtCislo", "Z-101").Over("txtNazev", "Šrouby M6").Over("txtPocetBaleni", "10")
					.Sken(EAN1)
					.Klik("butUkoncit").Zprava()
					.Sken("PAL12").Napis("txtZbozi", EAN2 + "\r").Over("txtNazev", "Matice M6")
					.Klavesa('1').Napis("txtPocet", "8\b7.").Klik("butOK")
					.Klik("butStorno")
					.Klik("butUkoncit");

				// After Storno, the second Ukoncit press closes the entry screen with OK.
				Assert.Equal(DialogResult.OK, beh.Spust(server, szObrazovka));

				Uloha uloha = server.Sklad.Ulohy.Values.Single();
				Assert.Equal(new[] { m_cisChyba.GetErrText(9) }, beh.Zpravy);
				Assert.Equal(10, uloha.Pocty["PAL11|" + EAN1]);
				Assert.Equal(7, uloha.Pocty["PAL12|" + EAN2]);
				Assert.Equal("ukončena", uloha.Stav);
			}
		}

		[Theory]
		[InlineData("FrmReadPrijemka")]
		[InlineData("FrmReadPrijemka_Big")]
		public void Prijem_bez_signalu_hlasi_chybu_spojeni_a_ctecka_dal_slouzi(string szObrazovka)
		{
			using (SkladServer server = new SkladServer())
			{
				// Each of the four actions after the hosts close opens two boxes. The scan among
				// them still reaches the screen, which shows the scanner stays on: a dropped scan
				// opens no box, so its Zprava step would fail.
				Beh beh = new Beh()
					.Sken("P1001").Sken("PAL11").Sken(EAN1)
					.Krok(f => server.Dispose())
					.Klavesa('1').Pis("txtPocet", "7").Klik("butOK").Zprava().Zprava()
					.Sken(EAN1).Zprava().Zprava()
					.Klavesa('2').Zprava().Zprava()
					.Klavesa('3').Zprava().Zprava();

				beh.Spust(server, szObrazovka);

				Assert.Equal(Enumerable.Repeat("Není signál. Nelze zpracovat požadavek.", 4), beh.Zpravy.Where((szZprava, i) => i % 2 == 1));
			}
		}

		[Fact]
		public void Neznamy_kod_ukaze_text_CisChyba_a_obrazovka_dal_slouzi()
		{
			using (SkladServer server = new SkladServer())
			{
				// P9999 draws CisChyba text 1 and clears the receipt box, PAL99 and an unknown EAN
				// draw texts 2 and 4, and EAN1 is still taken afterwards.
				Beh beh = new Beh()
					.Sken("P9999").Zprava().Over("tbxPrijemka", "")
					.Sken("P1001").Sken("PAL99").Zprava()
					.Sken("PAL11").Sken("8590000009999").Zprava()
					.Sken(EAN1).Over("txtNazev", "Šrouby M6");

				beh.Spust(server, "FrmReadPrijemka");

				Assert.Equal(new[] { m_cisChyba.GetErrText(1), m_cisChyba.GetErrText(2), m_cisChyba.GetErrText(4) }, beh.Zpravy);
			}
		}

		[Fact]
		public void Spatny_EAN_je_odmitnut_a_nactene_zbozi_jde_znovu_s_jinym_poctem()
		{
			using (SkladServer server = new SkladServer())
			{
				// Rescanning PAL11 and EAN1 draws CisChyba text 3. Answering Yes offers 10 again,
				// and the typed 4 then replaces the stored 10 instead of adding a second entry.
				Beh beh = new Beh()
					.Sken("P1001").Sken("PAL11").Sken(EAN1)
					.Sken(EAN2).Zprava().Over("txtZbozi", EAN1)
					.Sken(EAN1)
					.Sken("PAL11").Sken(EAN1).Zprava(DialogResult.Yes).Over("txtPocetBaleni", "10")
					.Pis("txtPocetBaleni", "4").Sken(EAN1);

				beh.Spust(server, "FrmReadPrijemka");

				Uloha uloha = server.Sklad.Ulohy.Values.Single();
				Assert.Equal(new[] { "Špatný EAN!", m_cisChyba.GetErrText(3) }, beh.Zpravy);
				Assert.Equal(4, uloha.Pocty["PAL11|" + EAN1]);
				Assert.Single(uloha.Pocty);
			}
		}
	}
}

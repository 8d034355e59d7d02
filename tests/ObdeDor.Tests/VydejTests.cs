/*
 * Runs the issue screens through Beh against a SkladServer and checks the counts stored per EAN or
 * pallet, the stored state and the texts answered.
 */
using System.Linq;
using System.Windows.Forms;

using DevTerminal.Library;
using ObdeDor.Server;
using Xunit;

namespace ObdeDor.Tests
{
	public class VydejTests
	{
		private readonly CisChyba m_cisChyba = new CisChyba();

		[Theory]
		[InlineData("FrmVydejKosKont")]
		[InlineData("FrmVydejKosKont_Big")]
		public void Vydej_po_kusech_jiny_pocet_a_neuplna_vydejka(string szObrazovka)
		{
			using (SkladServer server = new SkladServer())
			{
				// With focus on txtCislo, the unknown EAN raises CisChyba text 4. Scanning the EAN
				// after typing count 2 raises text 10, answered Yes. The first save raises text
				// 45, answered No, and Storno lets the second EAN be taken.
				Beh beh = new Beh()
					.Sken("V2001").Sken("8590000000017")
					.Over("txtCislo", "Z-101").Over("txtNazev", "Šrouby M6").Over("txtJednotka", "bal")
					.Krok(f => f.Controls.Find("txtCislo", true)[0].Focus()).Sken("8590000009999").Zprava()
					.Krok(f => f.Controls.Find("txtPocet", true)[0].Focus())
					.Pis("txtPocet", "2").Sken("8590000000017").Zprava(DialogResult.Yes)
					.Klik("butUlozit").Zprava(DialogResult.No).Klik("butStorno")
					.Sken("8590000000024").Pis("txtPocet", "2").Sken("8590000000024")
					.Klik("butUlozit", DialogResult.OK);

				beh.Spust(server, szObrazovka);

				Uloha uloha = server.Sklad.Ulohy.Values.Single();
				Assert.Equal(new[] { m_cisChyba.GetErrText(4), m_cisChyba.GetErrText(10), m_cisChyba.GetErrText(45) }, beh.Zpravy);
				Assert.Equal(2, uloha.Pocty["8590000000017"]);
				Assert.Equal(2, uloha.Pocty["8590000000024"]);
				Assert.Equal("uložena", uloha.Stav);
				// The last step saw a form close with OK, yet the entry screen was the last open
				// form when the steps ran out. So the form that closed was a screen opened over
				// the entry screen.
				Assert.True(beh.ZustalaOtevrena);
			}
		}

		[Theory]
		[InlineData("FrmVysklEANKontSpz")]
		[InlineData("FrmVysklEANKontSpz_Big")]
		public void Vydej_se_SPZ_po_paletach(string szObrazovka)
		{
			using (SkladServer server = new SkladServer())
			{
				// Storno clears the pallet, and rescanning PAL41 offers 12 again, which a second
				// PAL41 scan confirms. PAL42 scanned twice stores 8.
				Beh beh = new Beh()
					.Sken("VS4001").Sken("1AB2345").Sken("PAL41")
					.Over("txtCislo", "Z-101").Over("txtNazev", "Šrouby M6").Over("txtPaleta", "PAL41").Over("txtPocet", "12")
					.Klik("butStorno").Over("txtPaleta", "").Sken("PAL41").Over("txtPocet", "12")
					.Sken("PAL41").Sken("PAL42").Sken("PAL42")
					.Klik("butUlozit", DialogResult.OK);

				Assert.Equal(DialogResult.OK, beh.Spust(server, szObrazovka));

				Uloha uloha = server.Sklad.Ulohy.Values.Single();
				Assert.Empty(beh.Zpravy);
				Assert.Equal(12, uloha.Pocty["PAL41"]);
				Assert.Equal(8, uloha.Pocty["PAL42"]);
				Assert.Equal("1AB2345", uloha.szSpz);
				Assert.Equal("uložena", uloha.Stav);
			}
		}

		[Fact]
		public void Vydej_se_SPZ_jiny_retezec_jiny_pocet_a_neuplna_vydejka()
		{
			using (SkladServer server = new SkladServer())
			{
				// PAL44 after PAL43 with a typed count of 5 is refused with a message. Rescanning
				// PAL43 and the save each raise a question, answered Yes, and only PAL43 with 5 is
				// stored.
				Beh beh = new Beh()
					.Sken("VS4002").Sken("2CD6789").Sken("PAL43").Pis("txtPocet", "5")
					.Sken("PAL44").Zprava()
					.Sken("PAL43").Zprava(DialogResult.Yes)
					.Klik("butUlozit").Zprava(DialogResult.Yes);

				Assert.Equal(DialogResult.OK, beh.Spust(server, "FrmVysklEANKontSpz"));

				Uloha uloha = server.Sklad.Ulohy.Values.Single();
				Assert.Equal(new[] { "Neznámý řetězec!", m_cisChyba.GetErrText(10), m_cisChyba.GetErrText(45) }, beh.Zpravy);
				Assert.Equal(5, uloha.Pocty["PAL43"]);
				Assert.Single(uloha.Pocty);
				Assert.Equal("uložena", uloha.Stav);
			}
		}
	}
}

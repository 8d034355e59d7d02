/*
 * Runs each screen with no steps, first against a server requiring a newer version, then an older
 * one. With the newer version the run ends with Cancel and the scanner is off when the entry
 * screen shows; with the older one the scanner is on.
 */
using System.Windows.Forms;

using Xunit;

namespace ObdeDor.Tests
{
	public class VerzeTests
	{
		[Theory]
		[InlineData("FrmReadPrijemka")]
		[InlineData("FrmReadPrijemka_Big")]
		[InlineData("FrmNaskladEANKus")]
		[InlineData("FrmNaskladEANKus_Big")]
		[InlineData("FrmVydejKosKont")]
		[InlineData("FrmVydejKosKont_Big")]
		[InlineData("FrmVysklEANKontSpz")]
		[InlineData("FrmVysklEANKontSpz_Big")]
		public void Novejsi_pozadovana_verze_zavre_obrazovku_starsi_ji_necha(string szObrazovka)
		{
			using (SkladServer server = new SkladServer("9.0.0.0"))
			{
				Beh beh = new Beh();
				Assert.Equal(DialogResult.Cancel, beh.Spust(server, szObrazovka));
				Assert.False(beh.CteckaZapnuta);
			}
			using (SkladServer server = new SkladServer("0.9.0.0"))
			{
				Beh beh = new Beh();
				beh.Spust(server, szObrazovka);
				Assert.True(beh.CteckaZapnuta);
			}
		}
	}
}

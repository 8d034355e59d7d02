/*
 * Runs a handheld scanning screen that checks goods off against a plate and pallet code through
 * the `BHT_Kont_Vyd_EANSpz` web service call. Barcode scans arrive through the scanner's `Done`
 * event, and the focused text box decides what each scan does: in `txtSpz` it sets the plate, in
 * `txtPaleta` it checks the pallet code and loads the item, and in `txtPocet` a repeat of the same
 * code confirms the count. The keys 0 to 3, and Enter on a button, map to the Storno, Přerušit,
 * Uložit and SPZ buttons through `SetKey`. The caller fills the session properties before showing
 * the form, and it closes with Cancel from Přerušit or OK from Uložit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;
using System.Globalization;

namespace ObdeDor
{
	/// <summary>
	/// The plate in `txtSpz` and the pallet code in `m_szPaleta` are passed to every web service
	/// call this form makes.
	/// </summary>
	public class FrmVydejEANKusSpz_Big : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Button butPrerusit;
		private System.Windows.Forms.TextBox txtCislo;
		private System.Windows.Forms.TextBox txtJednotka;
		private System.Windows.Forms.TextBox txtNazev;
		private System.Windows.Forms.TextBox txtPocet;
		private System.Windows.Forms.Label lblInfoKos;
		private System.Windows.Forms.Button butUlozit;
		private string m_szCarKod;
		private string m_szHeslo;
		private string m_szEANZbozi;
        /// <summary>
        /// This holds the raw scan accepted by the last successful pallet check. A later scan in
        /// the count step must equal it. It is cleared on a failed check and on Storno.
        /// </summary>
        private string m_szPaleta;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
		/// <summary>
		/// Turns the nonzero codes returned by the web service into message text.
		/// </summary>
		private DevTerminal.Library.CisChyba m_cisChyba = new CisChyba();
	    private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtSpz;
        private System.Windows.Forms.Button butSpz;
        private System.Windows.Forms.Label lblPaleta;
        private System.Windows.Forms.TextBox txtPaleta;
        private ValidVersion m_ValidVersion; 
        private EANKusWebService eanKusWS;
        private TerminalWebService terminalWS;

        /// <summary>
        /// The `Done` event of this scanner drives the whole scan workflow; it is subscribed in the
        /// constructor and removed in `FrmVydejEANKusSpz_Closed`.
        /// </summary>
        private IScanner _scanner;

		/// <summary>
		/// The session values `nIDUser`, `nIDBht` and `nIDTask` are set through properties after
		/// construction, and each web service call reads them.
		/// </summary>
		public FrmVydejEANKusSpz_Big(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
		{
			m_nIDTask = 0;
			m_szCarKod = "";
            _scanner = scanner;
            RegisterEventScanner();
            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
			// Required for Windows Form Designer support
			InitializeComponent();
		}
		private void InitializeComponent()
		{
            this.txtCislo = new System.Windows.Forms.TextBox();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.lblInfoKos = new System.Windows.Forms.Label();
            this.butUlozit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtSpz = new System.Windows.Forms.TextBox();
            this.butSpz = new System.Windows.Forms.Button();
            this.lblPaleta = new System.Windows.Forms.Label();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.SuspendLayout();
            // 
            // txtCislo
            // 
            this.txtCislo.AcceptsTab = true;
            this.txtCislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtCislo.Location = new System.Drawing.Point(192, 207);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(364, 31);
            this.txtCislo.TabIndex = 7;
            // 
            // txtJednotka
            // 
            this.txtJednotka.AcceptsTab = true;
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtJednotka.Location = new System.Drawing.Point(479, 281);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(77, 31);
            this.txtJednotka.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(88, 207);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(61, 31);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(88, 281);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(64, 31);
            this.label4.Text = "Počet";
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(331, 367);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 55);
            this.butPrerusit.TabIndex = 13;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(486, 367);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 14;
            this.butStorno.Text = "Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(192, 244);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(364, 31);
            this.txtNazev.TabIndex = 8;
            this.txtNazev.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(192, 281);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(281, 31);
            this.txtPocet.TabIndex = 9;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(4, 2);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(631, 121);
            // 
            // butUlozit
            // 
            this.butUlozit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butUlozit.Location = new System.Drawing.Point(159, 367);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(149, 55);
            this.butUlozit.TabIndex = 12;
            this.butUlozit.Text = "Uložit";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(88, 133);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(53, 31);
            this.label1.Text = "Spz";
            // 
            // txtSpz
            // 
            this.txtSpz.AcceptsTab = true;
            this.txtSpz.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtSpz.Location = new System.Drawing.Point(192, 133);
            this.txtSpz.Name = "txtSpz";
            this.txtSpz.ReadOnly = true;
            this.txtSpz.Size = new System.Drawing.Size(364, 31);
            this.txtSpz.TabIndex = 3;
            // 
            // butSpz
            // 
            this.butSpz.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butSpz.Location = new System.Drawing.Point(4, 367);
            this.butSpz.Name = "butSpz";
            this.butSpz.Size = new System.Drawing.Size(149, 55);
            this.butSpz.TabIndex = 11;
            this.butSpz.Text = "SPZ";
            this.butSpz.Click += new System.EventHandler(this.butSpz_Click);
            this.butSpz.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblPaleta
            // 
            this.lblPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblPaleta.Location = new System.Drawing.Point(88, 170);
            this.lblPaleta.Name = "lblPaleta";
            this.lblPaleta.Size = new System.Drawing.Size(75, 31);
            this.lblPaleta.Text = "Paleta";
            // 
            // txtPaleta
            // 
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(192, 170);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(364, 31);
            this.txtPaleta.TabIndex = 0;
            // 
            // FrmVydejEANKusSpz_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.lblPaleta);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtSpz);
            this.Controls.Add(this.lblInfoKos);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtCislo);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.txtJednotka);
            this.Controls.Add(this.butSpz);
            this.Controls.Add(this.butUlozit);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVydejEANKusSpz_Big";
            this.Text = "Výdej";
            this.Load += new System.EventHandler(this.FrmVydejEANKusSpz_Load);
            this.Closed += new System.EventHandler(this.FrmVydejEANKusSpz_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }
		
		/// <summary>
		/// Translates keys for the buttons and text boxes: Enter on a button becomes that button's
		/// digit shortcut, Enter in a text box moves focus, and `txtPocet` accepts only digits.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char KeyAscii=e.KeyChar;
			// Backspace returns before any filtering, so `txtPocet` can still be edited.
			if(KeyAscii==(char)(8))
				return;
			
			// For example, Enter on `butSpz` becomes '3', which `SetKey` routes to `butSpz_Click`.
			if(KeyAscii==13 && sender.GetType()==typeof(System.Windows.Forms.Button))
			{
				System.Windows.Forms.Button but=(System.Windows.Forms.Button)sender;
				if(but == butPrerusit) KeyAscii='1';
				else if(but == butStorno) KeyAscii='0';
				else if(but == butUlozit) KeyAscii='2';
                else if (but == butSpz) KeyAscii = '3';
			}
			else if(sender.GetType()==typeof(System.Windows.Forms.TextBox))
			{
				if(KeyAscii == 13)
				{
					System.Windows.Forms.TextBox txtboxSender = (System.Windows.Forms.TextBox)sender;
					if(txtboxSender == txtCislo)
					{
						e.Handled=true;
						this.txtNazev.Focus();
					}
					else if(txtboxSender == txtNazev)
					{
						e.Handled=true;
						this.txtPocet.Focus();
					}
					else if(txtboxSender == txtPocet)
					{
						// `KeyChar` is 13 here, so `IsDigit` is false and Enter in `txtPocet`
						// always moves focus to `butPrerusit`.
						if(!Char.IsDigit(e.KeyChar))
						{
							e.Handled=true;														
							butPrerusit.Focus();							
						}
					}
				}
				else
				{
					System.Windows.Forms.TextBox txtboxSender = (System.Windows.Forms.TextBox)sender;
					if(txtboxSender == txtPocet)
					{
						if(!Char.IsDigit(e.KeyChar))
						{
							e.Handled=true;
						}
					}
				}
				// Text boxes return before `SetKey`, so typing digits into `txtPocet` never fires
				// the button shortcuts.
				return;
			}
			
			// Other characters typed while a button has focus also reach `SetKey`, so pressing '2'
			// on any button saves.
			SetKey(KeyAscii,e);
		}
		/// <summary>
		/// Focuses the matching button and then calls its click handler directly, marking the key
		/// handled. Characters other than '0' to '3' do nothing.
		/// </summary>
		public void SetKey(char cText,KeyPressEventArgs e)
		{
			switch(cText)
			{
				case '0':
					this.butStorno.Focus();
					butStorno_Click(butStorno,e);
					e.Handled=true;
					break;

				case '1':
					this.butPrerusit.Focus();
					butPrerusit_Click(butPrerusit,e);
					e.Handled=true;	
					break;

				case '2':
					this.butUlozit.Focus();
					butUlozit_Click(butUlozit,e);
					e.Handled=true;
					break;

                case '3':
                    this.butSpz.Focus();
                    butSpz_Click(butSpz, e);
			        e.Handled = true;
			        break;
			}	
		}

		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{		
			char KeyAscii=e.KeyChar;
			SetKey(KeyAscii,e);
		}

        public string szSluzba
        {
            get { return m_szSluzba; }
            set { m_szSluzba = value; }
        }

        public string szUser
        {
            get { return m_szUser; }
            set { m_szUser = value; }
        }
        
        public int nIDUser
        {
            get { return m_nIDUser; }
            set { m_nIDUser = value; }
        }
        
        public int nIDBht
        {
            get { return m_nIDBht; }
            set { m_nIDBht = value; }
        }

        public int nTyp
        {
            get { return m_nTyp; }
            set { m_nTyp = value; }
        }

        public string szIPAdresa
        {
            get { return m_szIPAdresa; }
            set { m_szIPAdresa = value; }
        }
        public string szHeslo
        {
            get { return m_szHeslo; }
            set { m_szHeslo = value; }
        }

        public int nIDTask
        {
            get { return m_nIDTask; }
            set { m_nIDTask = value; }
        }

		public CisChyba cisChyba
		{
			get{return m_cisChyba;}
		}
		/// <summary>
		/// Shares `lblInfoKos` with the `strInfo` text that the web service returns, so either
		/// source can overwrite the other.
		/// </summary>
		public string szInfo
		{
			get{return this.lblInfoKos.Text;}
			set{this.lblInfoKos.Text=value;}
		}
        private CultureInfo m_cultureInfo;
        public CultureInfo CultureInfo
        {
            get => m_cultureInfo;
            set => m_cultureInfo = value;
        }
        /// <summary>
        /// Goes full screen, turns the barcode reader on if it is closed, and empties the plate and
        /// count. Focus then goes to `txtSpz`, so the first scan becomes the plate.
        /// </summary>
        private void FrmVydejEANKusSpz_Load(object sender, System.EventArgs e)
		{
			// Adjust position/size for full screen, with or without menu
			NastavVelikostFormulare();
            if (!_scanner.IsOpenBar()) _scanner.EnableBar();
			
			txtPocet.Text = "";
			txtSpz.Focus();
			m_szEANZbozi = "";
			txtSpz.Text = "";
		}

		private void NastavVelikostFormulare()
		{
		    FullScreen.StartFullScreen(this);

            this.Size = new Size(this.Size.Width, this.Size.Height - 20);
        }
		
        /// <summary>
        /// The reader is disabled while a scan is handled and is re-enabled in `finally` on every
        /// path, including after an exception.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                int lngErr = 0;
                string strInfo = "";
                string strCislo = "";
                string strNazev = "";
                string strPaleta = "";
                string strJednotka = "";
                int nPocetCelkem = 0;

                _scanner.DisableBar();

                // Step one stores the scan as the plate and moves on to the pallet field, with no
                // service call.
                if (txtSpz.Focused)
                {
                    txtSpz.Text = e.ScannerCode;
                    txtPaleta.Focus();
                }
                else if (txtPaleta.Focused)
                {
                   
                    // Step two sends the plate and the scanned code with a count of 0. On success
                    // the service fills the ref outputs, and its returned total prefills
                    // `txtPocet` for the operator to adjust.
                    lngErr = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, e.ScannerCode,0,1,0,
                        ref strInfo, ref strCislo, ref strNazev, ref strPaleta, ref strJednotka, ref nPocetCelkem);

                    if (lngErr != 0)
                    {
                        MessageBox.Show(cisChyba.GetErrText(lngErr));
                        // Clearing the remembered code means no later scan in the count step can
                        // match a rejected pallet.
                        m_szPaleta = "";
                        txtPaleta.Focus(); 
                    }
                    else
                    {
                        lblInfoKos.Text = strInfo;
                        txtCislo.Text = strCislo;
                        txtNazev.Text = strNazev;
                        txtJednotka.Text = strJednotka;
                        txtPaleta.Text = strPaleta;
                        txtPocet.Text = nPocetCelkem.ToString();
                        txtPocet.Focus();
                        
                        // The raw scan is kept, not the `strPaleta` value the service returns; the
                        // count step compares against this.
                        m_szPaleta = e.ScannerCode;
                    }
                }
                else if (txtPocet.Focused && txtPocet.Text.Length>0)
                {
                    if (m_szPaleta == e.ScannerCode)
                    {
                        // The "0" fallback cannot occur here because the branch requires text. A
                        // digit string too large for Int32, for example 99999999999, makes
                        // `Convert.ToInt32` throw, which the outer catch reports as the connection
                        // warning.
                        lngErr = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text,
                            m_szPaleta, Convert.ToInt32(txtPocet.Text.Length > 0 ? txtPocet.Text : "0"), 2, 1,
                            ref strInfo, ref strCislo, ref strNazev, ref strPaleta, ref strJednotka, ref nPocetCelkem);

                        // Code 10 asks a Yes/No question that defaults to No. Yes repeats the same
                        // call with the step value 3 instead of 2; No returns to the count.
                        if (lngErr == 10)
                        {
                            var result = MessageBox.Show(cisChyba.GetErrText(lngErr), "Kotrola výdejky"
                                , MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                            if (result == DialogResult.Yes)
                            {
                                lngErr = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask,
                                    txtSpz.Text,
                                    m_szPaleta,
                                    Convert.ToInt32(txtPocet.Text.Length > 0 ? txtPocet.Text : "0"), 3, 1, ref strInfo,
                                    ref strCislo, ref strNazev, ref strPaleta, ref strJednotka, ref nPocetCelkem);
                                if (lngErr != 0)
                                {
                                    MessageBox.Show(cisChyba.GetErrText(lngErr));
                                    txtPocet.Focus();
                                }
                                else
                                {
                                    // `ClearForm` keeps the plate and empties the item fields. The
                                    // info label is set afterwards because `ClearForm` leaves it
                                    // alone.
                                    ClearForm();
                                    lblInfoKos.Text = strInfo;
                                    txtPaleta.Focus();
                                }
                            }
                            else
                            {
                                this.txtPocet.Focus(); 
                            }
                        }
                        else if (lngErr == 0)
                        {
                            ClearForm();
                            lblInfoKos.Text = strInfo;
                            txtPaleta.Focus();
                        }
                        else
                        {
                            MessageBox.Show(cisChyba.GetErrText(lngErr));
                            txtPocet.Focus(); 
                        }
                    }
                    else
                    {
                        // A code that differs from the remembered pallet is rejected, and the
                        // typed count is kept.
                        MessageBox.Show("Neznámý řetězec!");
                        txtPocet.Focus();
                    }
                }
                else
                {
                    MessageBox.Show("Není zadán počet!");
                    txtPocet.Focus();
                }
            }
            catch (Exception ex)
            {
                // Every exception shows its own message followed by the same connection warning,
                // whatever its cause.
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek."
                    , "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

	    /// <summary>
	    /// Empties the item and pallet fields and focuses `txtPaleta`, but keeps the plate and
	    /// `m_szPaleta`; callers that need a fresh pallet clear `m_szPaleta` themselves.
	    /// </summary>
	    private void ClearForm()
        {
            this.txtCislo.Text = "";
            this.txtNazev.Text = "";
            this.txtPocet.Text = "";
            this.txtJednotka.Text = "";
            this.txtPaleta.Text = "";
            this.txtPaleta.Focus();
        }

		/// <summary>
		/// Sends the plate and last pallet with the values 0 and 2. A nonzero code is shown, but
		/// the form closes with Cancel even when the call fails or throws.
		/// </summary>
		private void butPrerusit_Click(object sender, System.EventArgs e)
		{
            int lngErr = 999;
            string strInfo = "";
            string strCislo = "";
            string strNazev = "";
            string strPaleta = "";
            string strJednotka = "";
            int nPocetCelkem = 0;

		    try
		    {
		        lngErr = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, 0, 0,2,
                    ref strInfo, ref strCislo, ref strNazev, ref strPaleta, ref strJednotka, ref nPocetCelkem);
		        if (lngErr != 0)
		        {
                    MessageBox.Show(cisChyba.GetErrText(lngErr));
		        }
		    }
		    catch (Exception ex)
		    {
		        MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! Chyba !!!");
		    }

		    this.DialogResult=DialogResult.Cancel;
			
		}

		private void butStorno_Click(object sender, System.EventArgs e)
		{
            // Storno clears the item fields on this screen and drops the remembered pallet code.
            // The plate stays.
            m_szPaleta = "";
            ClearForm();
		}

		/// <summary>
		/// Code 45 asks for confirmation and, on Yes, repeats the call with 4 in place of 3. The
		/// form then closes with OK even if that second call returns an error, after showing it.
		/// With No or any other nonzero code, the form stays open.
		/// </summary>
		private void butUlozit_Click(object sender, System.EventArgs e)
		{
		    int lngErr = 999;
		    string strInfo = "";
		    string strCislo = "";
		    string strNazev = "";
		    string strPaleta = "";
		    string strJednotka = "";
		    int nPocetCelkem = 0;

            try
            {
                lngErr = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, 0, 0,3,
                    ref strInfo, ref strCislo, ref strNazev, ref strPaleta, ref strJednotka, ref nPocetCelkem); 
                if (lngErr == 45)
                {
                    var result = MessageBox.Show(cisChyba.GetErrText(lngErr), "Výdej"
                        , MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2);

                    if (result == DialogResult.Yes)
                    {
                        lngErr = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, 0, 0, 4,
                        ref strInfo, ref strCislo, ref strNazev, ref strPaleta, ref strJednotka, ref nPocetCelkem);
                        if (lngErr != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(lngErr));
                        }
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else if (lngErr != 0)
		        {
                    MessageBox.Show(cisChyba.GetErrText(lngErr));
                }
                else
                {
                    // Plain success closes the form with OK.
                    this.DialogResult = DialogResult.OK;
                }
                butUlozit.Focus();
			}
			catch (Exception ex)
			{
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek."
                    , "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}
			
		}
		
        /// <summary>
        /// Only the plate is cleared. The pallet fields and `m_szPaleta` stay, so the next scan in
        /// `txtSpz` becomes the new plate.
        /// </summary>
        private void butSpz_Click(object sender, System.EventArgs e)
        {
            this.txtSpz.Text = "";
            this.txtSpz.Focus();
        }

		/// <summary>
		/// Turns the reader off and removes the `Done` handler, so later scans are no longer sent
		/// to this closed form.
		/// </summary>
		private void FrmVydejEANKusSpz_Closed(object sender, System.EventArgs e)
		{
            if (_scanner.IsOpenBar()) _scanner.DisableBar();
            UnRegisterEventScanner();
		}

        private void RegisterEventScanner()
        {
            _scanner.Done += _scanner_Done;
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= _scanner_Done;
        }

	}
}

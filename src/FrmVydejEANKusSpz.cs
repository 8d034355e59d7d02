/*
 * Runs a scan-driven workflow on a full-screen form, where each scanner Done event is routed by
 * which box has focus. A scan in txtSpz is only stored. A scan in txtPaleta is looked up through
 * BHT_Kont_Vyd_EANSpz and fills the item boxes. Rescanning that same code while txtPocet holds a
 * count confirms the quantity. The buttons, and keys 0 to 3 through SetKey, call the same web
 * method with other trailing integer arguments. m_szPaleta is the state these steps share, and
 * nIDUser, nIDBht and nIDTask go with every call.
 */
using System;
using System.Globalization;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Scanner.InterfaceDevice;
using System.Net.Sockets;
using NERO.WindowsCE.Interop;
using CallWebServicesProject;
using DevTerminal.Library;
using System.Net.NetworkInformation;

namespace ObdeDor
{
	public class FrmVydejEANKusSpz : System.Windows.Forms.Form
	{
		private string m_szCarKod;
		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;
		/// <summary>
		/// Turns a nonzero result code from the web service into message text for every handler. It
		/// is created once in the constructor and exposed read-only through cisChyba.
		/// </summary>
		private DevTerminal.Library.CisChyba m_cisChyba;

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
		private string m_szEANZbozi;
        /// <summary>
        /// Holds the raw code accepted in the palette step. Quantity confirmation requires the next
        /// scan to equal it, and the Přerušit and Uložit calls send it. It is cleared by Storno or
        /// a failed palette lookup.
        /// </summary>
        private string m_szPaleta;
        private Label label1;
        private TextBox txtSpz;
        private Button butSpz;
        private Label lblPaleta;
        private TextBox txtPaleta;

        private DevTerminal.Library.ValidVersion m_ValidVersion;

        
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private  Scanner.InterfaceDevice.IScanner _scanner;

        /// <summary>
        /// The Done handler is attached here and detached in FrmVydejEANKusSpz_Closed, so the
        /// subscription lasts from construction until the form closes.
        /// </summary>
        public FrmVydejEANKusSpz(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
        {
            m_nIDTask = 0;
            m_szCarKod = "";
            m_cisChyba = new DevTerminal.Library.CisChyba();

            _scanner = scanner;
            RegisterEventScanner();

            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;

			InitializeComponent();
		}

		#region Vlastní funkce 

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
            this.txtCislo.Location = new System.Drawing.Point(63, 148);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(168, 23);
            this.txtCislo.TabIndex = 7;
            // 
            // txtJednotka
            // 
            this.txtJednotka.AcceptsTab = true;
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Location = new System.Drawing.Point(204, 204);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(28, 23);
            this.txtJednotka.TabIndex = 10;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(12, 150);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(40, 21);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(12, 207);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 16);
            this.label4.Text = "Počet";
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(111, 240);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(63, 30);
            this.butPrerusit.TabIndex = 13;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(176, 240);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(56, 30);
            this.butStorno.TabIndex = 14;
            this.butStorno.Text = "Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Location = new System.Drawing.Point(63, 172);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(168, 23);
            this.txtNazev.TabIndex = 8;
            this.txtNazev.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Location = new System.Drawing.Point(63, 204);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(132, 23);
            this.txtPocet.TabIndex = 9;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(4, 2);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(228, 83);
            // 
            // butUlozit
            // 
            this.butUlozit.Location = new System.Drawing.Point(54, 240);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(52, 30);
            this.butUlozit.TabIndex = 12;
            this.butUlozit.Text = "Uložit";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 93);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(32, 16);
            this.label1.Text = "Spz";
            // 
            // txtSpz
            // 
            this.txtSpz.AcceptsTab = true;
            this.txtSpz.Location = new System.Drawing.Point(63, 90);
            this.txtSpz.Name = "txtSpz";
            this.txtSpz.ReadOnly = true;
            this.txtSpz.Size = new System.Drawing.Size(168, 23);
            this.txtSpz.TabIndex = 3;
            // 
            // butSpz
            // 
            this.butSpz.Location = new System.Drawing.Point(0, 240);
            this.butSpz.Name = "butSpz";
            this.butSpz.Size = new System.Drawing.Size(52, 30);
            this.butSpz.TabIndex = 11;
            this.butSpz.Text = "SPZ";
            this.butSpz.Click += new System.EventHandler(this.butSpz_Click);
            this.butSpz.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblPaleta
            // 
            this.lblPaleta.Location = new System.Drawing.Point(12, 120);
            this.lblPaleta.Name = "lblPaleta";
            this.lblPaleta.Size = new System.Drawing.Size(42, 20);
            this.lblPaleta.Text = "Paleta";
            // 
            // txtPaleta
            // 
            this.txtPaleta.Location = new System.Drawing.Point(63, 120);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(168, 23);
            this.txtPaleta.TabIndex = 0;
            // 
            // FrmVydejEANKusSpz
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 270);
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
            this.Name = "FrmVydejEANKusSpz";
            this.Text = "Výdej";
            this.Load += new System.EventHandler(this.FrmVydejEANKusSpz_Load);
            this.Closed += new System.EventHandler(this.FrmVydejEANKusSpz_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Shared key handler for the buttons and the editable boxes. Enter on a button becomes
        /// that button's digit (Přerušit 1, Storno 0, Uložit 2, SPZ 3) and goes to SetKey, so Enter
        /// acts like a click. Any other key on a button reaches SetKey unchanged, so pressing 2 on
        /// a focused button also saves.
        /// </summary>
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cKeyAscii = e.KeyChar;

            // Backspace returns before any mapping, so it is never marked handled and always edits
            // the box.
            if (cKeyAscii == (char)8)
                return;

            if ((cKeyAscii == '\r') && (sender.GetType() == typeof(Button)))
            {
                Button but = (Button)sender;
                if (but == butPrerusit)
                    cKeyAscii = '1';
                else if (but == butStorno)
                    cKeyAscii = '0';
				else if (but == butUlozit)
                    cKeyAscii = '2';
                else if (but == butSpz)
                    cKeyAscii = '3';
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                // Enter moves focus from txtCislo to txtNazev, then to txtPocet, then to Přerušit,
                // and is marked handled so it is not inserted as text.
                if (cKeyAscii == '\r')
                {
                    TextBox txtInput = (TextBox)sender;
                    if (txtInput == txtCislo)
                    {
                        e.Handled = true;
                        txtNazev.Focus();
                    }
                    else if (txtInput == txtNazev)
                    {
                        e.Handled = true;
                        txtPocet.Focus();
                    }
                    else if (txtInput == txtPocet)
                    {
                        if (!char.IsDigit(e.KeyChar))
                        {
                            e.Handled = true;
                            butPrerusit.Focus();
                        }
                    }

                }
                else
                {
                    // In the count box every non-digit key is dropped; other boxes take keys
                    // unchanged.
                    TextBox txtInput = (TextBox)sender;
                    if (txtInput == txtPocet)
                    {
                        if (!char.IsDigit(e.KeyChar))
                        {
                            e.Handled = true;
                        }
                    }
                }
                // Text boxes never reach SetKey, so digits typed into txtPocet stay as input
                // instead of triggering a button.
                return;
            }
            SetKey(cKeyAscii, e);
        }

        /// <summary>
        /// Maps '0' to Storno, '1' to Přerušit, '2' to Uložit and '3' to SPZ. Each case focuses the
        /// button, runs its click handler, then marks the key handled so the digit is typed
        /// nowhere. Any other character is left unhandled.
        /// </summary>
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;
                case '1':
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;
                case '2':
                    butUlozit.Focus();
                    butUlozit_Click(butUlozit, e);
                    e.Handled = true;
                    break;
                case '3':
                    butSpz.Focus();
                    butSpz_Click(butSpz, e);
                    e.Handled = true;
                    break;
            }
        }

        /// <summary>
        /// Form-level keys go straight to SetKey, with no Enter mapping and no digit filter.
        /// </summary>
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            char cKeyAscii = e.KeyChar;
            SetKey(cKeyAscii, e);
        }

		public string szSluzba
		{	get{ return m_szSluzba; }
			set{ m_szSluzba = value; }
		}

		public string szUser
		{	get{ return m_szUser; }
			set{ m_szUser = value; }
		}

		public int nIDUser
		{	get{ return m_nIDUser; }
			set{ m_nIDUser = value; }
		}
		
		public int nIDBht
		{	get{ return m_nIDBht; }
			set{ m_nIDBht = value; }
		}

		public int nTyp
		{	get{ return m_nTyp; }
			set{ m_nTyp = value; }
		}

		public string szIPAdresa
		{	get{ return m_szIPAdresa; }
			set{ m_szIPAdresa = value; }
		}

		public string szHeslo
		{	get{ return m_szHeslo; }
			set{ m_szHeslo = value; }
		}

		/// <summary>
		/// Sent with every service call along with nIDUser and nIDBht; it is 0 unless the caller
		/// sets it.
		/// </summary>
		public int nIDTask
		{	get{ return m_nIDTask; }
			set{ m_nIDTask = value; }
		}
		public  DevTerminal.Library.CisChyba cisChyba
		{	get{	return m_cisChyba;	}	}

		/// <summary>
		/// Wraps the top info label, which also shows the service's szInfo message after each
		/// successful step.
		/// </summary>
		public string szInfo
		{	get{ return lblInfoKos.Text; }
			set{ lblInfoKos.Text = value; }
		}

		private CultureInfo m_cultureInfo;

		public System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				return m_cultureInfo;
			}
			set
			{
				m_cultureInfo = value;
			}
		}
		#endregion

		#region Events

        /// <summary>
        /// Turns the scanner on only if it is not already open. It then clears the count and SPZ
        /// and focuses txtSpz, so the first scan after opening is taken as the SPZ.
        /// </summary>
        private void FrmVydejEANKusSpz_Load(object sender, System.EventArgs e)
		{
            NastavVelikostFormulare();

            //pokud je scanning vypnut, zapne se
			if (!_scanner.IsOpenBar())
				_scanner.EnableBar();
            
			txtPocet.Text = "";
            txtSpz.Focus();

            m_szEANZbozi = "";
            txtSpz.Text = "";

        }

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            this.Size = new Size(Size.Width, Size.Height - 20);
        }

        #region scanner

        /// <summary>
        /// Handles one scan at a time: the bar is disabled at the start and re-enabled in finally,
        /// whether the step succeeds, shows an error or throws.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
		{
			try
			{
				int nPocet = 0;

				try
				{
                    _scanner.DisableBar();


                    int nError = 0;
                    string szCislo = "";
                    string szPaleta = "";
                    string szInfo = "";
                    string szNazev = "";
                    string szUnit = "";

                    // No service call is made here. The code is only stored and focus moves to the
                    // palette box, so the next scan is treated as a palette.
                    if (txtSpz.Focused) //v tomto případě je to načtení spz
                    {

                        txtSpz.Text = e.ScannerCode;
                        txtPaleta.Focus();

                    }
                    else if (txtPaleta.Focused) //paleta
                    {
                        // Lookup with amount 0 and trailing arguments 1 and 0. The ref outputs
                        // fill the item boxes, and the returned nPocet is written into txtPocet.
                        nError = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, e.ScannerCode, 0, 1, 0, ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szUnit, ref nPocet);
                        if (nError != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nError));
                            // A failed lookup forgets any earlier palette code, so a later scan in
                            // the count box cannot confirm against it.
                            m_szPaleta = "";
                            txtPaleta.Focus();
                        }
                        else
                        {
                            lblInfoKos.Text = szInfo;
                            txtCislo.Text = szCislo;
                            txtNazev.Text = szNazev;
                            txtJednotka.Text = szUnit;
                            txtPaleta.Text = szPaleta;
                            txtPocet.Text = nPocet.ToString();
                            txtPocet.Focus();
                            // The raw scanned code is kept rather than the returned szPaleta,
                            // because confirmation compares the next scan with exactly this value.
                            m_szPaleta = e.ScannerCode;
                        }

                    }
                    else if (txtPocet.Focused && txtPocet.Text.Length > 0) //pokud je vyplněn počet
                    { 

                        // For example, scanning P1 in the palette box stores P1. After the count
                        // is edited to 10, scanning P1 again sends 10 with arguments 2 and 1,
                        // while scanning any other code only shows Neznámý řetězec.
                        if (m_szPaleta == e.ScannerCode) //pokud je stejné eancode jako v práve načteném zboží v tomto případě je to načtení potvrzení množství
                        {
                            //kontrola množství
                            nError = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, Convert.ToInt32(txtPocet.Text), 2, 1, ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szUnit, ref nPocet);
                            // Result 10 asks the user, with No as the default. Yes repeats the
                            // call with 3 in place of 2, and No leaves focus on the count for
                            // correction.
                            if (nError == 10)
                            {
                                DialogResult result = MessageBox.Show(cisChyba.GetErrText(nError), "Kotrola výdejky", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                                if (result == DialogResult.Yes)
                                {
                                    nError = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, Convert.ToInt32(txtPocet.Text), 3, 1, ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szUnit, ref nPocet);
                                    if (nError != 0)
                                    {
                                        MessageBox.Show(cisChyba.GetErrText(nError));
                                        txtPocet.Focus();
                                    }
                                    else
                                    {
                                        // The item boxes are cleared but txtSpz stays, so more
                                        // palettes can be scanned for the same SPZ; the label then
                                        // shows the service's message.
                                        ClearForm();
                                        lblInfoKos.Text = szInfo;
                                        txtPaleta.Focus();
                                    }
                                }
                                else
                                {
                                    txtPocet.Focus();
                                }
                            }

                            else if (nError == 0)
                            {
                                ClearForm();
                                lblInfoKos.Text = szInfo;
                                txtPaleta.Focus();
                            }
                            else //výpis chyby
                            {
                                MessageBox.Show(cisChyba.GetErrText(nError));
                                txtPocet.Focus();
                            }


                        }
                        else
                        {
                            MessageBox.Show("Neznámý řetězec!");
                            txtPocet.Focus();
                        }

                    }
                    else
                    {
                            // Reached when the focus is on none of the expected boxes, or on the
                            // count box while it is empty.
                            MessageBox.Show("Není zadán počet!");
                            txtPocet.Focus();
                    }

                }
                catch (Exception ex)
				{
					// Any exception above, including one from Convert.ToInt32 on the count, is
					// shown as its raw message followed by a connection warning.
					MessageBox.Show(ex.Message);
					MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
				}
            }
            finally
            {
                _scanner.EnableBar();
            }
        }


        #endregion

        /// <summary>
        /// Clears the item boxes and refocuses the palette box. txtSpz and m_szPaleta are kept, so
        /// butStorno_Click resets m_szPaleta itself.
        /// </summary>
        private void ClearForm()
        {
            txtCislo.Text = "";
            txtNazev.Text = "";
            txtPocet.Text = "";
            txtJednotka.Text = "";
            txtPaleta.Text = "";
            txtPaleta.Focus();
        }

		/// <summary>
		/// Sends the current SPZ and palette code with trailing arguments 0 and 2 and shows any
		/// error. DialogResult is then set to Cancel in every case, even after an exception.
		/// </summary>
		private void butPrerusit_Click(object sender, System.EventArgs e)
		{   
            int nError = 999;
            string szCislo = "";
            string szPaleta = "";
            string szInfo = "";
            string szNazev = "";
            string szUnit = "";
            int amount = 0;
            try
			{
                nError = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, 0, 0, 2, ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szUnit, ref amount);
                if (nError != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nError));
                }
            }
			catch(Exception ex)
			{
				MessageBox.Show(String.Concat("Zachycena chyba: ", ex.Message), "!!! Chyba !!!");
			}
			this.DialogResult = DialogResult.Cancel;
		}

		/// <summary>
		/// Discards the current item only: the palette code and item boxes are reset, while the SPZ
		/// and the form stay.
		/// </summary>
		private void butStorno_Click(object sender, System.EventArgs e)
		{
            m_szPaleta = "";
            ClearForm();
		}

        /// <summary>
        /// Saves with arguments 0 and 3. Result 45 asks Yes/No with No as the default. Yes resends
        /// with 4 and sets OK even if that call reports an error, and No keeps the form open. Any
        /// other nonzero result is shown and the form stays open.
        /// </summary>
        private void butUlozit_Click(object sender, System.EventArgs e)
        {
            int nError = 999;
            string szCislo = "";
            string szPaleta = "";
            string szInfo = "";
            string szNazev = "";
            string szUnit = "";
            int amount = 0;
            //uložení vykonané práce
            try
            {
                nError = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, 0, 0, 3, ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szUnit, ref amount);

                if (nError == 45)
                {
                    DialogResult result = MessageBox.Show(cisChyba.GetErrText(nError), "Výdej", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    if (result == DialogResult.Yes)
                    {
                        nError = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, nIDTask, txtSpz.Text, m_szPaleta, 0, 0, 4, ref szInfo, ref szCislo, ref szNazev, ref szPaleta, ref szUnit, ref amount);
                        if (nError != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nError));
                        }
                        this.DialogResult = DialogResult.OK;
                    }
                }
                else if (nError != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nError));
                }
                else
                {
                    // A plain success closes the dialog with OK, as the confirmed path does.
                    this.DialogResult = DialogResult.OK;
                }

                 butUlozit.Focus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Clears the SPZ and focuses its box so the next scan replaces it; item boxes and
        /// m_szPaleta are left unchanged.
        /// </summary>
        private void butSpz_Click(object sender, EventArgs e)
        {
            txtSpz.Text = "";
            txtSpz.Focus();
        }

        #endregion

        /// <summary>
        /// Turns the scanner off if it is open and removes the Done handler added in the
        /// constructor, so the closed form no longer reacts to scans.
        /// </summary>
        private void FrmVydejEANKusSpz_Closed(object sender, EventArgs e)
        {
			if (_scanner.IsOpenBar())
				_scanner.DisableBar();

			UnRegisterEventScanner();
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
    }
}

/*
 * Runs a piece-by-piece EAN check of received goods on a scanner terminal; scanned codes and Enter
 * in the item field both reach SendKod. SendKod takes the first code, or any code while the pallet
 * box has focus, as the pallet, then a new code as the item to look up, then that same code again
 * as confirmation of the count. Each server step is one BHT_Kont_Prij_EAN call differing in
 * processing code and mode; zero means success, other values are shown through cisChyba. Keys 0 to
 * 3 mirror the buttons, and interrupting or finishing ends the form with DialogResult.Cancel once
 * the server accepts.
 */
using System;
using System.Drawing;
using System.Drawing.Text ;
using System.Windows.Forms;
using System.Data;

using DevTerminal.Library;
using Scanner.InterfaceDevice;
using System.Globalization;


using NERO.WindowsCE.Interop;


namespace ObdeDor
{
	/// <summary>
	/// Příjem EAN kus
	/// </summary>
	public class FrmPrijemEANKus : System.Windows.Forms.Form
	{
		#region "VARIABLES"
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Label lblInfo;
		private System.Windows.Forms.Button butPrerusit;
		private System.Windows.Forms.Label label5;
		public System.Data.DataSet m_dsCisSkoda;
		private System.Windows.Forms.TextBox txtPaleta;
		private System.Windows.Forms.Button butUkoncit;
		private System.Windows.Forms.TextBox txtZbozi;
		private System.Windows.Forms.TextBox txtCislo;
		private System.Windows.Forms.TextBox txtNazev;
		private System.Windows.Forms.Label lblJednBal;
		private System.Windows.Forms.TextBox txtPocetBaleni;
		private System.Windows.Forms.Button butJiny;
		private System.Windows.Forms.Button btnDalsiPaleta;
		/// <summary>
		/// Pallet code of the pallet being worked on; empty means the next code received is taken
		/// as a pallet. SendKod sets it from the first code and empties it once a count is
		/// confirmed, and ClearForm and the Load handler also empty it.
		/// </summary>
		private string m_szPaleta;

		private string m_szHeslo;
		private string m_szUser;
		/// <summary>
		/// nIDUser, nIDBht and nIDTask, through their properties, are the first three arguments of
		/// every BHT_Kont_Prij_EAN call, so the caller should set them before any code or button
		/// reaches the server.
		/// </summary>
		private int m_nIDUser;
		private int m_nIDBht;
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;

		/// <summary>
		/// Created once in the constructor and exposed read-only through cisChyba; every nonzero
		/// web return code is turned into its message text by GetErrText.
		/// </summary>
		private DevTerminal.Library.CisChyba m_cisChyba;
        private DevTerminal.Library.ValidVersion m_ValidVersion;
        /// <summary>
        /// Every server request of this form goes through this object's
        /// WebServicesEAN.BHT_Kont_Prij_EAN.
        /// </summary>
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        /// <summary>
        /// Source of scanned codes through its Done event, and also used to beep on errors and to
        /// switch the barcode reader on and off.
        /// </summary>
        private IScanner _scanner;

		#endregion

		#region PUBLIC PROPERTY

		public string szSluzba { get{return m_szSluzba;} set{m_szSluzba = value;} }

		public string szUser{get{return m_szUser;} set{m_szUser=value;}}
		public int nIDUser{get{return m_nIDUser;} set{m_nIDUser =value;}}
		public int nIDBht {get{return m_nIDBht; } set{m_nIDBht =value;}}
		
		public int nTyp {get{return m_nTyp;} set{m_nTyp=value;}}

		public string szIPAdresa {get{return m_szIPAdresa; } set{m_szIPAdresa = value;} }

		/// <summary>
		/// Heslo do IS
		/// </summary>
		public string szHeslo { get{return m_szHeslo;} set{m_szHeslo=value;}}
		
		/// <summary>
		/// ID úlohy
		/// </summary>
		public int nIDTask { get{ return m_nIDTask; } set { m_nIDTask=value; } }

		public CisChyba cisChyba { get{return m_cisChyba;} }


		/// <summary>
		/// property pro zobrazení textu do info řádku
		/// </summary>
		public String szInfo
		{
			// Reads and writes the top info label, which every web call in this form also
			// overwrites with its returned retSQL text, so a value set here lasts only until the
			// next call.
			get{ return lblInfo.Text;}
			set{ lblInfo.Text = value;}
		}

        public System.Globalization.CultureInfo CultureInfo { get; set; }

		#endregion
		


		#region "KONSTRUKTOR, DESTRUKTOR"
		/// <summary>
		/// Konstruktor byl převzatý z formu Příjem souhrnný a upravený pro EAN kus
		/// </summary>
        public FrmPrijemEANKus(IScanner scanner
                         , CallWebServicesProject.EANKusWebService eanKusWebService
                         , CallWebServicesProject.TerminalWebService terminalWebService)
		{
			// The task id starts at 0 and keeps that value unless the caller sets nIDTask.
			m_nIDTask = 0;
			m_szPaleta = "";

			m_cisChyba = new CisChyba();

			// Controls must exist before the scanner handler is attached, because _scanner_Done
			// reaches SendKod, which reads and writes them.
			InitializeComponent();

			_scanner = scanner ;
			// This subscription is removed when the form closes and, for the time the other-count
			// dialog is open, in butJiny_Click.
			RegisterEventScanner();			

			terminalWS = terminalWebService;
            eanKusWS = eanKusWebService;
		}
		#endregion

		#region WINDOWS INITIALIZATION
		/// <summary>
		/// Besides layout, this wires the key handling: buttons and the pallet, item and count
		/// boxes go to but_KeyPress, and the item box and the form itself also go to frm_KeyPress.
		/// The other-count button starts hidden and disabled, and the next-pallet button has no
		/// KeyPress handler, so key 1 reaches only the other-count action through SetKey. The
		/// number and name boxes are disabled and read-only and are filled from server results.
		/// </summary>
		private void InitializeComponent() {
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.lblInfo = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.txtPocetBaleni = new System.Windows.Forms.TextBox();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.lblJednBal = new System.Windows.Forms.Label();
            this.butUkoncit = new System.Windows.Forms.Button();
            this.butJiny = new System.Windows.Forms.Button();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.txtCislo = new System.Windows.Forms.TextBox();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.btnDalsiPaleta = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(4, 88);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(53, 19);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(4, 144);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(53, 33);
            this.label4.Text = "Počet balení";
            // 
            // lblInfo
            // 
            this.lblInfo.Location = new System.Drawing.Point(4, 3);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(228, 53);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(128, 216);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(100, 20);
            this.butPrerusit.TabIndex = 12;
            this.butPrerusit.Text = "&2 Přerušit práci";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(128, 240);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(100, 20);
            this.butStorno.TabIndex = 14;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPocetBaleni
            // 
            this.txtPocetBaleni.AcceptsTab = true;
            this.txtPocetBaleni.Location = new System.Drawing.Point(65, 156);
            this.txtPocetBaleni.Name = "txtPocetBaleni";
            this.txtPocetBaleni.Size = new System.Drawing.Size(132, 23);
            this.txtPocetBaleni.TabIndex = 6;
            this.txtPocetBaleni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPaleta
            // 
            this.txtPaleta.Location = new System.Drawing.Point(65, 60);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(132, 23);
            this.txtPaleta.TabIndex = 2;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label5
            // 
            this.label5.Location = new System.Drawing.Point(4, 60);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(53, 23);
            this.label5.Text = "Paleta";
            // 
            // lblJednBal
            // 
            this.lblJednBal.Location = new System.Drawing.Point(203, 160);
            this.lblJednBal.Name = "lblJednBal";
            this.lblJednBal.Size = new System.Drawing.Size(24, 16);
            // 
            // butUkoncit
            // 
            this.butUkoncit.Location = new System.Drawing.Point(24, 216);
            this.butUkoncit.Name = "butUkoncit";
            this.butUkoncit.Size = new System.Drawing.Size(100, 20);
            this.butUkoncit.TabIndex = 11;
            this.butUkoncit.Text = "&3 Ukončit práci";
            this.butUkoncit.Click += new System.EventHandler(this.butUkoncit_Click);
            this.butUkoncit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butJiny
            // 
            this.butJiny.Enabled = false;
            this.butJiny.Location = new System.Drawing.Point(24, 190);
            this.butJiny.Name = "butJiny";
            this.butJiny.Size = new System.Drawing.Size(100, 20);
            this.butJiny.TabIndex = 13;
            this.butJiny.Text = "&1 Jiný počet";
            this.butJiny.Visible = false;
            this.butJiny.Click += new System.EventHandler(this.butJiny_Click);
            this.butJiny.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.Location = new System.Drawing.Point(65, 84);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.Size = new System.Drawing.Size(132, 23);
            this.txtZbozi.TabIndex = 3;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            // 
            // txtCislo
            // 
            this.txtCislo.AcceptsTab = true;
            this.txtCislo.Enabled = false;
            this.txtCislo.Location = new System.Drawing.Point(65, 108);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(162, 23);
            this.txtCislo.TabIndex = 5;
            // 
            // txtNazev
            // 
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(65, 132);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(162, 23);
            this.txtNazev.TabIndex = 4;
            // 
            // btnDalsiPaleta
            // 
            this.btnDalsiPaleta.Location = new System.Drawing.Point(24, 240);
            this.btnDalsiPaleta.Name = "btnDalsiPaleta";
            this.btnDalsiPaleta.Size = new System.Drawing.Size(100, 20);
            this.btnDalsiPaleta.TabIndex = 0;
            this.btnDalsiPaleta.Text = "&1 Další paleta";
            this.btnDalsiPaleta.Click += new System.EventHandler(this.btnDalsiPaleta_Click);
            // 
            // FrmPrijemEANKus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.btnDalsiPaleta);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtCislo);
            this.Controls.Add(this.txtPocetBaleni);
            this.Controls.Add(this.lblJednBal);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.butUkoncit);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.butJiny);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmPrijemEANKus";
            this.Text = "Kontrola příjmu";
            this.Load += new System.EventHandler(this.FrmPrijemEANKus_Load);
            this.Closed += new System.EventHandler(this.FrmPrijemEANKus_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }

		#endregion

		#region "UDÁLOSTI A METODY FORMSŮ"
		/// <summary>
		/// Key routing shared by the buttons and text boxes. On a button, Enter becomes that
		/// button's digit and any key then goes to SetKey. In text boxes keys are handled locally
		/// and never reach SetKey, so digits typed there stay data.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			// Character 8 is Backspace; skipping it here leaves its default handling alone, which
			// is what still lets the digit-only count box delete characters.
			if(cText != 8)
			{
				// Only an Enter on a control whose exact type is Button is translated; for example
				// Enter on the Storno button becomes '0' and runs the storno action in SetKey.
				if(cText == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
				{
					System.Windows.Forms.Button but = (System.Windows.Forms.Button)sender;
					if(but == butUkoncit)
						cText = '3';
					// This chain starts fresh after the Ukoncit test, but the buttons are
					// distinct, so each button still ends with a single digit.
					if(but == butPrerusit)
						cText = '2';
					else
						if(but == butJiny)
						cText = '1';
					else
						if(but == butStorno)
						cText = '0';
				}
				else
					if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
				{
					// Enter in a text box: in the pallet box it moves on to the item box; in the
					// item box nothing happens here and frm_KeyPress does the work.
					if(cText == (char)13)
					{
						System.Windows.Forms.TextBox fld = (System.Windows.Forms.TextBox)sender;
						if(fld == txtPaleta)
						{
							e.Handled = true ;
							txtZbozi.Focus() ;
							txtZbozi.SelectAll();
						}						
						else if(fld == txtPocetBaleni)
						{
							// KeyChar is the Enter character on this path and never a digit, so
							// this always runs: Enter in the count box moves focus to the finish
							// button instead of submitting anything.
							if(! char.IsDigit(e.KeyChar))
							{
								butUkoncit.Focus();
								e.Handled = true;
							}
						}


					}else
					{
						System.Windows.Forms.TextBox txt = (System.Windows.Forms.TextBox)sender;
						if(txt == txtPocetBaleni)
						{
							if(! char.IsDigit(e.KeyChar))
							{
								// Any non-digit typed into the count box is swallowed, so the box
								// only ever holds digits, apart from pasted text.
								e.Handled = true ;
							}
						}
					}
					// Text boxes stop here, so a digit typed into a field is never treated as a
					// hotkey.
					return;
				}
				// Reached for buttons, with either the digit translated from Enter or the raw key
				// pressed while the button has focus.
				SetKey(cText, e);
			}
		}
		
		/// <summary>
		/// Generuje událost při stisku klávesy (v poli nabájí stisku znaku)
		/// </summary>
		/// <param name="cText">Stisknutý znak</param>
		/// <param name="e">Klasická událost</param>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Maps the digits 0 to 3 to storno, other count, interrupt and finish. Each case
			// focuses the button and calls its Click handler directly, passing the key event as
			// the EventArgs, which the handlers do not read. Any other character leaves e.Handled
			// untouched.
			switch(cText)
			{
				case '0':
					butStorno.Focus();
					this.butStorno_Click(butStorno, e);
					e.Handled = true;
					break;
				case '1':
					// The handler is called directly, so this action runs even though the button
					// itself is hidden and disabled.
					butJiny.Focus();
					this.butJiny_Click(butJiny, e);
					e.Handled = true;
					break;
				case '2':
					butPrerusit.Focus();
					this.butPrerusit_Click(butPrerusit, e);
					e.Handled = true;
					break;
				case '3':
					butUkoncit.Focus();
					this.butUkoncit_Click(butUkoncit, e);
					e.Handled = true;
					break;
			}
		}
		
		/// <summary>
		/// Runs for the form and for the item box; on the item box it runs after but_KeyPress,
		/// which does nothing for Enter there.
		/// </summary>
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			// An Enter in the item field sends the typed text as if it had been scanned: the box is
			// emptied first, so the code is looked up and not taken as the item already shown. Keys
			// from anything other than a text box go to the hotkeys.
			if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{
				if(cText == (char)13)
				{
					System.Windows.Forms.TextBox fld = (System.Windows.Forms.TextBox)sender;
					if(fld == txtZbozi)
					{
						string kod = txtZbozi.Text;
						txtZbozi.Text = "";
						this.SendKod(kod) ;
					}
				}
			}
			else
				this.SetKey(cText, e);
		}
		#endregion

		#region "UDÁLOSTI A METODY"
		#region FORM METHODS
				
		/// <summary>
		/// Událost LOAD formu.
		/// - zvětší velikost na maximum (Full Screen)
		/// - zapne sken
		/// - kurzor do prvního pole
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void FrmPrijemEANKus_Load(object sender, System.EventArgs e)
		{
			// Sizing is done first so the form fills the screen before focus is placed.
			this.NastavVelikostFormulare();

			//zapne skenování		
			if (!_scanner.IsOpenBar())_scanner.EnableBar();
			//kurzor do pole 'Paleta'
			txtPaleta.Focus();
			txtPocetBaleni.Text = "";
			// Empty pallet state makes the first code received, scanned or typed, be taken as a
			// pallet in SendKod.
			m_szPaleta = "";
		}
		


		#endregion
		
		#region NASTAV VELIKOST NA CELOU PLOCHU
		/// <summary>
		/// Nastaví aplikaci na full screen
		/// </summary>
		private void NastavVelikostFormulare()
		{
			// FullScreen comes from the Windows CE interop library used by this form.
			FullScreen.StartFullScreen( this );
			
			// menší výška o 20px kvůli Mb, aby nevznikl scroll
			this.Size = new Size(this.Size.Width, this.Size.Height - 20);
		}

		#endregion

		#region SCAN

		#region _scanner_Done
		/// <summary>
		/// Zkončí skenování barcodu a provede kontrolu
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e) {
			// The reader is switched off while SendKod runs its web call and any message boxes, so
			// no second scan arrives during processing; the finally block switches it back on even
			// when an exception escapes.
			try{
				this._scanner.DisableBar() ;
				this.SendKod(e.ScannerCode) ;
			}
			catch(Exception exc){
				MessageBox.Show("Zachycena chyba: " + exc.Message, "!!! tmrRead_Tick !!!");
			}
			finally{
				this._scanner.EnableBar() ;
			}
		}
		#endregion

        #region SendKod
        /// <summary>
        /// Decides what a code means from the pallet state and focus, calls the server and updates
        /// the fields. With no pallet, or with focus in the pallet box, the code becomes the
        /// pallet. Otherwise, a code equal to the item box text confirms the count, a different
        /// code while the box holds an item is rejected, and any code into an empty item box is
        /// looked up. Every server failure and parse error ends in the catch at the bottom, so the
        /// method never throws to its callers.
        /// </summary>
        private void SendKod(string kod)
        {
            // Return code of the web call; 0 is success, and any other value is passed to
            // cisChyba.GetErrText.
            int volaniWS;
            string szPoznamka;
            string retSQL;
            string szCisloZbozi;
            string szNazev;
            string szText;
            int nPocetBaleni;
            double dCena;
            string szJednotka;
            int nCislo;


            DialogResult dlgRes;
            try
            {
                volaniWS = 0;
                szPoznamka = "";
                retSQL = "";
                szCisloZbozi = "";
                szNazev = "";
                szText = "";
                nPocetBaleni = 0;
                dCena = 0;
                szJednotka = "";
                nCislo = 0;
                //Zjisti stav objektu
                if (m_szPaleta.Length == 0 || txtPaleta.Focused)
                {
                    // Focus in the pallet box means a scan there replaces the current pallet even
                    // when one is already set.
                    txtPaleta.Text = m_szPaleta = kod;

                    volaniWS = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                     nIDBht,
                                     nIDTask,
                                     "",
                                     0,
                                     0,
                                     "",
                                     m_szPaleta,
                                     "", //rezim = '1' -- načítá jen ean kusu
                                     "", //ean kusu
                                     0, //mnozš pouze u rezimu 5,6
                                     2, //kod zpracování = start - paleta
                                     1, //1 KONTROLA, 2 PŘÍJEM
                                     ref retSQL,
                                     ref szCisloZbozi,
                                     ref szText,
                                     ref szNazev,
                                     ref nCislo,
                                     ref szPoznamka,
                                     ref dCena,
                                     ref szJednotka,
                                     ref nPocetBaleni);
                    lblInfo.Text = retSQL;
                    this.txtZbozi.Text = "";
                    this.txtCislo.Text = "";
                    this.txtNazev.Text = "";
                    // The item fields are emptied before the result is checked, so a failed pallet
                    // leaves no item from an earlier pallet on screen.
                    this.txtPocetBaleni.Text = "";
                    this.txtPocetBaleni.Enabled = true;
                    if (volaniWS != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(volaniWS));
                        // On a rejected pallet the whole form and the pallet state are reset, so
                        // the next code is again taken as a pallet.
                        this.ClearForm();
                        this.txtPaleta.Focus();
                    }
                    else
                    {
                        this.txtZbozi.Focus();
                    }
                }
                else
                {
                    // On this path the pallet is set and the pallet box does not have focus.
                    if (m_szPaleta.Length > 0)
                    {
                        // Scanning the item already shown confirms it. A typed Enter empties the
                        // item box before calling here, so from the keyboard this branch is taken
                        // only when both the typed text and the box are empty, for example Enter
                        // in an empty item box.
                        if (kod == this.txtZbozi.Text)   // další načtení stejného zboží
                        {
                            // An empty count box counts as 0; for example "12" sends 12, while ""
                            // only moves focus to the count box. A number too large for int throws
                            // and lands in the catch below.
                            int pocetBaleni = System.Convert.ToInt32(this.txtPocetBaleni.Text.Length > 0 ? this.txtPocetBaleni.Text : "0");
                            if (pocetBaleni != 0)
                            {
                                volaniWS = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                    nIDBht,
                                    nIDTask,
                                    this.txtZbozi.Text,
                                    0,
                                    pocetBaleni,
                                    "",
                                    m_szPaleta,
                                    "0",
                                    this.txtCislo.Text,
                                    0,
                                    3, //KP_MNOZSTVI_POTVZBO,
                                    1, //KP_KONTROLA,
                                    ref retSQL,
                                    ref szCisloZbozi,
                                    ref szText,
                                    ref szNazev,
                                    ref nCislo,
                                    ref szPoznamka,
                                    ref dCena,
                                    ref szJednotka,
                                    ref nPocetBaleni);
                                lblInfo.Text = retSQL;
                                // After a confirmed count the pallet state is emptied and focus
                                // goes to the pallet box, so the next code starts a new pallet. A
                                // nonzero return only updates the info line and leaves the fields
                                // as they are.
                                if (volaniWS == 0)
                                {
                                    m_szPaleta = "";
                                    this.txtPocetBaleni.Enabled = false;
                                    this.txtPaleta.Focus(); //na začátek - načtení palety
                                }
                            }
                            else
                                this.txtPocetBaleni.Focus();
                        }
                        else
                        {
                            // A different code while an item is still shown is rejected and the
                            // shown item is kept; scanning the shown item or using Storno moves
                            // on.
                            if (this.txtZbozi.Text.Length > 0 && kod != this.txtZbozi.Text)  //špatně naskenovaný kód (EAN)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show("Špatný EAN!");
                                this.txtZbozi.Focus();
                            }
                            else
                            {
                                // Lookup of a new item: the code is written into the item box
                                // first, so scanning it again afterwards takes the confirm branch
                                // above.
                                this.txtZbozi.Text = kod;

                                volaniWS = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                    nIDBht,
                                    nIDTask,
                                    this.txtZbozi.Text,
                                    0,
                                    0,
                                    "",
                                    m_szPaleta,
                                    "0",
                                    "",
                                    0,
                                    1, //KP_KONTROLA_EAN,
                                    1, //KONTROLA,
                                    ref retSQL,
                                    ref szCisloZbozi,
                                    ref szText,
                                    ref szNazev,
                                    ref nCislo,
                                    ref szPoznamka,
                                    ref dCena,
                                    ref szJednotka,
                                    ref nPocetBaleni);
                                lblInfo.Text = retSQL;
                                if (volaniWS != 0)
                                {
                                    // Return code 3 asks whether to continue with the item anyway;
                                    // the No button is the default, and No empties the item box.
                                    if (volaniWS == 3)//pokud už je zboží načtené, zeptá se na další zadání
                                    {
                                        _scanner.ErrorBeep();
                                        dlgRes = MessageBox.Show(cisChyba.GetErrText(volaniWS), "Kontrola příjmu EAN"
                                                                                                    , MessageBoxButtons.YesNo
                                                                                                    , MessageBoxIcon.Exclamation
                                                                                                    , MessageBoxDefaultButton.Button2) ;
                                        if (dlgRes == DialogResult.Yes)
                                        {
                                            // These are the same four outputs as on success.
                                            this.txtCislo.Text = szCisloZbozi;
                                            this.txtNazev.Text = szNazev;
                                            this.lblJednBal.Text = szJednotka;
                                            this.txtPocetBaleni.Text = nPocetBaleni.ToString();
                                            this.txtPocetBaleni.Focus();
                                        }
                                        else
                                        {
                                            this.txtZbozi.Text = "";
                                            this.txtZbozi.Focus();
                                        }
                                    }
                                    else
                                    {
                                        _scanner.ErrorBeep();
                                        if (volaniWS == 998) //pokud je počet zadáním na PDA, budeme zobrazovat toto
                                            MessageBox.Show(cisChyba.GetErrText(volaniWS));
                                        else
                                            MessageBox.Show(cisChyba.GetErrText(volaniWS));
                                        // For any other error the item box is emptied, so the next
                                        // scan is looked up fresh.
                                        this.txtZbozi.Text = "";
                                        this.txtZbozi.Focus();
                                    }
                                }
                                else
                                {
                                    // The server fills the item number, name and unit and proposes
                                    // a count; focus moves to the count box so the operator can
                                    // check or change it before scanning the item again.
                                    this.txtCislo.Text = szCisloZbozi;
                                    this.txtNazev.Text = szNazev;
                                    this.lblJednBal.Text = szJednotka;
                                    this.txtPocetBaleni.Text = nPocetBaleni.ToString();
                                    this.txtPocetBaleni.Focus();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception, including a count that does not parse, shows its own text and
                // then the connection-error message.
                MessageBox.Show(exc.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

	    #endregion

		/// <summary>
		/// Resets every field and the pallet state, so the next code is taken as a pallet; the info
		/// line and whether the count box is enabled are left as they are.
		/// </summary>
		private void ClearForm()
		{
			this.txtPaleta.Text = "";
			this.txtZbozi.Text = "";
			this.txtPocetBaleni.Text = "";
			this.txtCislo.Text = "";
			this.txtNazev.Text = "";
			this.lblJednBal.Text = "";
			this.m_szPaleta = "";
		}

		private bool TestFldIsEmpty()
		{
			return true;
		}

		#endregion
		#endregion
		#region BUTTON EVENTS
		
		/// <summary>
		/// Stornuje aktuální zadání
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void butStorno_Click(object sender, System.EventArgs e)
		{
			// Only resets the form; no web call is made.
			this.ClearForm();
		}

        #region JINY
        /// <summary>
        /// Tlačítko Jiný počet - otevře formulář pro zadání jiného počtu a zapíše zboží.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butJiny_Click(object sender, System.EventArgs e)
        {
            // Sends a count entered in a separate FormJiny dialog for the current item. It
            // requires a pallet, an item number and a count on screen; otherwise it only shows a
            // message. If the dialog is not closed with OK, nothing is sent.
            FormJiny form;
            int retVal;
            int nMnozstvi;
            string textError, retSQL, textErrorCode, retTextErrorLong;
            int retSQLInt1;
            double retSQLDouble;
            string retSQL1, retSQL2;
            int retSQLInt2;

            if (this.txtPaleta.Text.Length > 0 && this.txtCislo.Text.Length > 0 && this.txtPocetBaleni.Text.Length > 0)
            {
                // The scanner handler is removed while the modal dialog is open, so scans cannot
                // reach SendKod behind it.
                this.UnRegisterEventScanner();
                form = new FormJiny();

                try
                {
                    if ((form.ShowDialog()) == DialogResult.OK)
                    {
                        textError = "";
                        retSQL = "";
                        textErrorCode = "";
                        retTextErrorLong = "";
                        retSQLDouble = 0;
                        retSQL1 = "";
                        retSQL2 = "";
                        nMnozstvi = 0;
                        retVal = 0;
                        retSQLInt1 = 0;
                        retSQLInt2 = 0;

                        // nMnozstvi is read from the dialog and sent as the count below.
                        nMnozstvi = form.nPocet;

                        // Processing code 8 with mode 2, carrying the dialog's count. The ref
                        // outputs are read into local variables here, and only retSQL is used
                        // afterwards.
                        retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                            nIDBht,
                                            nIDTask,
                                            txtZbozi.Text,
                                            0, //cislo zbozi
                                            nMnozstvi,
                                            "", //nazev zbozi
                                            txtPaleta.Text,
                                            "0", //rezim 1 = ean kusu
                                            txtCislo.Text, //ean kusu
                                            0, //mnozstvi na balení u rezimu 5,6
                                            8, //jiny pocet
                                            2, //zapis EAN
                                            ref retSQL,
                                            ref textError,
                                            ref textErrorCode,
                                            ref retTextErrorLong,
                                            ref retSQLInt1,
                                            ref retSQL1,
                                            ref retSQLDouble,
                                            ref retSQL2,
                                            ref retSQLInt2);
                        lblInfo.Text = retSQL;
                        if (retVal == 0)
                        {
                            // The pallet state is kept, but focus in the pallet box makes SendKod
                            // take the next code as a new pallet.
                            txtPaleta.Focus();
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            if (retVal == 998) //pokud je počet zadáním na PDA, budeme zobrazovat toto
                                MessageBox.Show(cisChyba.GetErrText(retVal));
                            else
                                MessageBox.Show(cisChyba.GetErrText(retVal));

                            butJiny.Focus();
                        }
                    }
                }
                catch (Exception exc)
                {
                    MessageBox.Show(exc.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }
                // These run after the try block, so the dialog is disposed and the scanner handler
                // is restored whether the call succeeded, failed or threw, because the catch
                // handles every exception.
                form.Dispose();
                this.RegisterEventScanner();
            }
            else
            {
                MessageBox.Show("Není zadáno zboží!");
                butJiny.Focus();
            }
        }
        #endregion

        #region PRERUSIT
        /// <summary>
        /// Přeruší práci
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			// 999 is only the starting value; the web call replaces it before it is tested.
			int retVal = 999;
			string textError = "", retSQL = "", textErrorCode = "", retTextErrorLong = "";
			int retSQLInt1 = 0;
			double retSQLDouble = 0;
			string retSQL1 = "", retSQL2 = "";
			int retSQLInt2 = 0;

			try
			{
				// Processing code 5 with mode 2, sending the current item, count and pallet; an
				// empty count box is sent as 0.
				retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
										nIDBht,
										nIDTask,
										txtZbozi.Text,
										0, //cislo zbozi
										System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
										"", //nazev zbozi
										txtPaleta.Text,
										"0", //rezim 1 = ean kusu
										"", //ean kusu
										0, //mnozstvi na balení u rezimu 5,6
										5, //KP_PREHODIT_PALETU, 
										2, //ZAPIS,
										ref retSQL,
										ref textError,
										ref textErrorCode,
										ref retTextErrorLong,
										ref retSQLInt1,
										ref retSQL1,
										ref retSQLDouble,
										ref retSQL2,
										ref retSQLInt2);
				lblInfo.Text = retSQL;
				if(retVal == 0)
				{
					// Setting DialogResult on a form shown with ShowDialog ends the dialog, so the
					// form closes only after the server accepts the interruption.
					DialogResult = DialogResult.Cancel;
				}
				else
				{
					_scanner.ErrorBeep();
					MessageBox.Show(cisChyba.GetErrText(retVal));
					txtZbozi.Focus();
				}
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}
		#endregion

        #region UKONCIT
        /// <summary>
        /// Tlačítko Ukončit - ukončí práci
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void butUkoncit_Click(object sender, System.EventArgs e)
        {
            // Sends up to three calls in order: processing code 3 with mode 1, then code 4 with
            // mode 1, then code 6 with mode 3. Each later call runs only if the one before it
            // returned 0, except that a failure of the first call is not shown and the code 4 and
            // code 6 calls are still made in the else branch. Enter in the count box focuses this
            // button, and a second Enter runs it through SetKey.
            int retVal;
            string textError = "", retSQL = "", textErrorCode = "", retTextErrorLong = "";
            int retSQLInt1 = 0;
            double retSQLDouble = 0;
            string retSQL1 = "", retSQL2 = "";
            int retSQLInt2 = 0;

            // Placeholder until the first web call replaces it.
            retVal = 999;
            
            try
            {
                retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                        nIDBht,
                                        nIDTask,
                                        txtZbozi.Text,
                                        0, //cislo zbozi
                                        System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
                                        "", //nazev zbozi
                                        txtPaleta.Text,
                                        "0", //rezim 1 = ean kusu
                                        "", //ean kusu
                                        0, //mnozstvi na balení u rezimu 5,6
                                        3, //KP_MNOZSTVI_POTVZBO, 
                                        1, //KONTROLA,
                                        ref retSQL,
                                        ref textError,
                                        ref textErrorCode,
                                        ref retTextErrorLong,
                                        ref retSQLInt1,
                                        ref retSQL1,
                                        ref retSQLDouble,
                                        ref retSQL2,
                                        ref retSQLInt2);
                // The info line is updated after the first call and, on this branch, after the
                // closing call; on the else branch it keeps the first call's text.
                lblInfo.Text = retSQL;
                if (retVal == 0)
                {
                    retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                            nIDBht,
                                            nIDTask,
                                            txtZbozi.Text,
                                            0, //cislo zbozi
                                            System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
                                            "", //nazev zbozi
                                            txtPaleta.Text,
                                            "0", //rezim 1 = ean kusu
                                            "", //ean kusu
                                            0, //mnozstvi na balení u rezimu 5,6
                                            4, //KP_KONTROLA_KUSU_EAN, 
                                            1, //KONTROLA,
                                            ref retSQL,
                                            ref textError,
                                            ref textErrorCode,
                                            ref retTextErrorLong,
                                            ref retSQLInt1,
                                            ref retSQL1,
                                            ref retSQLDouble,
                                            ref retSQL2,
                                            ref retSQLInt2);
                    // On this branch a failure of either later call moves focus to the item box.
                    if (retVal == 0)
                    {
                        retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                                nIDBht,
                                                nIDTask,
                                                txtZbozi.Text,
                                                0, //cislo zbozi
                                                System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
                                                "", //nazev zbozi
                                                txtPaleta.Text,
                                                "0", //rezim 1 = ean kusu
                                                "", //ean kusu
                                                0, //mnozstvi na balení u rezimu 5,6
                                                6, //KP_NOVY_PRIJEM, 
                                                3, //2 + 1 konec  - ukončení editoru
                                                ref retSQL,
                                                ref textError,
                                                ref textErrorCode,
                                                ref retTextErrorLong,
                                                ref retSQLInt1,
                                                ref retSQL1,
                                                ref retSQLDouble,
                                                ref retSQL2,
                                                ref retSQLInt2);
                        lblInfo.Text = retSQL;
                        if (retVal == 0)
                        {
                            // Only a successful closing call ends the form.
                            DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(retVal));
                            txtZbozi.Focus();
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(retVal));
                        txtZbozi.Focus();
                    }

                }
                else
                {
                    // The first call's nonzero result is not shown here; the same code 4 and code
                    // 6 sequence follows, with failures moving focus to the pallet box.
                    retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                            nIDBht,
                                            nIDTask,
                                            txtZbozi.Text,
                                            0, //cislo zbozi
                                            System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
                                            "", //nazev zbozi
                                            txtPaleta.Text,
                                            "0", //rezim 1 = ean kusu
                                            "", //ean kusu
                                            0, //mnozstvi na balení u rezimu 5,6
                                            4, //KP_KONTROLA_KUSU_EAN, 
                                            1, //KONTROLA,
                                            ref retSQL,
                                            ref textError,
                                            ref textErrorCode,
                                            ref retTextErrorLong,
                                            ref retSQLInt1,
                                            ref retSQL1,
                                            ref retSQLDouble,
                                            ref retSQL2,
                                            ref retSQLInt2);
                    if (retVal == 0)
                    {
                        retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                                nIDBht,
                                                nIDTask,
                                                txtZbozi.Text,
                                                0, //cislo zbozi
                                                System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
                                                "", //nazev zbozi
                                                txtPaleta.Text,
                                                "0", //rezim 1 = ean kusu
                                                "", //ean kusu
                                                0, //mnozstvi na balení u rezimu 5,6
                                                6, //KP_NOVY_PRIJEM, 
                                                3, //2 + 1 konec  - ukončení editoru
                                                ref retSQL,
                                                ref textError,
                                                ref textErrorCode,
                                                ref retTextErrorLong,
                                                ref retSQLInt1,
                                                ref retSQL1,
                                                ref retSQLDouble,
                                                ref retSQL2,
                                                ref retSQLInt2);
                        if (retVal == 0)
                        {
                            DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(retVal));
                        }
                        // After the closing call, focus returns to the pallet box whether it
                        // succeeded or not.
                        txtPaleta.Focus();

                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(retVal));
                        txtPaleta.Focus();
                    }

                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }
        #endregion

        #region DalsiPalete
        /// <summary>
        /// Tlačítko Další paleta - ukončí načítání aktuální palety a připraví formulář na další.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnDalsiPaleta_Click(object sender, System.EventArgs e)
        {
            // Closes the current pallet in two calls: processing code 3 with mode 1, then code 4
            // with mode 3. On full success the form is reset for a new pallet. On either failure
            // the fields stay, but focus goes to the pallet box, so the next scan is taken as a
            // new pallet.
            int retVal;
            string textError, retSQL, textErrorCode, retTextErrorLong;
            int retSQLInt1;
            double retSQLDouble;
            string retSQL1, retSQL2;
            int retSQLInt2;

            try
            {
                retVal = 999;
                textError = "";
                retSQL = "";
                textErrorCode = "";
                retTextErrorLong = "";
                retSQLInt1 = 0;
                retSQLDouble = 0;
                retSQL1 = "";
                retSQL2 = "";
                retSQLInt2 = 0;

                retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                    nIDBht,
                    nIDTask,
                    txtZbozi.Text,
                    0, //cislo zbozi
                    System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
                    "", //nazev zbozi
                    txtPaleta.Text,
                    "0", //rezim 1 = ean kusu
                    "", //ean kusu
                    0, //mnozstvi na balení u rezimu 5,6
                    3, //KP_MNOZSTVI_POTVZBO, 
                    1, //KONTROLA,
                    ref retSQL,
                    ref textError,
                    ref textErrorCode,
                    ref retTextErrorLong,
                    ref retSQLInt1,
                    ref retSQL1,
                    ref retSQLDouble,
                    ref retSQL2,
                    ref retSQLInt2);
                lblInfo.Text = retSQL;
                if (retVal == 0)
                {
                    retVal = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                        nIDBht,
                        nIDTask,
                        txtZbozi.Text,
                        0, //cislo zbozi
                        System.Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"),
                        "", //nazev zbozi
                        txtPaleta.Text,
                        "0", //rezim 1 = ean kusu
                        "", //ean kusu
                        0, //mnozstvi na balení u rezimu 5,6
                        4, //KP_KONTROLA_KUSU_EAN, 
                        3, //KONEC  - ukončení načítání palety
                        ref retSQL,
                        ref textError,
                        ref textErrorCode,
                        ref retTextErrorLong,
                        ref retSQLInt1,
                        ref retSQL1,
                        ref retSQLDouble,
                        ref retSQL2,
                        ref retSQLInt2);
                    lblInfo.Text = retSQL;
                    if (retVal == 0)
                    {
                        // Reset clears the pallet state as well, so the next code is taken as a
                        // pallet even without focus in the pallet box.
                        ClearForm();
                        txtPaleta.Focus();
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(cisChyba.GetErrText(retVal));
                        txtPaleta.Focus();
                    }
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(retVal));
                    txtPaleta.Focus();
                }
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }
		#endregion


		#endregion
		
		/// <summary>
		/// Zaregistruje událost skeneru
		/// </summary>
		private void RegisterEventScanner()
		{
			//Scanner
			this._scanner.Done += new ActionReadScannerCodeHandler(this._scanner_Done);
            
		}

        /// <summary>
        /// Smaže událost
        /// </summary>
		private void UnRegisterEventScanner()
		{
			//Scanner
			this._scanner.Done -= new ActionReadScannerCodeHandler(this._scanner_Done);
		}

		/// <summary>
		/// When the form closes, the reader is switched off if it is still open and the scanner
		/// handler is removed, so later scans no longer reach this form.
		/// </summary>
		private void FrmPrijemEANKus_Closed(object sender, System.EventArgs e)
		{
			if(_scanner.IsOpenBar())this._scanner.DisableBar();
			
			// Paired with the subscription made in the constructor.
			this.UnRegisterEventScanner();
		}
	}
}

/*
 * Runs a scan-driven check form. The first scan after a reset (or any scan while txtPaleta has
 * focus) becomes the palette code. The next goods code is looked up, and scanning that same code
 * again with a nonzero count in txtPocetBaleni confirms it. Scanner Done events and Enter in
 * txtZbozi both go to SendKod, which picks its step from m_szPaleta, txtZbozi.Text and focus;
 * buttons and digit keys 0–3 reach the click handlers through SetKey. Each step calls
 * BHT_Kont_Prij_EAN with the ids set through the properties, and nonzero results are shown through
 * CisChyba.GetErrText. The Done handler is attached in the constructor, detached while the
 * FormJiny_Big dialog is open, and removed on Closed.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Scanner.InterfaceDevice;
using DevTerminal.Library;
using System.Data;
using NERO.WindowsCE.Interop;
using System.Globalization;

namespace ObdeDor
{
    public class FrmPrijemEANKus_Big : System.Windows.Forms.Form
    {
       /// <summary>
       /// Holds the palette code for the current round; empty means the next code SendKod receives
       /// is taken as a palette, not as goods.
       /// </summary>
       private string m_szPaleta= "";
       private string m_szHeslo;
       private string m_szUser;
       private int m_nIDUser;
       private int m_nIDBht;

       /// <summary>
       /// Sent as the task id in every service call; callers set it through nIDTask.
       /// </summary>
       private int m_nIDTask = 0;
       private int m_nTyp;
       private string m_szSluzba;
       private string m_szIPAdresa;
       /// <summary>
       /// Turns nonzero result codes from the service into message text for MessageBox.
       /// </summary>
       private CisChyba m_cisChyba;
       private Label label6;
       private Label label4;
       private Button butStorno;
       private Label lblInfo;
       private Button butPrerusit;
       private Label label5;
       public System.Data.DataSet m_dsCisSkoda;
       private TextBox txtPaleta;
       private Button butUkoncit;
       private TextBox txtZbozi;
       private TextBox txtCislo;
       private TextBox txtNazev;
       private Label lblJednBal;
       private TextBox txtPocetBaleni;
       private Button butJiny;
       private Button btnDalsiPaleta;
       private ValidVersion m_ValidVersion;
       private CallWebServicesProject.EANKusWebService eanKusWS;
       private CallWebServicesProject.TerminalWebService terminalWS;
       private IScanner _scanner;

        /// <summary>
        /// The scanner must be stored before RegisterEventScanner, which subscribes to its Done
        /// event; the two services are stored only after that.
        /// </summary>
        public FrmPrijemEANKus_Big(Scanner.InterfaceDevice.IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
        {


            m_nIDTask = 0;
            m_szPaleta = "";

            m_cisChyba = new CisChyba();
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            _scanner = scanner;

            RegisterEventScanner();
            terminalWS = terminalWebService;
            eanKusWS = eanKusWebService;
        }
        /// <summary>
        /// Besides layout, wires the keyboard. but_KeyPress is attached to the four work buttons
        /// and to txtPaleta, txtZbozi and txtPocetBaleni. txtZbozi also gets frm_KeyPress, as does
        /// the form itself. txtCislo and txtNazev are disabled and read-only and are filled only by
        /// SendKod. butJiny starts hidden and disabled.
        /// </summary>
        private void InitializeComponent()
        {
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
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(85, 150);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(62, 31);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label4.Location = new System.Drawing.Point(36, 261);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(127, 31);
            this.label4.Text = "Počet balení";
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(4, 0);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(631, 106);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(486, 305);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 55);
            this.butPrerusit.TabIndex = 12;
            this.butPrerusit.Text = "&2 Přerušit práci";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(486, 366);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 14;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPocetBaleni
            // 
            this.txtPocetBaleni.AcceptsTab = true;
            this.txtPocetBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocetBaleni.Location = new System.Drawing.Point(169, 261);
            this.txtPocetBaleni.Name = "txtPocetBaleni";
            this.txtPocetBaleni.Size = new System.Drawing.Size(358, 31);
            this.txtPocetBaleni.TabIndex = 6;
            this.txtPocetBaleni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtPaleta
            // 
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(169, 113);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(358, 31);
            this.txtPaleta.TabIndex = 2;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(85, 113);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(63, 31);
            this.label5.Text = "Paleta";
            // 
            // lblJednBal
            // 
            this.lblJednBal.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblJednBal.Location = new System.Drawing.Point(203, 202);
            this.lblJednBal.Name = "lblJednBal";
            this.lblJednBal.Size = new System.Drawing.Size(24, 16);
            // 
            // butUkoncit
            // 
            this.butUkoncit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butUkoncit.Location = new System.Drawing.Point(4, 366);
            this.butUkoncit.Name = "butUkoncit";
            this.butUkoncit.Size = new System.Drawing.Size(149, 55);
            this.butUkoncit.TabIndex = 11;
            this.butUkoncit.Text = "&3 Ukončit práci";
            this.butUkoncit.Click += new System.EventHandler(this.butUkoncit_Click);
            this.butUkoncit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butJiny
            // 
            this.butJiny.Enabled = false;
            this.butJiny.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butJiny.Location = new System.Drawing.Point(4, 305);
            this.butJiny.Name = "butJiny";
            this.butJiny.Size = new System.Drawing.Size(149, 55);
            this.butJiny.TabIndex = 13;
            this.butJiny.Text = "&1 Jiný počet";
            this.butJiny.Visible = false;
            this.butJiny.Click += new System.EventHandler(this.butJiny_Click);
            this.butJiny.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtZbozi.Location = new System.Drawing.Point(169, 150);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.Size = new System.Drawing.Size(358, 31);
            this.txtZbozi.TabIndex = 3;
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            this.txtZbozi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            // 
            // txtCislo
            // 
            this.txtCislo.AcceptsTab = true;
            this.txtCislo.Enabled = false;
            this.txtCislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtCislo.Location = new System.Drawing.Point(169, 187);
            this.txtCislo.Name = "txtCislo";
            this.txtCislo.ReadOnly = true;
            this.txtCislo.Size = new System.Drawing.Size(358, 31);
            this.txtCislo.TabIndex = 5;
            // 
            // txtNazev
            // 
            this.txtNazev.Enabled = false;
            this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNazev.Location = new System.Drawing.Point(169, 224);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(358, 31);
            this.txtNazev.TabIndex = 4;
            // 
            // btnDalsiPaleta
            // 
            this.btnDalsiPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnDalsiPaleta.Location = new System.Drawing.Point(159, 305);
            this.btnDalsiPaleta.Name = "btnDalsiPaleta";
            this.btnDalsiPaleta.Size = new System.Drawing.Size(149, 55);
            this.btnDalsiPaleta.TabIndex = 0;
            this.btnDalsiPaleta.Text = "&1 Další paleta";
            this.btnDalsiPaleta.Click += new System.EventHandler(this.btnDalsiPaleta_Click);
            // 
            // FrmPrijemEANKus_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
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
            this.Name = "FrmPrijemEANKus_Big";
            this.Text = "Kontrola příjmu";
            this.Load += new System.EventHandler(this.FrmPrijemEANKus_Load);
            this.Closed += new System.EventHandler(this.FrmPrijemEANKus_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }
        //-------------------------------------------------------------------
        private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // cText may be rewritten below so that Enter on a button acts like that button's
            // digit.
            char cText = e.KeyChar;
            Button b;
            TextBox t;

            // Backspace leaves before any filtering, so it still deletes in txtPocetBaleni even
            // though that box rejects other non-digits.
            if (cText == (char)Keys.Back) return;

            // Enter on a focused button is mapped to its digit, e.g. Enter on butStorno gives '0',
            // and SetKey then runs butStorno_Click.
            if (cText == '\r' && sender.GetType() == typeof(Button))
            {
                b = (Button)sender;

                // This check stands apart from the else-if chain below, but since the four buttons
                // are distinct objects each still ends with exactly one digit.
                if (b == butUkoncit)
                    cText = '3';

                if (b == butPrerusit)
                    cText = '2';
                else if (b == butJiny)
                    cText = '1';

                else if (b == butStorno)
                    cText = '0';
            }

            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {           
                // Only Enter is special in text boxes; Enter in txtZbozi is left to frm_KeyPress,
                // the second handler on that box.
                if (cText == '\r')
                {
                    t=(TextBox)sender;
                    if (t == txtPaleta)
                    {
                        e.Handled = true;
                        txtZbozi.Focus();
                        txtZbozi.SelectAll();
                    }
                    else if (t == txtPocetBaleni)
                    {
                        // Enter is never a digit, so Enter in txtPocetBaleni always moves focus to
                        // butUkoncit; a further Enter there then maps to '3'.
                        if (!Char.IsDigit(e.KeyChar))
                        {
                            butUkoncit.Focus();
                            e.Handled = true;
                        }

                    }
                }
                else
                {
                    t = (TextBox)sender;
                    if (t == txtPocetBaleni)
                    {
                        // Suppresses every non-digit character, so the box can hold only digits
                        // (Backspace was let through above).
                        if (!Char.IsDigit(e.KeyChar))
                        {
                           e.Handled = true;
                        }

                    }
                }
                // Text boxes never reach SetKey, so digits typed into a box stay text and do not
                // trigger a button.
                return;
            }

            // Reached for buttons: Enter mapped above, or any other key while a button has focus.
            // For example, pressing '2' while butStorno is focused runs butPrerusit_Click.
            SetKey(cText, e);
        }
        //-------------------------------------------------------------------
        public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Each digit focuses its button and calls the click handler directly, which runs even
            // when the button is disabled or hidden, as butJiny is by default. Other characters
            // are ignored and stay unhandled.
            switch (cText)
            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;
                case '1':
                    butJiny.Focus();
                    butJiny_Click(butJiny,e);
                    e.Handled = true;
                    break;
                case '2':
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;
                case '3':
                    butUkoncit.Focus();
                    butUkoncit_Click(butUkoncit, e);
                    e.Handled = true;
                    break;

            }
        }//SetKey()
        //----------------------------------------------------------
        private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            // Handles the form's own KeyPress and txtZbozi's; for a non-TextBox sender the key
            // goes straight to SetKey.
            char cText = e.KeyChar;
            TextBox t;
            // An Enter in the goods box sends the typed code as a scan: the box is emptied first, so
            // the code is looked up and not taken as the goods already shown.
            if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (cText == '\r')
                {
                    if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
                    {
                        t = (TextBox)sender;
                        if (t == txtZbozi)
                        {
                            string kod = txtZbozi.Text;
                            txtZbozi.Text = "";
                            SendKod(kod);
                        }
                    }
                }
            }
            else SetKey(cText, e);
        }
    #region SetGet properties
        /// <summary>
        /// The properties below expose the form's fields; nIDUser, nIDBht and nIDTask are sent with
        /// every service call, so they need setting before the first scan or button press.
        /// </summary>
        public string szSluzba
        {
            get
            {
                return m_szSluzba;
            }
            set
            {
                m_szSluzba = value;
            }
        }

        public string szUser
        {
            get
            {
                return m_szUser;
            }
            set
            {
                m_szUser = value;
            }
        }
        
        public int nIDUser
        {
            get
            {
                return m_nIDUser;
            }
            set
            {
                m_nIDUser = value;
            }
        }
        
        public int nIDBht
        {
            get
            {
                return m_nIDBht;
            }
            set
            {
                m_nIDBht = value;
            }
        }
        
        public int nTyp
        {
            get
            {
                return m_nTyp;
            }
            set
            {
                m_nTyp = value;
            }
        }
        
        public string szIPAdresa
        {
            get
            {
                return m_szIPAdresa;
            }
            set
            {
                m_szIPAdresa = value;
            }
        }
        
        public string szHeslo
        {
            get
            {
                return m_szHeslo;
            }
            set
            {
                m_szHeslo = value;
            }
        }
        
        public int nIDTask
        {
            get
            {
                return m_nIDTask;
            }
            set
            {
                m_nIDTask = value;
            }
        }
        
        /// <summary>
        /// Read-only, so the CisChyba instance built in the constructor is the one used for all
        /// messages.
        /// </summary>
        public CisChyba cisChyba
        {
            get
            {
                return m_cisChyba;
            }
        }

        /// <summary>
        /// Reads and writes lblInfo directly, the same label each service call fills with its
        /// returned info text.
        /// </summary>
        public string szInfo
        {
            get
            {
                return lblInfo.Text;
            }
            set
            {
                lblInfo.Text = value;
            }
        }
        public CultureInfo CultureInfo { get; set; }
        #endregion
     
        /// <summary>
        /// Resetting m_szPaleta here makes the first code after opening the palette code; the bar
        /// is enabled only when IsOpenBar reports it closed.
        /// </summary>
        private void FrmPrijemEANKus_Load(object sender, System.EventArgs e)
        {
            NastavVelikostFormulare();
            if (!_scanner.IsOpenBar())                      
                _scanner.EnableBar();
            
            txtPaleta.Focus();
            txtPocetBaleni.Text = "";
            m_szPaleta = "";
        }
        private void NastavVelikostFormulare()
        {
            // StartFullScreen runs first, then the height is cut by 20 pixels from whatever size
            // that leaves.
            FullScreen.StartFullScreen(this);
            this.Size = new Size(this.Size.Width, this.Size.Height - 20);
        }
        /// <summary>
        /// The bar stays disabled while SendKod runs, so no second scan arrives mid-step; finally
        /// re-enables it whether or not SendKod throws.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                _scanner.DisableBar();

                SendKod(e.ScannerCode);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Zachycena chyba: " + ex.Message, "!!! tmrRead_Tick !!!");
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// The ref locals below take the service's outputs; only sInfo, szCisloZbozi, szNazev,
        /// szJednotka and nPocetBaleni are shown on the form.
        /// </summary>
        private void SendKod(string kod)
        {
            int Result = 0;

            string sInfo = "";
            string szText = "";
            string szCisloZbozi = "";
            string szNazev = "";
            int nCislo = 0;
            string szPoznamka = "";
            double dCena = 0;
            string szJednotka = "";
            int nPocetBaleni = 0;  
            try
            {



                // Palette step. With m_szPaleta empty, or txtPaleta focused even mid-round, the
                // code replaces the palette and the goods fields are cleared.
                if (m_szPaleta.Length == 0 || txtPaleta.Focused)
                {
                    txtPaleta.Text = m_szPaleta = kod;

                    // Called with an empty goods code, zero count and the palette code, plus the
                    // value pair 2, 1.
                    Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, "", 0, 0, "", m_szPaleta, "", "", 0, 2, 1, ref sInfo
                                                                       , ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                    this.lblInfo.Text = sInfo;        

                    txtZbozi.Text = "";
                    txtCislo.Text = "";
                    txtNazev.Text = "";
                    txtPocetBaleni.Text = "";
                    txtPocetBaleni.Enabled = true;
                    // On failure ClearForm empties m_szPaleta again, so the next scan is retried
                    // as a palette.
                    if (Result != 0)
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Result));
                        ClearForm();
                        txtPaleta.Focus();
                    }
                    else
                    {
                        txtZbozi.Focus();
                    }
                }
                else
                {
                    // Always true here, since the branch above handled the empty case.
                    if (m_szPaleta.Length != 0)
                    {
                        // Confirm step: the code equals what txtZbozi already shows. Enter in
                        // txtZbozi empties the box before calling, so only a scanner read can take
                        // this path.
                        if (kod == txtZbozi.Text)
                        {
                            // An empty box counts as 0. Non-numeric text makes Convert.ToInt32
                            // throw, which ends in the catch below.
                            int nPocetBaleniInt = Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0");                            
                            if (nPocetBaleniInt != 0)
                            {
                                // Sends the goods code, the count, the palette and txtCislo with
                                // the value pair 3, 1.
                                Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, nPocetBaleniInt, "", m_szPaleta, "0", txtCislo.Text, 0, 3, 1, ref sInfo
                                                                                   , ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                                this.lblInfo.Text = sInfo;
                                // Clearing m_szPaleta and returning focus to txtPaleta means the
                                // next scan starts a new palette. Worked trace: scan P sets the
                                // palette, scan G with txtZbozi empty looks G up, then scan G
                                // again with count 5 sends 5 and resets.
                                if (Result == 0)
                                {
                                    m_szPaleta = "";
                                    txtPocetBaleni.Enabled = false;
                                    txtPaleta.Focus();
                                }
                            }
                            else txtPocetBaleni.Focus();

                        }
                        else
                        {
                            // A different code while txtZbozi already holds one is rejected; the
                            // shown goods and count are kept.
                            if (txtZbozi.Text.Length > 0 && kod != txtZbozi.Text)
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show("Špatný EAN!");
                                txtZbozi.Focus();
                            }
                            else
                            {
                                // Lookup step: the code is written to txtZbozi first, so a later
                                // identical scan matches the confirm branch.
                                txtZbozi.Text = kod;
                                Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, 0, "", m_szPaleta, "0", "", 0, 1, 1, ref sInfo
                                                                                   , ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                                this.lblInfo.Text = sInfo;

                                if (Result != 0)
                                {
                                    // Result 3 gets a Yes/No prompt defaulting to No. Yes fills
                                    // the fields exactly as a 0 result does; No clears txtZbozi so
                                    // another code can be scanned.
                                    if (Result == 3)
                                    {
                                        _scanner.ErrorBeep();

                                        DialogResult diaVysledek = MessageBox.Show(m_cisChyba.GetErrText(Result), "Kontrola příjmu EAN", MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

                                        if (diaVysledek == DialogResult.Yes)
                                        {
                                            txtCislo.Text = szCisloZbozi;
                                            txtNazev.Text = szNazev;
                                            lblJednBal.Text = szJednotka;
                                            txtPocetBaleni.Text = nPocetBaleni.ToString();
                                            txtPocetBaleni.Focus();
                                        }
                                        else
                                        {
                                            txtZbozi.Text = "";
                                            txtZbozi.Focus();
                                        }
                                    }
                                    else
                                    {
                                        // Any other nonzero result clears txtZbozi, so the next
                                        // scan is again a lookup rather than a mismatch.
                                        _scanner.ErrorBeep();
                                        if (Result == 998)
                                            MessageBox.Show(m_cisChyba.GetErrText(Result));

                                        else
                                            MessageBox.Show(m_cisChyba.GetErrText(Result));

                                        

                                        txtZbozi.Text = "";
                                        txtZbozi.Focus();
                                    }

                                }
                                else
                                {
                                    // The service's count is written into txtPocetBaleni, so a
                                    // repeat scan confirms with that count unless the user edits
                                    // it.
                                    txtCislo.Text = szCisloZbozi;
                                    txtNazev.Text = szNazev;
                                    lblJednBal.Text = szJednotka;
                                    txtPocetBaleni.Text = nPocetBaleni.ToString();
                                    txtPocetBaleni.Focus();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception es)
            {
                // Every exception in the steps above, including a count that fails to parse, shows
                // its own message followed by the fixed connection-error box.
                MessageBox.Show(es.Message);

                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }

        }

        /// <summary>
        /// Emptying m_szPaleta returns SendKod to the palette step. lblInfo and
        /// txtPocetBaleni.Enabled are left as they are.
        /// </summary>
        private void ClearForm()
        {
            txtPaleta.Text = "";
            txtZbozi.Text = "";
            txtPocetBaleni.Text = "";
            txtCislo.Text = "";
            txtNazev.Text = "";
            lblJednBal.Text = "";
            m_szPaleta = "";
        }

        private bool TestFldIsEmpty()
        {
            return true;
        }

        private void butStorno_Click(object sender, System.EventArgs e)
        {
            ClearForm();
        }

        private void butJiny_Click(object sender, System.EventArgs e)
        {
            // Needs a palette, a looked-up goods number and some count text; otherwise only a
            // message is shown and nothing is sent.
            if (txtPaleta.Text.Length != 0 && txtCislo.Text.Length != 0 && txtPocetBaleni.Text.Length != 0)
            {
                // The Done handler is detached while the modal FormJiny_Big is open, so scans
                // cannot reach SendKod behind the dialog.
                UnRegisterEventScanner();
                FormJiny_Big formA = new FormJiny_Big();

                try
                {
                    if (formA.ShowDialog() == DialogResult.OK)
                    {
                        int Result = 0;
                        int nPocet = 0;

                        string sInfo = "";
                        string szCisloZbozi = "";
                        string szText = "";
                        string szNazev = "";
                        int nCislo = 0;
                        string szPoznamka = "";
                        double dCena = 0;
                        string szJednotka = "";
                        int nPocetBaleni = 0;  
                        // nPocet is read from the dialog and sent as the count in the call below.
                        nPocet = formA.nPocet;
                        // Sends the dialog's count with the current goods, palette and number and
                        // the value pair 8, 2.
                        Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, nPocet, "", txtPaleta.Text, "0", txtCislo.Text
                                                                              , 0, 8, 2, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                        lblInfo.Text = sInfo;
                        if (Result == 0)
                            txtPaleta.Focus();
                        else
                        {
                            _scanner.ErrorBeep();
                            if (Result == 998)
                                MessageBox.Show(m_cisChyba.GetErrText(Result));

                            else
                                MessageBox.Show(m_cisChyba.GetErrText(Result));
                        
                            butJiny.Focus();
                        }
                    }
                }
                catch (Exception es)
                {
                    MessageBox.Show(es.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }
                // Both lines run after the catch as well, so the dialog is disposed and scanning
                // resumes even when the call threw.
                formA.Dispose();
                RegisterEventScanner();
            }
            else
            {
               MessageBox.Show("Není zadáno zboží!");    
               butJiny.Focus();
            }
        }

        private void butPrerusit_Click(object sender, System.EventArgs e)
        {
            // 999 is only the starting value; the call's result replaces it unless the call
            // throws.
            int Result = 999;

            string sInfo = "";
            string szCisloZbozi = "";
            string szText = "";
            string szNazev = "";
            int nCislo = 0;
            string szPoznamka = "";
            double dCena = 0;
            string szJednotka = "";
            int nPocetBaleni = 0;  
            try
            {
                // Sends the current goods and count (empty treated as 0) with the value pair 5, 2.
                Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                      , 5, 2, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                lblInfo.Text = sInfo;
                if (Result == 0)
                {
                    // Setting DialogResult closes the form when it was shown with ShowDialog, and
                    // the Closed handler then releases the scanner.
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(m_cisChyba.GetErrText(Result));  
                    txtZbozi.Focus();
                }
            }
            catch (Exception es)
            {
                MessageBox.Show(es.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }

        }

        private void butUkoncit_Click(object sender, System.EventArgs e)
        {
            int Result = 999;
            
            string sInfo = "";
            string szCisloZbozi = "";
            string szText = "";
            string szNazev = "";
            int nCislo = 0;
            string szPoznamka = "";
            double dCena = 0;
            string szJednotka = "";
            int nPocetBaleni = 0;  
            try
            {
                // Three calls in order, with the value pairs 3, 1, then 4, 1, then 6, 3; all use
                // the current goods, count and palette.
                Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                      , 3, 1, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                lblInfo.Text = sInfo;
                // If the 3, 1 call fails, the 4, 1 and 6, 3 calls are still made in the else
                // branch below; only focus and lblInfo updates differ between the branches.
                if ( Result == 0 )
                {
                    // This call's sInfo is not shown before the 6, 3 call overwrites it.
                    Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                           , 4, 1, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                    if ( Result == 0 )
                    {            
                        Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                              , 6, 3, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                        lblInfo.Text = sInfo;
                        if ( Result == 0 )
                        {
                            // The form closes only when the last call returns 0.
                            DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Result));
                            txtZbozi.Focus();
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Result));
                        txtZbozi.Focus();
                    }
                }
                else
                {
                    // In this branch lblInfo keeps the text from the 3, 1 call, since the later
                    // calls' info is not written to it.
                    Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                           , 4, 1, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                    if (Result == 0)
                    {
                        Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                              , 6, 3, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                        if (Result == 0)
                        {
                           DialogResult = DialogResult.Cancel;
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(m_cisChyba.GetErrText(Result));
                        }
                        txtPaleta.Focus();
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        MessageBox.Show(m_cisChyba.GetErrText(Result));
                        txtPaleta.Focus();
                    }
                
                }
            }
            catch (Exception es)
            {
                MessageBox.Show(es.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }

        }

        /// <summary>
        /// Runs only from its Click event: no KeyPress handler is attached to it, and SetKey sends
        /// '1' to butJiny_Click.
        /// </summary>
        private void btnDalsiPaleta_Click(object sender, EventArgs e)
        {
            try
            {
                int Result = 999;

                string sInfo = "";
                string szCisloZbozi = "";
                string szText = "";
                string szNazev = "";
                int nCislo = 0;
                string szPoznamka = "";
                double dCena = 0;
                string szJednotka = "";
                int nPocetBaleni = 0;
                // Two calls in order, with the value pairs 3, 1 and then 4, 3. The second is made
                // only if the first returns 0.
                Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                      , 3, 1, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                lblInfo.Text = sInfo;
                if (Result == 0)
                {
                    Result = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, txtZbozi.Text, 0, Convert.ToInt32(txtPocetBaleni.Text.Length > 0 ? txtPocetBaleni.Text : "0"), "", txtPaleta.Text, "0", "", 0
                                                                          , 4, 3, ref sInfo, ref szCisloZbozi, ref szText, ref szNazev, ref nCislo, ref szPoznamka, ref dCena, ref szJednotka, ref nPocetBaleni);
                    lblInfo.Text = sInfo;
                    if (Result == 0)
                    {                   
                       // ClearForm empties m_szPaleta, so the next scan starts a new palette.
                       ClearForm();
                       txtPaleta.Focus();
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        if (Result == 998)
                            MessageBox.Show(m_cisChyba.GetErrText(Result));

                        else
                            MessageBox.Show(m_cisChyba.GetErrText(Result));
                        
                        txtPaleta.Focus();
                    }
                }
                else
                {
                    _scanner.ErrorBeep();
                    if (Result == 998)
                        MessageBox.Show(m_cisChyba.GetErrText(Result));

                    else
                        MessageBox.Show(m_cisChyba.GetErrText(Result));
                    
                    txtPaleta.Focus();
                }
            }
            catch (Exception es)
            {
                MessageBox.Show(es.Message);

                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
            }

        }

        private void RegisterEventScanner()
        {
            // Attached in the constructor; each attach must be paired with one detach, or SendKod
            // would run more than once per scan.
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }
        private void UnRegisterEventScanner()
        {
            // A new delegate with the same target and method compares equal, so this removes the
            // handler attached earlier.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }   

        /// <summary>
        /// Disabling the bar and detaching the handler stop scans from reaching this form after it
        /// closes.
        /// </summary>
        private void FrmPrijemEANKus_Big_Closed(object sender, System.EventArgs e)
        {
            if (_scanner.IsOpenBar())
            _scanner.DisableBar();

            UnRegisterEventScanner();
        }   

    }
}

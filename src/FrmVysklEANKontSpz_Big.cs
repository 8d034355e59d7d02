#pragma warning disable
using System;
using System.Windows.Forms;

namespace ObdeDor
{
    /// <summary>
    /// Start form. A scanned document code is checked with the service, then the removal form (nTyp
    /// 20) or the issue form is opened modally with the task id the service returns.
    /// </summary>
    public class FrmVysklEANKontSpz_Big : System.Windows.Forms.Form
    {
       
        #region Vlastní kód

        private string m_szCarKod = "";
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private DevTerminal.Library.CisChyba m_cisChyba = new DevTerminal.Library.CisChyba();

        #endregion

        /// <summary>
        /// m_nIDTask is not changed anywhere else in this form, so every check sends 0. The scanner
        /// is created here and child forms receive the same instance. Done is subscribed now, but
        /// the bar is enabled only at the end of Load.
        /// </summary>
        public FrmVysklEANKontSpz_Big()
        {
            m_nIDTask = 0;

            InitializeComponent();

            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();
        }

        private void InitializeComponent()
        {
            this.butStorno = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtVydejka = new System.Windows.Forms.TextBox();
            this.lblInfoKos = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(475, 357);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 3;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(60, 203);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 31);
            this.label1.Text = "Vyskladnění";
            // 
            // txtVydejka
            // 
            this.txtVydejka.AcceptsTab = true;
            this.txtVydejka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtVydejka.Location = new System.Drawing.Point(190, 203);
            this.txtVydejka.Name = "txtVydejka";
            this.txtVydejka.ReadOnly = true;
            this.txtVydejka.Size = new System.Drawing.Size(378, 31);
            this.txtVydejka.TabIndex = 2;
            this.txtVydejka.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(4, 8);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(631, 136);
            // 
            // FrmVysklEANKontSpz_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfoKos);
            this.Controls.Add(this.txtVydejka);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVysklEANKontSpz_Big";
            this.Text = "Vyskladnění EAN";
            this.Load += new System.EventHandler(this.FrmVysklEANKontSpz_Load);
            this.Closed += new System.EventHandler(this.FrmVysklEANKontSpz_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }


        /// <summary>
        /// Navigace v aplikaci
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;

            if (cText == 8) return;  //podpora BackSpace
            // Enter on Storno is turned into '0', so it goes through SetKey like the shortcut.
            if (cText == (char)13 && sender.GetType() == typeof(System.Windows.Forms.Button))
            {

                System.Windows.Forms.Button btn = (System.Windows.Forms.Button)sender;

                if (btn == butStorno) cText = '0';
            }

            else if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
            {
                if (cText == (char)13)
                {

                    TextBox txt = (TextBox)sender;
                    if (txt == txtVydejka)
                    {
                        e.Handled = true;
                        this.txtVydejka.Focus();
                    }
                }
                // Text-box keys return here and never reach SetKey, so typing '0' into a field
                // does not close the form.
                return;
            }
            SetKey(cText, e);
        }


        /// <summary>
        /// Navigace klávesou
        /// </summary>
        /// <param name="cText"></param>
        /// <param name="e"></param>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
           // '0' is the only shortcut. Other characters are left unhandled.
           switch (cText)
            {
                case '0':
                    this.butStorno.Focus();
                    this.butStorno_Click(this.butStorno, e);

                    e.Handled = true;
                    break;
            }

        }

        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {

            Char cText = e.KeyChar;

            SetKey(cText, e);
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

        public DevTerminal.Library.CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        private System.Globalization.CultureInfo m_CultureInfo;
        public System.Globalization.CultureInfo CultureInfo { get => m_CultureInfo; set => m_CultureInfo = value; }

        #region Správce ICR "Common"
        /// <summary>
        /// szIPAdresa and szSluzba must be set before the form is shown, because both proxies are
        /// built from them here. Any exception, including one from the version call, shows the
        /// message and closes the form.
        /// </summary>
        private void FrmVysklEANKontSpz_Load(object sender, EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();

                terminalWS = new CallWebServicesProject.TerminalWebService();
                terminalWS.IPAdress = this.m_szIPAdresa;
                terminalWS.ServiceName = this.m_szSluzba;
                terminalWS.InitializeWebService();
                
                this.eanKusWS = new CallWebServicesProject.EANKusWebService();
                this.eanKusWS.IPAdress = this.m_szIPAdresa;
                this.eanKusWS.ServiceName = this.m_szSluzba;
                this.eanKusWS.InitializeWebService();

                m_ValidVersion = new DevTerminal.Library.ValidVersion(terminalWS); 
                int result = m_ValidVersion.CheckVersion(System.Reflection.Assembly.GetExecutingAssembly());
                // Only EQUAL and GREAT continue. A build older than the server requires closes
                // with Cancel before the reader is ever enabled.
                if (result != (int)DevTerminal.Library.ValidVersion.CHECK.EQUAL && result != (int)DevTerminal.Library.ValidVersion.CHECK.GREAT)
                {
                    this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    this.Close();
                    return;
                }

                // 20 selects removal. Every other value is handled as an issue, both here and in
                // the scan handler.
                if (m_nTyp == 20)// Vyskladnění
                {
                    this.Text += " vyskladnění";
                }
                else                //VE
                    this.Text += " výdejka";

                this.txtVydejka.Focus();

                _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }

        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // Takes 20 pixels off the full-screen height, so 480 becomes 460.
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
        }

        void _scanner_Done(object sender, Scanner.InterfaceDevice.ActionReadScannerCodeEventArgs e)
        {
            try
            {
                int nErr;
                string szPopis, szSynchro, szRadek;
                string szInfo;
                int nPotvrzeni, nCislo, nIDTaskOut;

                try
                {
                    // The reader stays off while a request is in flight. The finally below
                    // re-enables it even when the catch returns.
                    this._scanner.DisableBar();
                    m_szCarKod = e.ScannerCode;
                    if (m_nTyp == 20)
                    {
                        nErr = 999;
                        szPopis = "";
                        szSynchro = "";
                        szRadek = "";
                        szInfo = "";
                        nCislo = 0;
                        nIDTaskOut = 0;
                        nPotvrzeni = 0;

                        // Sends the scanned code with action 5 and mode 1. Only the error number
                        // and nIDTaskOut are used, and nIDTaskOut becomes the task of the removal
                        // form.
                        nErr = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, m_nIDTask, 0, m_szCarKod, 0, 5, 1, ref szPopis, ref nPotvrzeni, ref szSynchro, ref szRadek, ref szRadek, ref szRadek, ref szRadek, ref szInfo, ref nCislo, ref nIDTaskOut);
                        if (nErr != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            this.ClearForm();
                        }
                        else
                        {
                            this.txtVydejka.Text = m_szCarKod;
                            this.txtVydejka.Focus();
                            this.CallVyskladneni(nIDTaskOut);
                        }
                    }
                    else
                    {
                        nErr = 999;
                        szPopis = "";
                        szSynchro = "";
                        szRadek = "";
                        szInfo = "";
                        nCislo = 0;
                        // Issue path: empty szSpz, action 4, mode 1. The returned nCislo is passed
                        // on as the task id.
                        nErr = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht, m_nIDTask, "", m_szCarKod, 0, 4, 1, ref szPopis, ref szSynchro, ref szRadek, ref szRadek, ref szRadek, ref nCislo);
                        if (nErr != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nErr));
                            this.ClearForm();
                        }
                        else
                        {
                            this.txtVydejka.Text = m_szCarKod;
                            this.txtVydejka.Focus();
                            this.CallVydejkaSpz(nCislo);
                        }
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                    return;
                }
            }
            finally
            {
                this._scanner.EnableBar();
            }
        }

        private void CallVydejka(int nIDTaskOut)
        {
            this.UnRegisterEventScanner();

            FrmVydejEANKusSpz_Big frm = new FrmVydejEANKusSpz_Big(this._scanner, eanKusWS, terminalWS);
            frm.szUser = this.szUser;
            frm.szSluzba = this.szSluzba;
            frm.szHeslo = this.szHeslo;
            frm.szIPAdresa = this.szIPAdresa;
            frm.nIDUser = this.nIDUser;
            frm.nTyp = this.nTyp;
            frm.nIDBht = this.nIDBht;
            frm.nIDTask = nIDTaskOut;
            frm.szInfo = "";
            frm.ShowDialog();
            frm.Dispose();

            this.RegisterEventScanner();
        }

        /// <summary>
        /// The Done handler is detached while the child runs, so scans reach only the child. It is
        /// attached again after the child closes and has been disposed.
        /// </summary>
        private void CallVydejkaSpz(int nIDTaskOut)
        {
            this.UnRegisterEventScanner();

            FrmVydejEANKusSpz_Big frm = new FrmVydejEANKusSpz_Big(this._scanner, eanKusWS, terminalWS);
            frm.szUser = this.szUser;
            frm.szSluzba = this.szSluzba;
            frm.szHeslo = this.szHeslo;
            frm.szIPAdresa = this.szIPAdresa;
            frm.nIDUser = this.nIDUser;
            frm.nTyp = this.nTyp;
            frm.nIDBht = this.nIDBht;
            frm.nIDTask = nIDTaskOut;
            frm.szInfo = "";
            DialogResult result = frm.ShowDialog();
            frm.Dispose();

            this.RegisterEventScanner();

            // OK and Cancel from the child both give this form OK. On a form shown with
            // ShowDialog, setting DialogResult also closes it.
            if (result == DialogResult.OK || result == DialogResult.Cancel)
            {
                this.DialogResult = DialogResult.OK;
                
            }
        }

        /// <summary>
        /// Same flow as CallVydejkaSpz, but opens the removal form.
        /// </summary>
        private void CallVyskladneni(int nIDTaskOut)
        {
            this.UnRegisterEventScanner();

            FrmVyskladEANKus_Big frm = new FrmVyskladEANKus_Big(this._scanner, eanKusWS, terminalWS);
            frm.szUser = this.szUser;
            frm.szSluzba = this.szSluzba;
            frm.szHeslo = this.szHeslo;
            frm.szIPAdresa = this.szIPAdresa;
            frm.nIDUser = this.nIDUser;
            frm.nTyp = this.nTyp;
            frm.nIDBht = this.nIDBht;
            frm.nIDTask = nIDTaskOut;
            frm.szInfo = "";
            DialogResult result = frm.ShowDialog();
            frm.Dispose();

            this.RegisterEventScanner();

            if (result == DialogResult.OK || result == DialogResult.Cancel)
            {
                this.DialogResult = DialogResult.OK;                
            }
        }

        private void ClearForm()
        {
            lblInfoKos.Text= "";
            txtVydejka.Text = "";
            this.txtVydejka.Focus();
        }

        #endregion

        #region EventScanner
        private void RegisterEventScanner()
        {
            this._scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removing a new delegate works because delegates compare equal by target and method.
        /// Removing one that is not subscribed has no effect.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            this._scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        #endregion

        private void butStorno_Click(object sender, EventArgs e)
        {
            this.Close();            
        }

        /// <summary>
        /// Turns the reader off, releases the scanner's own registration and detaches Done, in that
        /// order.
        /// </summary>
        private void FrmVysklEANKontSpz_Big_Closed(object sender, EventArgs e)
        {
            this._scanner.DisableBar();
            this._scanner.UnRegisteredEventScanner();
            this.UnRegisterEventScanner();
        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.Label lblInfoKos;
        private System.Windows.Forms.TextBox txtVydejka;
        private DevTerminal.Library.ValidVersion m_ValidVersion;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        private Scanner.InterfaceDevice.IScanner _scanner;
    }
}

/*
 * Runs a scan screen that takes one barcode, checks it with an EAN web-service call and opens a
 * follow-up dialog for the task the service returns. The caller sets the user and connection
 * properties before showing the form. Load builds the terminal and EAN clients from the IP address
 * and service name, checks the version and cancels the form if the check fails. _scanner_Done
 * disables the scanner, calls BHT_Vyskl_EAN when nTyp is 20 and BHT_Kont_Vyd_EANSpz otherwise, and
 * on return code 0 hands the scanner and both clients to a child dialog. While the child runs,
 * this form's Done handler is detached. When the child ends with OK or Cancel, this form sets its
 * own DialogResult to OK.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using NERO.WindowsCE.Interop;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;

namespace ObdeDor
{
    public class FrmVysklEANKontSpz : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the last scanned code; it is stored before the service call and shown in
        /// txtVydejka once the call accepts it.
        /// </summary>
        private string m_szCarKod;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        /// <summary>
        /// Set to 0 by the constructor and never changed by members here, so both service calls
        /// send task 0; the returned task is passed only to the child dialog.
        /// </summary>
        private int m_nIDTask;
        /// <summary>
        /// 20 selects stock-out (BHT_Vyskl_EAN, then FrmVyskladEANKus); any other value selects
        /// issue control (BHT_Kont_Vyd_EANSpz, then FrmVydejEANKusSpz). Load also uses it for the
        /// title suffix.
        /// </summary>
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private DevTerminal.Library.CisChyba m_cisChyba;
        private Label label1;
        private Button butStorno;
        private Label lblInfoKos;
        private TextBox txtVydejka;
        private ValidVersion m_ValidVersion;
        private EANKusWebService eanKusWS;
        private TerminalWebService terminalWS;
        /// <summary>
        /// Created once in the constructor and shared with every child dialog this form opens.
        /// </summary>
        private IScanner _scanner;
        /// <summary>
        /// The scanner is created and the Done handler attached here, before Load; the bar is
        /// enabled only after Load accepts the version.
        /// </summary>
        public FrmVysklEANKontSpz()
        {
            m_nIDTask = 0;
            m_szCarKod = "";
            m_cisChyba = new DevTerminal.Library.CisChyba();
            InitializeComponent();
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();
        }

        /// <summary>
        /// txtVydejka is read-only and filled only by code. With ControlBox false, Storno or the
        /// '0' key is the way to close the form.
        /// </summary>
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
            this.butStorno.Location = new System.Drawing.Point(148, 230);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(83, 30);
            this.butStorno.TabIndex = 3;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(4, 104);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 16);
            this.label1.Text = "Vyskladnění";
            // 
            // txtVydejka
            // 
            this.txtVydejka.AcceptsTab = true;
            this.txtVydejka.Location = new System.Drawing.Point(4, 123);
            this.txtVydejka.Name = "txtVydejka";
            this.txtVydejka.ReadOnly = true;
            this.txtVydejka.Size = new System.Drawing.Size(227, 23);
            this.txtVydejka.TabIndex = 2;
            this.txtVydejka.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(4, 8);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(228, 60);
            // 
            // FrmVysklEANKontSpz
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfoKos);
            this.Controls.Add(this.txtVydejka);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVysklEANKontSpz";
            this.Text = "Vyskladnění EAN";
            this.Load += new System.EventHandler(this.FrmVysklEANKontSpz_Load);
            this.Closed += new System.EventHandler(this.FrmVysklEANKontSpz_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Key filter for the button and the text box. Backspace returns at once. Enter on
        /// butStorno is turned into '0', so SetKey closes the form. Every key from a TextBox
        /// returns without calling SetKey, so '0' typed into txtVydejka does not close the form;
        /// Enter there is marked handled and keeps focus. Other keys from the button go to SetKey
        /// as they are.
        /// </summary>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            if (ch == '\x8')
            {
                return;
            }
            if (ch == '\r' && sender.GetType() == typeof(Button))
            {
                Button cmd = (Button)sender;
                if (cmd == butStorno) ch = '0';
            }
            else if (sender.GetType() == typeof(TextBox))
            {
                if (ch == '\r')
                {
                    TextBox text = (TextBox)sender;
                    if (text == txtVydejka)
                    {
                        e.Handled = true;
                        txtVydejka.Focus();
                    }
                }
                return;
            }
            SetKey(ch, e);
        }
        /// <summary>
        /// Only '0' does anything: it focuses Storno, runs its click handler and marks the key
        /// handled.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butStorno.Focus();
                    butStorno_Click(butStorno, e);
                    e.Handled = true;
                    break;
            }
        }
        /// <summary>
        /// Passes form-level keys to SetKey with no filtering.
        /// </summary>
        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {
            char ch = e.KeyChar;
            SetKey(ch, e);
        }
        #region Metody a property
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
        private System.Globalization.CultureInfo m_cultureInfo;
        public System.Globalization.CultureInfo CultureInfo { get => m_cultureInfo; set => m_cultureInfo = value; }

        #endregion
        /// <summary>
        /// Any exception during setup shows the error and a no-signal message, then closes the
        /// form. The title suffix and scanner enable run only once both clients are initialised and
        /// the version is accepted.
        /// </summary>
        private void FrmVysklEANKontSpz_Load(object sender, EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();

                // The clients are built from properties set by the caller, so szIPAdresa and
                // szSluzba must be set before the form is shown.
                terminalWS = new TerminalWebService();
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();

                eanKusWS = new EANKusWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();

                m_ValidVersion = new ValidVersion(terminalWS);
                int nValidVer = m_ValidVersion.CheckVersion(Assembly.GetExecutingAssembly());
                // Only CheckVersion results EQUAL and GREAT let the screen open; every other value cancels
                // the dialog before the scanner is enabled.
                if (!(nValidVer == (int)ValidVersion.CHECK.EQUAL || nValidVer == (int)ValidVersion.CHECK.GREAT))
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }

                //Typ 20 vyskladnění ní zakazek
                //Jinak vydejka
                if (m_nTyp == 20) { this.Text += " vyskladnění"; }
                else this.Text += " výdejka";
                txtVydejka.Focus();
                _scanner.EnableBar();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                this.Close();
            }
        }
        /// <summary>
        /// The 20-pixel height cut starts from the size set by the full-screen call, so the cut
        /// must come second.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Nastavení celé obrazovky
            FullScreen.StartFullScreen(this);
            // Zmenší se velikost o výšku systrey !!!
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
        }
        /// <summary>
        /// Handles one scan per call. The bar is disabled at the start, and the finally re-enables
        /// it on every exit: after an error code, after an exception, and after the child dialog
        /// returns. Nonzero codes show their cisChyba text and clear the form. An exception shows a
        /// no-signal message and keeps the current text.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                int nRet = 999;
                string szInfo = ""; string szJednotka = ""; string szZbozi = "";
                string szText = ""; string szNazev = ""; string szPozice = ""; string szPaleta = "";
                // Of these output values, only nIDTaskOut is used, as the task for the child
                // dialog.
                int nPocet = 0; int nIDRadek = 0; int nIDTaskOut = 0;
                try
                {
                    _scanner.DisableBar();
                    m_szCarKod = e.ScannerCode;

                    // For example, with nTyp 20 and return code 0, the code is shown and
                    // FrmVyskladEANKus opens with the returned task.
                    if (m_nTyp == 20)
                    {
                        nRet = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht,
                                                             m_nIDTask, 0, m_szCarKod, 0, 5, 1,
                                                             ref szInfo, ref nIDRadek, ref szPaleta,
                                                             ref szPozice, ref szZbozi, ref szNazev, ref szText,
                                                             ref szJednotka, ref nPocet, ref nIDTaskOut);
                        // 0 means success; any other code is looked up in cisChyba for its
                        // message.
                        if (nRet != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nRet));
                            ClearForm();
                            return;
                        }
                        txtVydejka.Text = m_szCarKod;
                        txtVydejka.Focus();
                        CallVyskladneni(nIDTaskOut);
                    }
                    else
                    {
                        // Unlike the stock-out call, this one passes an extra empty string before
                        // the code and returns no pallet, position or count.
                        nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EANSpz(nIDUser, nIDBht,
                                                                     m_nIDTask, "", m_szCarKod, 0, 4, 1,
                                                                     ref szInfo, ref szZbozi, ref szNazev,
                                                                     ref szText, ref szJednotka,
                                                                     ref nIDTaskOut);
                        if (nRet != 0)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nRet));
                            ClearForm();
                            return;
                        }
                        txtVydejka.Text = m_szCarKod;
                        txtVydejka.Focus();
                        CallVydejkaSpz(nIDTaskOut);
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                    MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
                }
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        /// <summary>
        /// Opens FrmVydejEANKusSpz like CallVydejkaSpz but discards the dialog result, so this form
        /// stays open afterwards.
        /// </summary>
        private void CallVydejka(int nIDTaskOut)
        {
            UnRegisterEventScanner();
            FrmVydejEANKusSpz f = new FrmVydejEANKusSpz(_scanner, eanKusWS, terminalWS);
            f.szUser = szUser;
            f.szSluzba = szSluzba;
            f.szHeslo = szHeslo;
            f.szIPAdresa = szIPAdresa;
            f.nIDUser = nIDUser;
            f.nTyp = nTyp;
            f.nIDBht = nIDBht;
            f.nIDTask = nIDTaskOut;
            f.szInfo = "";
            f.ShowDialog();
            f.Dispose();
            RegisterEventScanner();
        }

        /// <summary>
        /// Passes the shared scanner and both clients, copies the user, connection and type
        /// settings, and sets the task to the one the service returned. This form's Done handler is
        /// detached during ShowDialog, so scans reach only the child, and is reattached once the
        /// child returns.
        /// </summary>
        private void CallVydejkaSpz(int nIDTaskOut)
        {
            UnRegisterEventScanner();
            FrmVydejEANKusSpz f = new FrmVydejEANKusSpz(_scanner, eanKusWS, terminalWS);
            f.szUser = szUser;
            f.szSluzba = szSluzba;
            f.szHeslo = szHeslo;
            f.szIPAdresa = szIPAdresa;
            f.nIDUser = nIDUser;
            f.nTyp = nTyp;
            f.nIDBht = nIDBht;
            f.nIDTask = nIDTaskOut;
            f.szInfo = "";
            DialogResult nRes = f.ShowDialog();
            f.Dispose();
            RegisterEventScanner();
            // For example, if the child returns Cancel, this form's DialogResult becomes OK, which
            // closes this form when it was itself opened with ShowDialog. Any other child result
            // leaves the form open for another scan.
            if (nRes == DialogResult.OK || nRes == DialogResult.Cancel)
            {
                this.DialogResult = DialogResult.OK;
            }
        }
        /// <summary>
        /// Stock-out counterpart of CallVydejkaSpz, with the same detach and reattach around
        /// ShowDialog and the same rule for OK or Cancel.
        /// </summary>
        private void CallVyskladneni(int nIDTaskOut)
        {
            UnRegisterEventScanner();
            FrmVyskladEANKus f = new FrmVyskladEANKus(_scanner, eanKusWS, terminalWS);
            f.szUser = szUser;
            f.szSluzba = szSluzba;
            f.szHeslo = szHeslo;
            f.szIPAdresa = szIPAdresa;
            f.nIDUser = nIDUser;
            f.nTyp = nTyp;
            f.nIDBht = nIDBht;
            f.nIDTask = nIDTaskOut;
            f.szInfo = "";
            DialogResult nRes = f.ShowDialog();
            f.Dispose();
            RegisterEventScanner();
            if (nRes == DialogResult.OK || nRes == DialogResult.Cancel)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// After a rejected scan, this empties the info label and the code box and puts focus back
        /// in the code box.
        /// </summary>
        private void ClearForm()
        {
            lblInfoKos.Text = "";
            txtVydejka.Text = "";
            txtVydejka.Focus();
        }
        /// <summary>
        /// Closing raises the Closed event, where the scanner hooks are released.
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Disables the bar, unregisters the device events and removes this form's Done handler.
        /// </summary>
        private void FrmVysklEANKontSpz_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Must pair with UnRegisterEventScanner; two registrations would run _scanner_Done twice
        /// for each scan.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// A new delegate for the same method and object equals the one that was added, so this
        /// removes it.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
    }
}

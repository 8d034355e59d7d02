/*
 * Drives a scan screen that reads one barcode and opens the matching follow-up dialog. The caller
 * sets the user and connection properties before showing the form. Load uses the IP address and
 * service name to build the terminal and EAN web-service clients, then checks the program version
 * and closes the form if that check fails. Each scan reaches _scanner_Done, which disables the
 * scanner and sends the code to one of two EAN service calls, chosen by nTyp. On a zero result it
 * opens a child dialog that receives the same scanner and clients. The Done handler is detached
 * while the child runs and reattached afterwards, and keys pass through SetKey, where '0' closes
 * the form.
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
    public class FrmVydejKosKont_Big : System.Windows.Forms.Form
    {
        /// <summary>
        /// Holds the last scanned code; it is stored before the service call and shown in
        /// txtVydejka only when the call returns 0.
        /// </summary>
        private string m_szCarKod;
        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        /// <summary>
        /// Set to 0 by the constructor and changed by no member here, so both service calls send
        /// task 0; the task the service returns goes only to the child dialog.
        /// </summary>
        private int m_nIDTask;
        /// <summary>
        /// Chooses the workflow: 20 selects BHT_Vyskl_EAN and FrmVyskladEANKus_Big, and any other
        /// value selects BHT_Kont_Vyd_EAN and FrmVydejKos_Big; Load also uses it for the title
        /// suffix.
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
        /// Created once in the constructor and handed to each child dialog, so this form and its
        /// children share one scanner.
        /// </summary>
        private IScanner _scanner;
        /// <summary>
        /// The scanner is created and _scanner_Done is attached here, before Load; the bar is
        /// enabled only at the end of a successful Load.
        /// </summary>
        public FrmVydejKosKont_Big()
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
        /// txtVydejka is read-only, so its text comes only from code after an accepted scan. The
        /// button and text box share but_KeyPress, and the form has frm_KeyPress. With ControlBox
        /// false there is no title-bar close, which leaves Storno or key '0' to close the form.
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
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(465, 357);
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
            this.label1.Location = new System.Drawing.Point(23, 154);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(131, 31);
            this.label1.Text = "Vyskladnění";
            // 
            // txtVydejka
            // 
            this.txtVydejka.AcceptsTab = true;
            this.txtVydejka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtVydejka.Location = new System.Drawing.Point(23, 188);
            this.txtVydejka.Name = "txtVydejka";
            this.txtVydejka.ReadOnly = true;
            this.txtVydejka.Size = new System.Drawing.Size(591, 31);
            this.txtVydejka.TabIndex = 2;
            this.txtVydejka.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(4, 8);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(631, 134);
            // 
            // FrmVydejKosKont_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfoKos);
            this.Controls.Add(this.txtVydejka);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVydejKosKont_Big";
            this.Text = "Vyskladnění EAN";
            this.Load += new System.EventHandler(this.FrmVydejKosKont_Load);
            this.Closed += new System.EventHandler(this.FrmVydejKosKont_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Filters key presses from the button and text box before SetKey. Backspace is ignored.
        /// Enter on butStorno becomes '0', so pressing Enter on the focused Storno button closes
        /// the form. Every key from a TextBox returns here without reaching SetKey, so typing '0'
        /// in txtVydejka does not close the form; Enter there is marked handled and focus stays.
        /// Other keys from the button, such as '0', go to SetKey unchanged.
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
        /// Only '0' is acted on: it focuses Storno, runs its click handler to close the form and
        /// marks the key handled. Any other character falls through.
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
        /// Form-level presses reach SetKey with no filtering.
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
        /// <summary>
        /// Read-only; this instance turns nonzero service return codes into message text in
        /// _scanner_Done.
        /// </summary>
        public DevTerminal.Library.CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }
        private System.Globalization.CultureInfo m_cultureInfo;
        public System.Globalization.CultureInfo CultureInfo { get => m_cultureInfo; set => m_cultureInfo = value; }

        #endregion
        /// <summary>
        /// Any exception while building the clients or checking the version shows the error and a
        /// no-signal message, then closes the form. The title suffix and scanner enable run only
        /// after both clients are initialised and the version is accepted.
        /// </summary>
        private void FrmVydejKosKont_Load(object sender, EventArgs e)
        {
            try
            {
                NastavVelikostFormulare();

                // Both clients take the IP address and service name from the properties, so
                // szIPAdresa and szSluzba must be set before the form is shown.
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
                // Only version results EQUAL and GREAT allow the form to open; any other value cancels it.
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
        /// The height cut works on the size that the full-screen call sets, so it has to come
        /// second.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            // Nastavení celé obrazovky
            FullScreen.StartFullScreen(this);
            // Zmenší se velikost o výšku systrey !!!
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
        }
        /// <summary>
        /// Handles one scan. The bar is disabled first, and the outer finally re-enables it on
        /// every exit: after an error code, after an exception, and after the child dialog closes,
        /// because ShowDialog blocks until then. A nonzero code shows its cisChyba text and clears
        /// the form. An exception shows a no-signal message and leaves the current text.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                // The 999 start value is always replaced by the service result before it is
                // tested.
                int nRet = 999;
                string szInfo = ""; string szJednotka = ""; string szZbozi = "";
                string szText = ""; string szNazev = ""; string szPozice = ""; string szPaleta = "";
                // These are filled by the service calls. Only nIDTaskOut is used afterwards, as
                // the task passed to the child dialog.
                int nPocet = 0; int nIDRadek = 0; int nIDTaskOut = 0;
                try
                {
                    _scanner.DisableBar();
                    m_szCarKod = e.ScannerCode;

                    // For example, with nTyp 20 a scan calls BHT_Vyskl_EAN and, on return 0, opens
                    // FrmVyskladEANKus_Big with the returned task; with nTyp 4 it calls
                    // BHT_Kont_Vyd_EAN and opens FrmVydejKos_Big.
                    if (m_nTyp == 20)
                    {
                        nRet = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht,
                                                             m_nIDTask, 0, m_szCarKod, 0, 5, 1,
                                                             ref szInfo, ref nIDRadek, ref szPaleta,
                                                             ref szPozice, ref szZbozi, ref szNazev, ref szText,
                                                             ref szJednotka, ref nPocet, ref nIDTaskOut);
                        // 0 is the only success code; any other value is an error number looked up
                        // in cisChyba.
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
                        nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser, nIDBht,
                                                                     m_nIDTask, m_szCarKod, 0, 4, 1,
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
                        CallVydejka(nIDTaskOut);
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
        /// Copies the user, connection and type settings to the issue dialog, along with the task
        /// the service returned. This form's Done handler is removed while the dialog runs, so
        /// scans go only to the child, and is reattached after it closes. The child's result is
        /// ignored, so this form stays open for the next scan.
        /// </summary>
        private void CallVydejka(int nIDTaskOut)
        {
            UnRegisterEventScanner();
            FrmVydejKos_Big f = new FrmVydejKos_Big( _scanner, eanKusWS, terminalWS);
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
        /// Does the same for the stock-out dialog. The detach before ShowDialog and the reattach
        /// after it must stay paired, or this form would also handle scans made in the child.
        /// </summary>
        private void CallVyskladneni(int nIDTaskOut)
        {
            UnRegisterEventScanner();
            FrmVyskladEANKus_Big f = new FrmVyskladEANKus_Big(_scanner, eanKusWS, terminalWS);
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
        /// Resets after a rejected scan: it empties the info label and the code box and puts focus
        /// back in the code box.
        /// </summary>
        private void ClearForm()
        {
            lblInfoKos.Text = "";
            txtVydejka.Text = "";
            txtVydejka.Focus();
        }
        /// <summary>
        /// Closing raises the Closed event, whose handler releases the scanner hooks.
        /// </summary>
        private void butStorno_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Each call adds another subscription, so calls must pair with UnRegisterEventScanner, or
        /// one scan would run _scanner_Done twice.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removal works with a new delegate because delegates for the same method on the same
        /// object compare equal.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Turns the scanner bar off, unregisters the device events and removes this form's Done
        /// handler.
        /// </summary>
        private void FrmVydejKosKont_Big_Closed(object sender, EventArgs e)
        {
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }
    }








    /// <summary>
    /// Holds a numeric ID and a text as a value pair; the constructor sets both, and the properties
    /// read or replace them.
    /// </summary>
    public struct struCisSkoda
    {
        private int m_nIDSkoda;
        private string m_szText;

        public struCisSkoda(int nID, string szText)
        {
            m_nIDSkoda = nID;
            m_szText = szText;
        }
        public int nIDSkoda
        {
            get { return m_nIDSkoda; }
            set { m_nIDSkoda = value; }
        }
        public string szText
        {
            get { return m_szText; }
            set { m_szText = value; }
        }
    }
}

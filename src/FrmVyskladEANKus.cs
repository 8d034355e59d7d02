/*
 * Drives one terminal screen that steps through the items of a task. It asks the EANKus web
 * service for the current item and shows its position, pallet, goods code, name, quantity and
 * unit. It then reports each step back through the same BHT_Vyskl_EAN call, varying only the item
 * id, the code text, the count and the last two integer arguments. Data reaches the service when a
 * scanned code goes to SendKod or when a button handler runs, and key presses are mapped onto
 * those handlers. The shared state is m_nIDPolozVydej, the current item id, which each successful
 * read overwrites and each report sends back. The scanner subscription is added in the constructor
 * and removed when the form closes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;
using System.Data;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using CallWebServicesProject;

namespace ObdeDor
{
    public class FrmVyskladEANKus : Form
    {
        #region Private Methodes

        /// <summary>
        /// Empties every displayed field and the box-match flag, then runs the save handler
        /// directly. That handler sends its own service call and sets DialogResult to OK, which
        /// closes the form when it is shown as a dialog. The result is that reaching this method
        /// ends the screen, not just resets it.
        /// </summary>
        private void ClearForm()
        {
            lblInfoKos.Text = "";
            txtPozice.Text = "";
            txtBox.Text = "";
            txtZbozi.Text = "";
            txtNazev.Text = "";
            txtPocet.Text = "";
            txtJednotka.Text = "";
            m_bTestBoxu = false;
            // The focus change mirrors what a user pressing the save button would see. The null
            // EventArgs is harmless because butUlozit_Click never reads its arguments.
            butUlozit.Focus();
            this.butUlozit_Click(this, null);
        }

        #endregion

        #region Event Methodes

        /// <summary>
        /// Order matters here. The size is fixed first, then the scan bar is enabled only if it is
        /// not already open, the item id and the EAN are reset, and only then is the first item
        /// fetched.
        /// </summary>
        private void FrmVyskladEANKus_Load(object sender, EventArgs e)
        {
            this.NastavVelikostFormulare();

            if (!_scanner.IsOpenBar())
                _scanner.EnableBar();

            // Zero makes CtiZbozi start from no current item, and the service fills in the real id
            // through the ref argument.
            m_nIDPolozVydej = 0;
            m_szEANZbozi = "";

            m_dsCisSkoda = new DataSet();
            CtiZbozi();
        }

        private void FrmVyskladEANKus_Closed(object sender, EventArgs e)
        {
            this.UnRegisterEventScanner();
        }

        /// <summary>
        /// Switches to full screen and then takes 20 pixels off the height that full screen
        /// produced.
        /// </summary>
        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            this.Size = new Size(this.Size.Width, this.Size.Height - 20);
        }

        /// <summary>
        /// Fetches the current item. It passes item id 0, an empty code and zero count with the
        /// argument pair 3,1, and receives every display value through the ref parameters. The call
        /// writes the new item id straight into m_nIDPolozVydej, so later reports refer to this
        /// item. A non-zero return shows the service's error text, and code 8 additionally ends the
        /// screen through ClearForm. On success the fields are filled and focus moves to the pallet
        /// box, where SendKod expects it.
        /// </summary>
        private void CtiZbozi()
        {
            int nRetError = 999;
            string szInfoText;
            string szCisloPalety;
            string szPozice;
            string szZkratka;
            string szNazev;
            string szKod;
            string szJednotka;
            int nPocet;
            int nPocetCelkem;

            try
            {
                nRetError = 999;
                szInfoText = "";
                szCisloPalety = "";
                szPozice = "";
                szZkratka = "";
                szNazev = "";
                szKod = "";
                szJednotka = "";
                nPocet = 0;
                nPocetCelkem = 0;

                m_bTestBoxu = false;
                m_szEANZbozi = "";

                nRetError = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                   this.nIDUser, this.nIDBht, this.nIDTask,
                   0, "", 0, 3, 1,
                   ref szInfoText, ref m_nIDPolozVydej, ref szCisloPalety, ref szPozice, ref szZkratka,
                   ref szNazev, ref szKod, ref szJednotka, ref nPocet, ref nPocetCelkem);

                if (nRetError != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nRetError));
                    // Only return code 8 closes the form, and any other error leaves the previous
                    // values on screen so the user can retry.
                    if (nRetError == 8)
                    {
                        ClearForm();
                    }
                }
                else
                {
                    lblInfoKos.Text = szInfoText;
                    txtPozice.Text = szPozice;
                    txtBox.Text = szCisloPalety;
                    txtZbozi.Text = szZkratka;
                    txtNazev.Text = szNazev;
                    txtPocet.Text = nPocet.ToString();
                    txtJednotka.Text = szJednotka;
                    // SendKod ignores codes unless txtBox has focus, so this is what arms the next
                    // scan.
                    txtBox.Focus();
                }

            }
            catch (Exception ex)
            {
                // Any exception, including a failed connection, is reported twice: first the raw
                // exception text, then a fixed no-signal message box.
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }

        }

        /// <summary>
        /// Odeslani na WS prvniho kodu = boxu
        /// </summary>
        private void SendKod(string kod)
        {
            string szInfoText;
            string szCisloPalety;
            string szPozice;
            string szZkratka;
            string szNazev;
            string szKod;
            string szJednotka;
            int nPocet;
            int nPocetCelkem;

            try
            {
                // Codes arriving while any other control has focus are dropped silently.
                if (txtBox.Focused)
                {
                    // The scanned code must equal the pallet number the service returned into
                    // txtBox. For example, if txtBox shows "P123" and "P124" is scanned, the else
                    // branch beeps and refocuses.
                    if (txtBox.Text == kod)
                    {
                        m_bTestBoxu = true;

                        szInfoText = "";
                        szCisloPalety = "";
                        szPozice = "";
                        szZkratka = "";
                        szNazev = "";
                        szKod = "";
                        szJednotka = "";
                        nPocet = 0;
                        nPocetCelkem = 0;

                        // Reports the pallet with the count typed in txtPocet. An empty box is
                        // sent as 0. A value too large for Int32 makes Convert.ToInt32 throw, and
                        // the outer catch handles it. C# evaluates the by-value item id before the
                        // call, so the old id is sent, and the ref parameter then receives the id
                        // the service returns.
                        int ret = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                             this.nIDUser, this.nIDBht, this.nIDTask, m_nIDPolozVydej,
                            txtBox.Text, System.Convert.ToInt32(txtPocet.Text.Length > 0 ? txtPocet.Text : "0"), 2, 1,
                             ref szInfoText, ref m_nIDPolozVydej, ref szCisloPalety, ref szPozice, ref szZkratka,
                             ref szNazev, ref szKod, ref szJednotka, ref nPocet, ref nPocetCelkem);

                        if (ret == 0)
                        {
                            // Runs only if the pallet report succeeded. It sends the goods code
                            // with argument pair 3,1 and uses the item id just returned by the
                            // first call. Success reloads the next item through CtiZbozi.
                            ret = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                                this.nIDUser, this.nIDBht, this.nIDTask, m_nIDPolozVydej,
                                txtZbozi.Text, 0, 3, 1,
                                 ref szInfoText, ref m_nIDPolozVydej, ref szCisloPalety, ref szPozice, ref szZkratka,
                                 ref szNazev, ref szKod, ref szJednotka, ref nPocet, ref nPocetCelkem);

                            if (ret == 0)
                                CtiZbozi();
                            else
                            {
                                _scanner.ErrorBeep();
                                MessageBox.Show(cisChyba.GetErrText(ret));
                                // Any service error in this sequence closes the screen through
                                // ClearForm rather than letting the user retry.
                                ClearForm();
                            }
                        }
                        else
                        {
                            _scanner.ErrorBeep();
                            MessageBox.Show(cisChyba.GetErrText(ret));
                            ClearForm();
                        }
                    }
                    else
                    {
                        _scanner.ErrorBeep();
                        // Repaints before the modal message box so the beep and the screen state
                        // appear together.
                        this.Refresh();
                        MessageBox.Show("Špatné číslo palety!");
                        txtBox.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends the closing call, which uses id 0, an empty code and argument pair 0,3. It uses a
        /// throwaway id variable so m_nIDPolozVydej is left unchanged. A service error is shown but
        /// still ends with DialogResult OK. An exception skips that assignment, so the form stays
        /// open.
        /// </summary>
        private void butUlozit_Click(object sender, EventArgs e)
        {
            try
            {

                string szInfoText = "", szCisloPalety = "", szPozice = "", szZkratka = "", szNazev = "";
                string szKod = "";
                string szJednotka = "";
                int nPocet = 0;
                int nIDPolozVydejVirtual = 0, nPocetCelkem = 0;
                int nretcode;

                nretcode = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                      this.nIDUser, this.nIDBht, this.nIDTask,
                      0, "", 0, 0, 3,
                      ref szInfoText, ref nIDPolozVydejVirtual, ref szCisloPalety, ref szPozice, ref szZkratka,
                      ref szNazev, ref szKod, ref szJednotka, ref nPocet,
                      ref nPocetCelkem);

                if (nretcode != 0)
                    MessageBox.Show(cisChyba.GetErrText(nretcode));

                this.DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends the same kind of call as the save handler but with argument pair 0,2. DialogResult
        /// Cancel is set after the try/catch, so the form is cancelled even when the call throws.
        /// </summary>
        private void butPrerusit_Click(object sender, EventArgs e)
        {
            try
            {
                string szInfoText = "", szCisloPalety = "", szPozice = "", szZkratka = "", szNazev = "";
                string szKod = "";
                string szJednotka = "";
                int nPocet = 0;
                int nIDPolozVydejVirtual = 0, nPocetCelkem = 0;
                int nretcode;

                nretcode = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                    this.nIDUser, this.nIDBht, this.nIDTask,
                    0, "", 0, 0, 2,
                    ref szInfoText, ref nIDPolozVydejVirtual, ref szCisloPalety, ref szPozice, ref szZkratka,
                    ref szNazev, ref szKod, ref szJednotka, ref nPocet,
                    ref nPocetCelkem);

                if (nretcode != 0)
                    MessageBox.Show(cisChyba.GetErrText(nretcode));
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Reports the current item with argument pair 2,1 and then immediately loads the next one.
        /// The first call writes into a throwaway id so the current id survives until the reload
        /// overwrites it. The button is hidden and disabled in the designer, but the '1' key still
        /// reaches this handler through SetKey.
        /// </summary>
        private void butNeni_Click(object sender, EventArgs e)
        {
            int nretcode;
            int nIDPolozVydejVirtual;
            string szInfoText, szCisloPalety, szPozice, szZkratka, szNazev;
            string szJednotka;
            string szKod;
            int nPocet, nPocetCelkem;

            try
            {
                nIDPolozVydejVirtual = 0;
                szInfoText = "";
                szZkratka = ""; szPozice = ""; szCisloPalety = "";
                szNazev = "";
                szKod = "";
                szJednotka = "";
                nPocet = 0;
                nPocetCelkem = 0;
                m_szEANZbozi = "";
                m_bTestBoxu = false;

                // Nastaveni na chybu
                nretcode = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                    this.nIDUser, this.nIDBht, this.nIDTask, m_nIDPolozVydej,
                    "", 0, 2, 1,
                    ref szInfoText, ref nIDPolozVydejVirtual, ref szCisloPalety, ref szPozice, ref szZkratka,
                    ref szNazev, ref szKod, ref szJednotka, ref nPocet,
                    ref nPocetCelkem);

                if (nretcode != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nretcode));
                    // After a failed report the current item stays on screen and focus goes to the
                    // count box.
                    txtPocet.Focus();
                }
                else
                {
                    // Nacteni dalsiho zbozi
                    nretcode = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                        this.nIDUser, this.nIDBht, this.nIDTask, 0,
                        "", 0, 3, 1, ref szInfoText, ref m_nIDPolozVydej, ref szCisloPalety, ref szPozice, ref szZkratka,
                         ref szNazev, ref szKod, ref szJednotka, ref nPocet,
                        ref nPocetCelkem);

                    // Jestlize nelze nacist dalsi zbozi
                    if (nretcode != 0)
                    {
                        // As in CtiZbozi, code 8 ends the screen, while other errors keep it open
                        // with focus on the position box.
                        if (nretcode == 8)
                        {
                            MessageBox.Show(cisChyba.GetErrText(nretcode));
                            ClearForm();
                        }
                        else
                        {
                            MessageBox.Show(cisChyba.GetErrText(nretcode));
                            txtPozice.Focus();
                        }
                    }
                    else
                    {
                        lblInfoKos.Text = szInfoText;
                        txtPozice.Text = szPozice;
                        txtBox.Text = szCisloPalety;
                        txtZbozi.Text = szZkratka;
                        txtNazev.Text = szNazev;
                        txtPocet.Text = nPocet.ToString();
                        txtJednotka.Text = szJednotka;

                        txtBox.Focus();
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// Sends argument pair 4,1 for the current item, using a throwaway id. Only on success does
        /// it reload through CtiZbozi, which replaces m_nIDPolozVydej. It is hidden and disabled in
        /// the designer and reachable through the '2' key.
        /// </summary>
        private void butDalsi_Click(object sender, EventArgs e)
        {
            try
            {

                string szInfoText = "", szCisloPalety = "", szPozice = "", szZkratka = "", szNazev = "";
                string szKod = "";
                string szJednotka = "";
                int nPocet = 0;
                int nIDPolozVydejVirtual = 0, nPocetCelkem = 0;

                int nretcode = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(
                       this.nIDUser, this.nIDBht, this.nIDTask, m_nIDPolozVydej,
                        "", 0, 4, 1,
                        ref szInfoText, ref nIDPolozVydejVirtual, ref szCisloPalety, ref szPozice, ref szZkratka,
                        ref szNazev, ref szKod, ref szJednotka, ref nPocet,
                        ref nPocetCelkem);

                if (nretcode != 0)
                {
                    MessageBox.Show(cisChyba.GetErrText(nretcode));
                }
                else
                    CtiZbozi();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// The bar is disabled while the code is processed, so a second scan cannot start a
        /// parallel service sequence. The finally block re-enables it even when SendKod throws.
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
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        #endregion

        #region Event handdling

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Removing a freshly created delegate works because delegate equality compares the target
        /// and the method, so this detaches the instance added in RegisterEventScanner.
        /// </summary>
        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        #endregion

        #region Contructor

        /// <summary>
        /// _scanner must be assigned before RegisterEventScanner, which dereferences it. The
        /// error-text lookup is created before any handler can call cisChyba.
        /// </summary>
        public FrmVyskladEANKus(IScanner scanner, CallWebServicesProject.EANKusWebService eanKusWebService, CallWebServicesProject.TerminalWebService terminalWebService)
        {
            m_nIDTask = 0;
            m_cisChyba = new DevTerminal.Library.CisChyba();

            m_szEANZbozi = "";
            m_bTestBoxu = false;

            // The controls must exist before any scan can arrive and touch them, which is why
            // InitializeComponent runs before the scanner event is registered.
            this.InitializeComponent();
            _scanner = scanner;
            this.RegisterEventScanner();

            eanKusWS = eanKusWebService;
            terminalWS = terminalWebService;
        }

        #endregion

        #region Designer

        /// <summary>
        /// Builds the layout for a 234 by 263 client area. The pallet and position boxes are
        /// read-only, so their text only comes from the service. The "Není" and "Další" buttons are
        /// invisible and disabled, and the keypad shortcuts are the only way to run their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.butUlozit = new System.Windows.Forms.Button();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.txtBox = new System.Windows.Forms.TextBox();
            this.lblInfoKos = new System.Windows.Forms.Label();
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtNazev = new System.Windows.Forms.TextBox();
            this.txtJednotka = new System.Windows.Forms.TextBox();
            this.butNeni = new System.Windows.Forms.Button();
            this.butDalsi = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // butUlozit
            // 
            this.butUlozit.Location = new System.Drawing.Point(108, 230);
            this.butUlozit.Name = "butUlozit";
            this.butUlozit.Size = new System.Drawing.Size(52, 30);
            this.butUlozit.TabIndex = 10;
            this.butUlozit.Text = "Uložit";
            this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
            this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Location = new System.Drawing.Point(60, 140);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.Size = new System.Drawing.Size(160, 23);
            this.txtZbozi.TabIndex = 8;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(8, 144);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(41, 16);
            this.label6.Text = "Zboží";
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(8, 192);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(38, 16);
            this.label4.Text = "Počet";
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(166, 230);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(64, 30);
            this.butPrerusit.TabIndex = 13;
            this.butPrerusit.Text = "Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(8, 96);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 15);
            this.label1.Text = "Paleta";
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Location = new System.Drawing.Point(60, 192);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(120, 23);
            this.txtPocet.TabIndex = 9;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // txtBox
            // 
            this.txtBox.AcceptsTab = true;
            this.txtBox.Location = new System.Drawing.Point(60, 88);
            this.txtBox.Name = "txtBox";
            this.txtBox.ReadOnly = true;
            this.txtBox.Size = new System.Drawing.Size(160, 23);
            this.txtBox.TabIndex = 6;
            this.txtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(4, 8);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(228, 80);
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Location = new System.Drawing.Point(60, 112);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(160, 23);
            this.txtPozice.TabIndex = 5;
            // 
            // label8
            // 
            this.label8.Location = new System.Drawing.Point(8, 120);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(46, 24);
            this.label8.Text = "Pozice";
            // 
            // txtNazev
            // 
            this.txtNazev.AcceptsTab = true;
            this.txtNazev.Enabled = false;
            this.txtNazev.Location = new System.Drawing.Point(60, 164);
            this.txtNazev.Name = "txtNazev";
            this.txtNazev.ReadOnly = true;
            this.txtNazev.Size = new System.Drawing.Size(160, 23);
            this.txtNazev.TabIndex = 7;
            // 
            // txtJednotka
            // 
            this.txtJednotka.Enabled = false;
            this.txtJednotka.Location = new System.Drawing.Point(188, 192);
            this.txtJednotka.Name = "txtJednotka";
            this.txtJednotka.ReadOnly = true;
            this.txtJednotka.Size = new System.Drawing.Size(28, 23);
            this.txtJednotka.TabIndex = 14;
            // 
            // butNeni
            // 
            this.butNeni.Enabled = false;
            this.butNeni.Location = new System.Drawing.Point(4, 230);
            this.butNeni.Name = "butNeni";
            this.butNeni.Size = new System.Drawing.Size(48, 30);
            this.butNeni.TabIndex = 12;
            this.butNeni.Text = "Není";
            this.butNeni.Visible = false;
            this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
            this.butNeni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // butDalsi
            // 
            this.butDalsi.Enabled = false;
            this.butDalsi.Location = new System.Drawing.Point(58, 230);
            this.butDalsi.Name = "butDalsi";
            this.butDalsi.Size = new System.Drawing.Size(49, 30);
            this.butDalsi.TabIndex = 11;
            this.butDalsi.Text = "Další";
            this.butDalsi.Visible = false;
            this.butDalsi.Click += new System.EventHandler(this.butDalsi_Click);
            this.butDalsi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // FrmVyskladEANKus
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(234, 263);
            this.ControlBox = false;
            this.Controls.Add(this.label8);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfoKos);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.txtPozice);
            this.Controls.Add(this.txtBox);
            this.Controls.Add(this.txtNazev);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butUlozit);
            this.Controls.Add(this.butDalsi);
            this.Controls.Add(this.butNeni);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.txtJednotka);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmVyskladEANKus";
            this.Text = "Vyskladnění";
            this.Load += new System.EventHandler(this.FrmVyskladEANKus_Load);
            this.Closed += new System.EventHandler(this.FrmVyskladEANKus_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);
        }

        #endregion

        #region Enum KeyPress

        /// <summary>
        /// Shared key handler for the buttons and for three text boxes. Backspace (8) passes
        /// through untouched. Enter on a button is turned into that button's digit shortcut, for
        /// example Enter on butUlozit becomes '3'. Keys typed into a text box never reach SetKey,
        /// so digits typed into txtPocet stay input. Any other key on a button falls through to
        /// SetKey unchanged.
        /// </summary>
        private void but_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            Button oButton;
            TextBox oTextBox;

            if (cText == 8)
                return;

            // Jestlize je stisknut Enter na tlacitku
            if (cText == 13 && sender.GetType() == typeof(Button))
            {
                oButton = (Button)sender;

                if (oButton == butDalsi)
                    cText = '2';
                else if (oButton == butUlozit)
                    cText = '3';
                else if (oButton == butNeni)
                    cText = '1';
                else if (oButton == butPrerusit)
                    cText = '0';
            }
            // jestli je stisknuto tlacitko enter na textboxu
            else if (sender.GetType() == typeof(TextBox))
            {
                if (cText == 13)
                {
                    oTextBox = (TextBox)sender;

                    if (oTextBox == txtBox)
                    {
                        e.Handled = true;

                        txtPozice.Focus();
                    }
                    else if (oTextBox == txtPozice)
                    {
                        e.Handled = true;

                        txtZbozi.Focus();
                    }
                    else if (oTextBox == txtPocet)
                    {
                        // Enter (13) is never a digit, so Enter in the count box always moves
                        // focus to the save button.
                        if (!(char.IsDigit(e.KeyChar)))
                        {
                            e.Handled = true;

                            butUlozit.Focus();
                        }
                    }
                }
                else
                {
                    oTextBox = (TextBox)sender;

                    // Only digits are accepted in the count box, which keeps its text parseable by
                    // Convert.ToInt32 in SendKod apart from overflow. Backspace has already
                    // returned above.
                    if (oTextBox == txtPocet)
                    {
                        if (!(char.IsDigit(e.KeyChar)))
                        {
                            e.Handled = true;
                        }
                    }

                }
                return;
            }

            this.SetKey(cText, e);
        }

        /// <summary>
        /// Maps the characters '0' to '3' to cancel, "Není", save and "Další", in that order. Each
        /// case focuses the button, calls its click handler directly and marks the key handled.
        /// Other characters are ignored. Calling the handler directly bypasses the button's Enabled
        /// and Visible state.
        /// </summary>
        public void SetKey(char cText, KeyPressEventArgs e)
        {
            switch (cText)
            {
                case '0':
                    butPrerusit.Focus();
                    butPrerusit_Click(butPrerusit, e);
                    e.Handled = true;
                    break;
                case '1':
                    butNeni.Focus();
                    butNeni_Click(butNeni, e);
                    e.Handled = true;
                    break;
                case '3':
                    butUlozit.Focus();
                    butUlozit_Click(butUlozit, e);
                    e.Handled = true;
                    break;
                case '2':
                    butDalsi.Focus();
                    butDalsi_Click(butUlozit, e);
                    e.Handled = true;
                    break;

            }
        }

        /// <summary>
        /// Form-level key handler. Enter with a TextBox sender equal to txtZbozi sends the goods
        /// text through SendKod, and any other sender goes to SetKey. SendKod still acts only while
        /// txtBox has focus.
        /// </summary>
        private void frm_KeyPress(object sender, KeyPressEventArgs e)
        {
            char cText = e.KeyChar;
            TextBox oTextBox;

            if (sender.GetType() == typeof(TextBox))
            {
                if (cText == 13)
                {
                    oTextBox = (TextBox)sender;

                    if (oTextBox == txtZbozi)
                    {
                        this.SendKod(txtZbozi.Text);
                    }
                }
            }
            else this.SetKey(cText, e);
        }

        #endregion

        #region Property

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

        /// <summary>
        /// Read-only view of the error-text lookup created in the constructor, used for every
        /// service return code.
        /// </summary>
        public CisChyba cisChyba
        {
            get { return m_cisChyba; }
        }

        public string szInfo
        {
            get { return m_szInfo; }
            set { m_szInfo = value; }
        }

        public System.Globalization.CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }

        #endregion

        #region Const - priposana promenna

        private string m_szHeslo;
        private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szIPAdresa;
        private string m_szInfo;
        /// <summary>
        /// Id of the current item as last returned by the service. It starts at 0 on load and is
        /// sent back with each report.
        /// </summary>
        private int m_nIDPolozVydej;
        /// <summary>
        /// Set when a scanned code matches the pallet number, and cleared on each fetch, on "Není"
        /// and by ClearForm.
        /// </summary>
        private bool m_bTestBoxu;
        private CisChyba m_cisChyba;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Button butUlozit;
        private System.Windows.Forms.Button butPrerusit;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.TextBox txtBox;
        private System.Windows.Forms.Label lblInfoKos;
        /// <summary>
        /// Created empty on each load.
        /// </summary>
        public DataSet m_dsCisSkoda;
        private System.Windows.Forms.TextBox txtPozice;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtZbozi;
        public struCisSkoda[] dataStoreCisSkoda;
        private System.Windows.Forms.TextBox txtNazev;
        private System.Windows.Forms.TextBox txtJednotka;
        private System.Windows.Forms.Button butNeni;
        private System.Windows.Forms.Button butDalsi;
        /// <summary>
        /// Cleared on construction, load, each fetch and "Není".
        /// </summary>
        private string m_szEANZbozi;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;
        /// <summary>
        /// Scanner supplied by the caller. This form enables and disables its bar and subscribes to
        /// its Done event for its own lifetime.
        /// </summary>
        private IScanner _scanner;
        private System.Globalization.CultureInfo m_cultureInfo;

        #endregion
    }
}

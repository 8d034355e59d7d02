/*
 * Reads a code from the barcode scanner into tbxPrijemka, checks it through the EAN web service
 * and, if the check succeeds, opens FrmPrijemEANKus_Big for the task ID that comes back. The
 * caller sets the public properties before showing the form. Load then builds both web service
 * clients from the address and service name, checks the assembly version and only then enables the
 * scanner bar. Each scan runs _scanner_Done. The Done handler is removed while the child form is
 * open and added back afterwards, so that form gets the shared scanner to itself. Closing the form
 * disables the bar and drops every scanner registration.
 */
using System;
using System.Windows.Forms;

using NERO.WindowsCE.Interop;
using DevTerminal.Library;
using Scanner.InterfaceDevice;
using CallWebServicesProject;

namespace ObdeDor
{
    public class FrmReadPrijemka_Big : System.Windows.Forms.Form
    {
        /// <summary>
        /// Starts at 0 in the constructor and is replaced by the ID the service returns after each
        /// successful scan.
        /// </summary>
        private int m_nIDTask;
        private int m_nTyp;
        private string m_szSluzba;
        private string m_szUser;
        private string m_szHeslo;
        private int m_nIDUser;
        private int m_nIDBht;
        private string m_szIPAdresa;
        /// <summary>
        /// Turns a nonzero return code from the web service into message text through GetErrText.
        /// </summary>
        private CisChyba m_cisChyba;

        private System.Windows.Forms.Label lblPrijemka;
        private System.Windows.Forms.TextBox tbxPrijemka;
        public System.Data.DataSet m_dsCisSkoda;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Button button1;

        ValidVersion m_ValidVersion;
        EANKusWebService eanKusWS;
        TerminalWebService terminalWS;
        /// <summary>
        /// Created in the constructor and handed, together with both web service clients, to
        /// FrmPrijemEANKus_Big. Both forms therefore drive the same scanner.
        /// </summary>
        private IScanner _scanner;
        
        /// <summary>
        /// The Done handler is registered here, but the bar stays off until Load has passed the
        /// version check. A scan before then produces no event.
        /// </summary>
        public FrmReadPrijemka_Big()
        {
            m_nIDTask = 0;
            m_cisChyba = new CisChyba();

            InitializeComponent();
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            this.RegisterEventScanner();
        }

        private void InitializeComponent()
        {
            this.lblPrijemka = new System.Windows.Forms.Label();
            this.tbxPrijemka = new System.Windows.Forms.TextBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblPrijemka
            // 
            this.lblPrijemka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblPrijemka.Location = new System.Drawing.Point(18, 151);
            this.lblPrijemka.Name = "lblPrijemka";
            this.lblPrijemka.Size = new System.Drawing.Size(100, 31);
            this.lblPrijemka.Text = "Příjemka";
            // 
            // tbxPrijemka
            // 
            this.tbxPrijemka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.tbxPrijemka.Location = new System.Drawing.Point(18, 185);
            this.tbxPrijemka.Name = "tbxPrijemka";
            this.tbxPrijemka.ReadOnly = true;
            this.tbxPrijemka.Size = new System.Drawing.Size(600, 31);
            this.tbxPrijemka.TabIndex = 2;
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfo.Location = new System.Drawing.Point(8, 8);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(627, 122);
            // 
            // button1
            // 
            this.button1.Enabled = false;
            this.button1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.button1.Location = new System.Drawing.Point(238, 277);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(149, 55);
            this.button1.TabIndex = 0;
            this.button1.Text = "button1";
            this.button1.Visible = false;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // FrmReadPrijemka_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.lblInfo);
            this.Controls.Add(this.tbxPrijemka);
            this.Controls.Add(this.lblPrijemka);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmReadPrijemka_Big";
            this.Text = "Načti příjemku";
            this.Load += new System.EventHandler(this.FrmReadPrijemka_Load);
            this.Closed += new System.EventHandler(this.FrmReadPrijemka_Big_Closed);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These properties are plain pass-throughs. Load reads only szIPAdresa and szSluzba. The
        /// rest are sent to the web service call or copied onto the child form.
        /// </summary>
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
            get { return m_cisChyba; }
        }

        private void FrmReadPrijemka_Load(object sender, System.EventArgs e)
        {
            try
            {
                this.NastavVelikostFormulare();

                // Both clients are built from the same address and service name. If either
                // assignment is missing when Load runs, initialization can throw and the catch
                // below closes the form.
                terminalWS = new TerminalWebService();
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();

                eanKusWS = new EANKusWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();

                m_ValidVersion = new ValidVersion(terminalWS);
                int nCheckVersionResult = m_ValidVersion.CheckVersion(System.Reflection.Assembly.GetExecutingAssembly());
                // CheckVersion results EQUAL and GREAT both let the form continue; any other result
                // cancels and closes it before the scanner is enabled, so no scan is ever handled.
                if (!(nCheckVersionResult == (int)ValidVersion.CHECK.EQUAL || nCheckVersionResult == (int)ValidVersion.CHECK.GREAT))
                {
                    this.DialogResult = DialogResult.Cancel;
                    this.Close();
                    return;
                }

                tbxPrijemka.Focus();
                _scanner.EnableBar();

            }
            catch (Exception ex)
            {
                // Any failure during Load is reported twice, first with the raw exception text and
                // then with a fixed connection warning. After that the form closes without
                // enabling the scanner.
                MessageBox.Show(ex.Message);

                System.Windows.Forms.MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
                                                                 "CHYBA SPOJENÍ",
                                                                 MessageBoxButtons.OK,
                                                                 System.Windows.Forms.MessageBoxIcon.Warning,
                                                                 MessageBoxDefaultButton.Button2);

                Close();
            }
        }

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);

            // After switching to full screen, the height is cut by 20 pixels and the width is
            // kept. A form of 638×425 would become 638×405.
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
        }

        /// <summary>
        /// Handles one scanned code. It sends the code to BHT_Kont_Prij_EAN, shows the returned
        /// info text and either reports the error or opens the counting form.
        /// </summary>
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            int nRetFunction;
            string szInfo;
            string szJednotka;
            string szCisloZbozi;
            string szText;
            string szNazev;
            double dCena = 0;
            string szPoznamka;
            int nCislo = 0;
            int nIDTaskOut = 0;
            try
            {
                // Turning the bar off stops further scans while the service call and any child
                // dialog are running. The finally block turns it back on in every case, including
                // the early return.
                _scanner.DisableBar();

                nRetFunction = 0;
                szInfo = "";
                szCisloZbozi = "";
                szText = "";
                szNazev = "";
                szPoznamka = "";
                szJednotka = "";

                tbxPrijemka.Text = e.ScannerCode;

                // The scanned code goes in with fixed zeros and empty strings for the other
                // inputs. Of the ref outputs, only szInfo and nIDTaskOut are used afterwards.
                nRetFunction = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(nIDUser,
                                                            nIDBht,
                                                            nIDTask,
                                                            e.ScannerCode, 0, 0,
                                                            "", "", "", "",
                                                            0, 10, 1,
                                                            ref szInfo,
                                                            ref szCisloZbozi,
                                                            ref szText,
                                                            ref szNazev,
                                                            ref nCislo,
                                                            ref szPoznamka,
                                                            ref dCena,
                                                            ref szJednotka,
                                                            ref nIDTaskOut
                                                            );
                lblInfo.Text = szInfo;
                // A return value of 0 means success. Any other value is treated as an error code
                // for cisChyba.
                if (nRetFunction != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(nRetFunction));
                    this.ClearForm();
                    // The info label is set again after the message box and the clearing. The user
                    // still sees the service text next to an empty code box.
                    lblInfo.Text = szInfo;
                    return;
                }
                else
                {
                    // On success the ID returned in nIDTaskOut replaces nIDTask, so the counting screen
                    // and any later scan on this form use that ID rather than the one set by the
                    // caller.
                    nIDTask = nIDTaskOut;
                    CallFrmPrijemEANKus(nIDTask);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);

                System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                                                 "CHYBA SPOJENÍ",
                                                                 MessageBoxButtons.OK,
                                                                 System.Windows.Forms.MessageBoxIcon.Warning,
                                                                 MessageBoxDefaultButton.Button2);
            }
            finally
            {
                // This runs after the child dialog has closed, too, so scanning resumes on this
                // form when control comes back.
                _scanner.EnableBar();
            }
        }
        public System.Globalization.CultureInfo CultureInfo { get; set; }
        private void ClearForm()
        {
            tbxPrijemka.Text = "";
        }

        /// <summary>
        /// The parameter hides the nIDTask property. The value passed in is the one just taken from
        /// nIDTaskOut.
        /// </summary>
        private void CallFrmPrijemEANKus(int nIDTask)
        {
            // The handler must be removed before the child opens. Otherwise a scan during the
            // child dialog would also reach this form and fire a second service call.
            UnRegisterEventScanner();

            FrmPrijemEANKus_Big frmPrijemEANKus = new FrmPrijemEANKus_Big(_scanner, eanKusWS, terminalWS);

            frmPrijemEANKus.szUser = szUser;
            frmPrijemEANKus.szSluzba = szSluzba;
            frmPrijemEANKus.szHeslo = szHeslo;
            frmPrijemEANKus.szIPAdresa = szIPAdresa;
            frmPrijemEANKus.nIDUser = nIDUser;
            frmPrijemEANKus.nTyp = nTyp;
            frmPrijemEANKus.nIDBht = nIDBht;
            frmPrijemEANKus.nIDTask = nIDTask;
            frmPrijemEANKus.szInfo = "";

            DialogResult result1 = frmPrijemEANKus.ShowDialog();
            // ShowDialog does not dispose the form on return, so it is disposed here. The shared
            // scanner is then handed back by adding the handler again.
            frmPrijemEANKus.Dispose();
            RegisterEventScanner();

            // OK and Cancel from the child both give this form OK. If this form was shown with
            // ShowDialog, that ends it. Any other result leaves it open for another scan.
            if (result1 == DialogResult.OK ||
                result1 == DialogResult.Cancel)
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void button1_Click(object sender, System.EventArgs e)
        {
        }

        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            // Removal works with a new delegate instance because delegates compare equal when both
            // target and method match.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Turns the bar off, releases the device registration made in the constructor and removes
        /// this form's Done handler.
        /// </summary>
        private void FrmReadPrijemka_Big_Closed(object sender, System.EventArgs e)
        {
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }
    }
}

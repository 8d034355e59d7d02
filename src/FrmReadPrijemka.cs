/*
 * Form that waits for a scanned receipt barcode, checks it through a web service and then opens
 * the goods-receipt form for the task the service returns. The caller sets the session properties
 * before showing it. Load builds two web service clients from the IP address and service name,
 * checks the assembly version and only then turns the scanner on. Each scan arrives through the
 * scanner's Done event; on success the same scanner and clients are handed to FrmPrijemEANKus, and
 * this form's handler is detached while that dialog is open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Globalization;
using System.Reflection;

using CallWebServicesProject;
using DevTerminal.Library;
using Scanner.InterfaceDevice;

namespace ObdeDor
{
	/// <summary>
	/// Summary description for FrmReadPrijemka.
	/// </summary>
	public class FrmReadPrijemka : System.Windows.Forms.Form
	{
		/// <summary>
		/// Not read here; only copied on to the next form.
		/// </summary>
		private string m_szHeslo;
		private string m_szUser;
        private int m_nIDUser;
        private int m_nIDBht;
		/// <summary>
		/// Starts at 0 and is sent that way in the receipt check; on success it is replaced by the
		/// task id the service returns.
		/// </summary>
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;
		/// <summary>
		/// Turns the numeric error code from the web service into the text shown to the user.
		/// </summary>
		private CisChyba m_cisChyba;

		private System.Windows.Forms.Label lblPrijemka;
		private System.Windows.Forms.TextBox tbxPrijemka;
        public System.Data.DataSet m_dsCisSkoda;

        
        private System.Windows.Forms.Label lblInfo;

        private System.Windows.Forms.Button button1;
		private DevTerminal.Library.ValidVersion m_ValidVersion;
        private CallWebServicesProject.EANKusWebService eanKusWS;
        private CallWebServicesProject.TerminalWebService terminalWS;

        /// <summary>
        /// Created in the constructor and later shared with FrmPrijemEANKus, so both forms drive
        /// the same device.
        /// </summary>
        IScanner _scanner;

		public FrmReadPrijemka()
		{
			m_nIDTask = 0;
			m_cisChyba = new CisChyba();
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Order matters: the device object must exist and have its own event hook before Done
            // can be subscribed below.
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();     //pres tuto tridu se vola konkretni trida podle zadaneho typu
            _scanner.RegisteredEventScanner();          //tady se registrujeme na vyvolani hummbird scanneru
            // Subscribed here, but no scan arrives until Load calls EnableBar.
            RegisterEventScanner();                 //a zde na vyvolani udalosti od toho konketniho tridy
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblPrijemka = new System.Windows.Forms.Label();
			this.tbxPrijemka = new System.Windows.Forms.TextBox();

			this.lblInfo = new System.Windows.Forms.Label();

			this.button1 = new System.Windows.Forms.Button();

			this.SuspendLayout();

			this.lblPrijemka.Location = new System.Drawing.Point(8, 80);
			this.lblPrijemka.Name = "lblPrijemka";
			this.lblPrijemka.Size = new System.Drawing.Size(100, 20);
			this.lblPrijemka.Text = "Příjemka";
			//
			// tbxPrijemka
			//
			this.tbxPrijemka.Location = new System.Drawing.Point(8, 104);
			this.tbxPrijemka.Name = "tbxPrijemka";
			this.tbxPrijemka.ReadOnly = true;

			this.tbxPrijemka.Size = new System.Drawing.Size(216, 23);
			this.tbxPrijemka.TabIndex = 2;

			//
			// lblInfo
			//
			this.lblInfo.Location = new System.Drawing.Point(8, 8);
			this.lblInfo.Name = "lblInfo";
			this.lblInfo.Size = new System.Drawing.Size(224, 56);

			//
			// button1
			//
			this.button1.Enabled = false;
			this.button1.Location = new System.Drawing.Point(16, 208);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(72, 20);

			this.button1.TabIndex = 0;
			this.button1.Text = "button1";
			this.button1.Visible = false;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			//
			// FrmReadPrijemka
			//
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(236, 257);
			this.Controls.Add(this.button1);
			this.Controls.Add(this.lblInfo);
			this.Controls.Add(this.tbxPrijemka);
			this.Controls.Add(this.lblPrijemka);

			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FrmReadPrijemka";
			this.Text = "Načti příjemku";
			this.Load += new System.EventHandler(this.FrmReadPrijemka_Load);
			this.Closed += new System.EventHandler(this.FrmReadPrijemka_Closed);

			this.ResumeLayout(false);

		}
		#endregion

		#region PROPERTY
		/// <summary>
		/// Used as the ServiceName of both web service clients, so it must be set before the form
		/// loads.
		/// </summary>
		public string szSluzba
		{
			get
			{
				return m_szSluzba ;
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
				return m_szUser ;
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
				return m_nIDUser ;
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

		/// <summary>
		/// Used as the address of both web service clients; set it before the form loads.
		/// </summary>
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

		/// <summary>
		/// Passed to the receipt check as the current task and overwritten with the task id
		/// returned on a successful scan.
		/// </summary>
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
		/// Read-only; the error table is created once in the constructor.
		/// </summary>
		public CisChyba cisChyba
		{
			get 
			{
				return m_cisChyba;
			}
		}

		#endregion

		#region EVENTY formulare
		private void FrmReadPrijemka_Load(object sender, System.EventArgs e)
		{
			try
			{
				NastavVelikostFormulare();
				terminalWS = new TerminalWebService();
                terminalWS.IPAdress = m_szIPAdresa;
                terminalWS.ServiceName = m_szSluzba;
                terminalWS.InitializeWebService();

                eanKusWS = new EANKusWebService();
                eanKusWS.IPAdress = m_szIPAdresa;
                eanKusWS.ServiceName = m_szSluzba;
                eanKusWS.InitializeWebService();


                // Version check runs against the terminal service, so that client must be
                // initialized first.
                m_ValidVersion = new DevTerminal.Library.ValidVersion(terminalWS);

				int nValid = m_ValidVersion.CheckVersion(Assembly.GetExecutingAssembly());
				// Only an equal or newer version lets the form stay open; any other result cancels
				// it before the scanner is enabled.
				if ( nValid != (int)ValidVersion.CHECK.EQUAL && nValid != (int)ValidVersion.CHECK.GREAT  )
				{
                    // Setting Cancel before Close tells the caller that the form never became
                    // usable.
                    DialogResult = DialogResult.Cancel;
					Close();
					return;
				} 
		
				//
				// focus v textboxu
				//
				tbxPrijemka.Focus();

                // Enabled last, so a scan can't reach the handler before both clients exist.
                _scanner.EnableBar();
            }
			catch(System.Exception err)
			{
				// Shows the raw exception text first, then the connection notice, and closes the
				// form.
				MessageBox.Show(err.Message);
				MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
					MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				this.Close();
			}
		}


		#endregion

		#region Nastaveni rozmeru
		void NastavVelikostFormulare()
		{
			// prebrani editacniho radku na velikost formulare
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            // After going full screen the height is cut by 20 pixels.
            this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
		}

		#endregion


        #region _scanner_Done
       
        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try 
            {
                // Turned off for the length of the web service call so a second scan can't start
                // another check; the finally block turns it back on.
                _scanner.DisableBar();

                #region var
                int error = 0;

                string szInfo;              //pomocna promnena pro praci se vstupnim parametrem a navratovou informaci
                string szCasSkladuKon;      //pomocna promnena pro praci se vstupnim parametrem
                string szPoznamka;          //pomocna promnena,vstupni param
                string szDobropisacePoznamka;          //pomocna promnena, vystupniparam
                int nSkod;                  //pomocna promnena pro praci se vstupnim parametrem
                double dCenaBezDPH;          //pomocna promnena, vystupniparam
                string szDokl;
                string szNazev;            //pomocna promnena, vystupni param
                int nIDTask;               //pomocna promnena pro vystup IDTasku
                #endregion


                error = 0;
                szInfo = "";
                szNazev = "";
                szDokl = "";
                szPoznamka = "";
                szDobropisacePoznamka = "";
                dCenaBezDPH = 0;
                szCasSkladuKon = "";
                nIDTask = 0;
                nSkod = 0;

                tbxPrijemka.Text = e.ScannerCode;       //tahle promna je potrebna i pro pozdejsi cteni v dalsim formu

                //volani web service, precteni spravneho dokladu, pripravenost dokladu, a kondovani
                error = eanKusWS.WebServicesEAN.BHT_Kont_Prij_EAN(m_nIDUser, m_nIDBht, m_nIDTask, (e.ScannerCode), 0, 0, "", "", "", "", 0d, 10, 1, ref szInfo, ref szDokl, ref szNazev, ref szPoznamka, ref nSkod, ref szDobropisacePoznamka, ref dCenaBezDPH, ref szCasSkladuKon, ref nIDTask);

                // Of the values the call returns, only the info text and the task id are used; the
                // rest are thrown away.
                lblInfo.Text = szInfo;

                if (error != 0)
                {
                    _scanner.ErrorBeep();
                    MessageBox.Show(cisChyba.GetErrText(error));
                    ClearForm();
                    // ClearForm empties only the textbox; the info text is written again so it
                    // stays visible after the error message.
                    lblInfo.Text = szInfo;
                }
                else
                {
                    m_nIDTask = nIDTask;        //pokud je vse OK, nastavim si na strane Logi.NET zjistene IDTask
                    // The next dialog runs modally inside this handler; the finally block
                    // re-enables the scanner only after it returns.
                    this.CallFrmPrijemEANKus(m_nIDTask);        //rovnou skacu na dalsi forumular
                }
            }
            catch (System.Exception ex)
            {
                MessageBox.Show(ex.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK,
                    MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally 
            {
                //Vždy se provede restartuje se čtení z čtečky
                _scanner.EnableBar();
            }
        }

       

        #endregion

        #region Pomocne metody

        /// <summary>
        /// Empties only the receipt textbox; labels and fields are left as they are.
        /// </summary>
        private void ClearForm()
        {
            tbxPrijemka.Text = ""; 
        }


        #endregion

      
        private void CallFrmPrijemEANKus(int nIDTask)
        {
            // Detached so scans made in the child dialog don't also run this form's receipt check.
            UnRegisterEventScanner();

            // The child gets the same scanner and web service clients instead of creating its own.
            FrmPrijemEANKus vyberzbozi = new FrmPrijemEANKus(_scanner, eanKusWS, terminalWS);
            vyberzbozi.szUser = this.szUser;
            vyberzbozi.szSluzba = this.szSluzba;
            vyberzbozi.szHeslo = this.szHeslo;
            vyberzbozi.szIPAdresa = this.szIPAdresa;
            vyberzbozi.nIDUser = this.nIDUser;
            vyberzbozi.nTyp = this.nTyp;
            vyberzbozi.nIDBht = this.nIDBht;
            vyberzbozi.nIDTask = nIDTask;               //tady nactu vracene nIDTask z kontrolniho dialogu
            vyberzbozi.szInfo = "";

            DialogResult result = vyberzbozi.ShowDialog();
            vyberzbozi.Dispose();

            // Reattached after the child closes, so this form can react to scans again if it stays
            // open.
            RegisterEventScanner();
            // OK or Cancel from the child sets this modal form's result to OK, which closes it as
            // well; any other result keeps it open for another scan.
            if (result == DialogResult.OK || result == DialogResult.Cancel)
            {
                DialogResult = DialogResult.OK;
            }
        }
        #region TLACITKA
        private void button1_Click(object sender, System.EventArgs e)
		{
		}

		#endregion

        /// <summary>
        /// Probehne uvolnei scanneru.
        /// </summary>
        private void FrmReadPrijemka_Closed(object sender, EventArgs e)
        {
            // The bar is turned off first, then the device-level hook and this form's Done handler
            // are removed, the reverse of the constructor's order.
            _scanner.DisableBar();
            _scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }

        #region Registrace událostí

        /// <summary>
        /// Registrace událostí
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        /// <summary>
        /// Zrušení registrace událostí
        /// </summary>
        private void UnRegisterEventScanner()
        {
            // Removing a new delegate for the same method and instance takes off the earlier
            // subscription; if none is attached, nothing changes.
            _scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
        }
        #endregion
        /// <summary>
        /// Akutální nastavení kultury
        /// </summary>
        public CultureInfo CultureInfo { get; set; }

        
    }
}

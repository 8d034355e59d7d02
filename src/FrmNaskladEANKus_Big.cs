/*
 * Runs a handheld-terminal put-away screen. A pallet is scanned, then optionally its goods, then a
 * storage position, and optionally a target pallet, and each step is sent to the BHT_Naskl_EAN web
 * method with a numeric operation code. Scans arrive through the IScanner Done event, and Enter in
 * the goods box also submits its text; both go to SendKod. SendKod picks the step from which box
 * is empty or focused and from the pallet type the first call returned. Each call returns a
 * message for the top label and an error code that cisChyba turns into text; success usually
 * clears the form for the next pallet. Load builds both web service clients from the caller-set
 * address and service name, and it closes the form if the version check fails or the service
 * cannot be reached.
 */
namespace ObdeDor
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using CallWebServicesProject;
	using DevTerminal.Library;
	using System.Reflection;
    using Scanner.InterfaceDevice;
    using System.Data;
    using System.Globalization;

    public class FrmNaskladEANKus_Big : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Label lblInfoKos;
		private System.Windows.Forms.Button butPrerusit;
		/// <summary>
		/// All four text boxes are read-only, so their text comes from SendKod writing scanned
		/// codes and service answers into them, not from typing.
		/// </summary>
		private System.Windows.Forms.TextBox txtPozice;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtZbozi;
		private System.Windows.Forms.TextBox txtPaleta;
		private System.Windows.Forms.Label lblNaPaletu;
		private System.Windows.Forms.TextBox txtNaPaletu;
		private System.Windows.Forms.Button btnJinaPozice;
		private System.Windows.Forms.Button btnNovaPaleta;

		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;

		/// <summary>
		/// Set by the Nová paleta button. While it is true, the target-pallet scan first sends
		/// operation 8 and then operation 2. It is cleared only after operation 8 succeeds.
		/// </summary>
		private bool m_bNovaPaleta = false;

		/// <summary>
		/// Holds the pallet type returned by the first call for the current pallet, and is -1
		/// before any pallet scan. SendKod only compares it with 1. With 1, the position scan leads
		/// on to a target pallet; any other value, 0 included, commits at the position.
		/// </summary>
		private int _nTypPalety;

		/// <summary>
		/// Created in the constructor, so error texts can be looked up even before Load has
		/// connected to the service.
		/// </summary>
		private CisChyba m_cisChyba;
		private ValidVersion m_ValidVersion;

		/// <summary>
		/// Both clients are null until Load creates them, so every service call in this form
		/// depends on Load having run.
		/// </summary>
		private EANKusWebService eanKusWS;
		private TerminalWebService terminalWS;
		private System.Windows.Forms.ComboBox cbBaleni;
		private System.Windows.Forms.Label label3;

        private IScanner _scanner;

        /// <summary>
        /// Replaced by each pallet scan; its first table is bound to cbBaleni.
        /// </summary>
        private DataSet _dsBaleni = null;
        private CultureInfo m_cultureInfo;

        public FrmNaskladEANKus_Big()
		{
            // The Done handler is attached here, before the controls exist, but scanning is only
            // switched on by EnableBar in Load after the version check passes.
            _scanner = global::Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();

			m_cisChyba = new CisChyba();

			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			// -1 marks that no pallet has been scanned yet; it matches neither of the values 0 and
			// 1 that SendKod tests.
			_nTypPalety = -1;

		}

		#region member

		/// <summary>
		/// These properties only wrap their fields. szSluzba and szIPAdresa must be set before the
		/// form loads, because Load builds the web service clients from them.
		/// </summary>
		public string szSluzba
		{
			get{return m_szSluzba;}
			set{m_szSluzba = value;}
		}
		public string szUser
		{
			get{return m_szUser;}
			set{m_szUser = value;}
		}
		public int nIDUser
		{
			get{return m_nIDUser;}
			set{m_nIDUser = value;}
		}
		public int nIDBht
		{
			get{return m_nIDBht;}
			set{m_nIDBht = value;}
		}
		public int nTyp
		{
			get{return m_nTyp;}
			set{m_nTyp = value;}
		}
		public string szIPAdresa
		{
			get{return m_szIPAdresa;}
			set{m_szIPAdresa = value;}
		}
		public string szHeslo
		{
			get{return m_szHeslo;}
			set{m_szHeslo = value;}
		}
		public int nIDTask
		{
			get{return m_nIDTask;}
			set{m_nIDTask = value;}
		}
		/// <summary>
		/// Read-only access to the error lookup that turns the service's nChyba codes into message
		/// text.
		/// </summary>
		public DevTerminal.Library.CisChyba cisChyba
		{
			get{return m_cisChyba;}
		}
		/// <summary>
		/// Reads and writes the top message label directly; SendKod overwrites it with szMessage
		/// after most service calls.
		/// </summary>
		public string szInfo
		{
			get{return lblInfoKos.Text;}
			set{lblInfoKos.Text = value;}
		}

        public CultureInfo CultureInfo
        {
            get { return m_cultureInfo; }
            set { m_cultureInfo = value; }
        }
        #endregion

        #region Inicializace

        #region component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
		{
            this.txtPozice = new System.Windows.Forms.TextBox();
            this.label6 = new System.Windows.Forms.Label();
            this.butStorno = new System.Windows.Forms.Button();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPaleta = new System.Windows.Forms.TextBox();
            this.lblInfoKos = new System.Windows.Forms.Label();
            this.butPrerusit = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.txtZbozi = new System.Windows.Forms.TextBox();
            this.lblNaPaletu = new System.Windows.Forms.Label();
            this.txtNaPaletu = new System.Windows.Forms.TextBox();
            this.btnJinaPozice = new System.Windows.Forms.Button();
            this.btnNovaPaleta = new System.Windows.Forms.Button();
            this.cbBaleni = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPozice.Location = new System.Drawing.Point(164, 200);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(417, 31);
            this.txtPozice.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label6.Location = new System.Drawing.Point(51, 200);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 31);
            this.label6.Text = "Pozice";
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(484, 367);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 12;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label1.Location = new System.Drawing.Point(51, 126);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(86, 31);
            this.label1.Text = "Paleta";
            // 
            // txtPaleta
            // 
            this.txtPaleta.AcceptsTab = true;
            this.txtPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPaleta.Location = new System.Drawing.Point(164, 126);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(417, 31);
            this.txtPaleta.TabIndex = 10;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(3, 0);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(622, 109);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butPrerusit.Location = new System.Drawing.Point(245, 367);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(149, 55);
            this.butPrerusit.TabIndex = 6;
            this.butPrerusit.Text = "&1 Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label2
            // 
            this.label2.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label2.Location = new System.Drawing.Point(51, 163);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(86, 31);
            this.label2.Text = "Zboží";
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtZbozi.Location = new System.Drawing.Point(164, 163);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(417, 31);
            this.txtZbozi.TabIndex = 5;
            // 
            // lblNaPaletu
            // 
            this.lblNaPaletu.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.lblNaPaletu.Location = new System.Drawing.Point(51, 237);
            this.lblNaPaletu.Name = "lblNaPaletu";
            this.lblNaPaletu.Size = new System.Drawing.Size(102, 31);
            this.lblNaPaletu.Text = "Na paletu";
            // 
            // txtNaPaletu
            // 
            this.txtNaPaletu.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtNaPaletu.Location = new System.Drawing.Point(164, 237);
            this.txtNaPaletu.Name = "txtNaPaletu";
            this.txtNaPaletu.ReadOnly = true;
            this.txtNaPaletu.Size = new System.Drawing.Size(263, 31);
            this.txtNaPaletu.TabIndex = 2;
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnJinaPozice.Location = new System.Drawing.Point(4, 367);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(149, 55);
            this.btnJinaPozice.TabIndex = 1;
            this.btnJinaPozice.Text = "Jiná pozice";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // btnNovaPaleta
            // 
            this.btnNovaPaleta.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.btnNovaPaleta.Location = new System.Drawing.Point(432, 237);
            this.btnNovaPaleta.Name = "btnNovaPaleta";
            this.btnNovaPaleta.Size = new System.Drawing.Size(149, 31);
            this.btnNovaPaleta.TabIndex = 0;
            this.btnNovaPaleta.Text = "Nová paleta";
            this.btnNovaPaleta.Click += new System.EventHandler(this.btnNovaPaleta_Click);
            // 
            // cbBaleni
            // 
            this.cbBaleni.Enabled = false;
            this.cbBaleni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.cbBaleni.Location = new System.Drawing.Point(164, 277);
            this.cbBaleni.Name = "cbBaleni";
            this.cbBaleni.Size = new System.Drawing.Size(171, 31);
            this.cbBaleni.TabIndex = 16;
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label3.Location = new System.Drawing.Point(52, 277);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(101, 31);
            this.label3.Text = "Baleni";
            // 
            // FrmNaskladEANKus_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.cbBaleni);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.btnNovaPaleta);
            this.Controls.Add(this.btnJinaPozice);
            this.Controls.Add(this.txtNaPaletu);
            this.Controls.Add(this.lblNaPaletu);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtZbozi);
            this.Controls.Add(this.butPrerusit);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.lblInfoKos);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.txtPaleta);
            this.Controls.Add(this.txtPozice);
            this.Controls.Add(this.butStorno);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "FrmNaskladEANKus_Big";
            this.Text = "Naskladnění";
            this.Load += new System.EventHandler(this.FrmNaskladEANKus_Load);
            this.Closed += new System.EventHandler(this.FrmNaskladEANKus_Big_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

		}
		#endregion

		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Shared key handler for the two action buttons and the pallet box, as wired in
			// InitializeComponent.
			char keyAscii = e.KeyChar;	
			
			// Backspace (8) is ignored outright so it never reaches the hotkey logic.
			if(keyAscii == 8)
				return;

			// Enter on Storno or Přerušit is turned into that button's hotkey digit, so Enter
			// activates the focused button through SetKey. Enter on another button keeps 13, which
			// SetKey ignores.
			if(keyAscii == 13 && sender.GetType() == typeof(System.Windows.Forms.Button) )
			{
				Button b = (Button)sender;
				if( b == this.butStorno ) 
					keyAscii = '0';
				else
					if( b == this.butPrerusit ) 
					keyAscii = '1';
			}
				//správně nastavení následujícího textveldu po stisku klávesy ENTER 
			else if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{
				// Enter moves focus along pallet, position, target pallet and then Storno. Among
				// the text boxes, only txtPaleta has this handler wired in InitializeComponent.
				if(keyAscii == 13)
				{
					TextBox txt = (TextBox)sender;
					if(txt == this.txtPaleta)
					{
						e.Handled = true;
						this.txtPozice.Focus();
					}
					else if(txt == this.txtPozice)
					{
						e.Handled = true;
						this.txtNaPaletu.Focus();
					}
					else if(txt == this.txtNaPaletu)
					{
						e.Handled = true;
						this.butStorno.Focus();
					}
				}
				// Every key on a text box stops here, so a digit typed into a box is never taken
				// as a hotkey.
				return;
			}
			// Keys other than Enter on a button pass through unchanged, so pressing 0 or 1 while
			// either wired button has focus triggers that action.
			SetKey(keyAscii,e);
		}

		/// <summary>
		/// Maps the hotkey digits 0 and 1 to Storno and Přerušit. Focus moves to the button first,
		/// then its Click handler runs directly with the key arguments as EventArgs. Handled is set
		/// so the key goes no further; any other character does nothing.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			switch (cText)
			{
				case '0':
					this.butStorno.Focus();
					butStorno_Click(butStorno, e);
					e.Handled = true;
					break;
				case '1':
					this.butPrerusit.Focus();
					butPrerusit_Click(butPrerusit, e);
					e.Handled = true;
					break;
			}
		}

		/// <summary>
		/// Form-level key handler. Outside text boxes, keys go to SetKey, so 0 and 1 act as
		/// hotkeys.
		/// </summary>
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char keyAscii = e.KeyChar;

			if(sender.GetType() == typeof(System.Windows.Forms.TextBox))
			{
				if(keyAscii == 13)
				{
					TextBox txt = (TextBox)sender;
					if(txt == this.txtZbozi)
					{
						e.Handled = true;
						// Enter in the goods box submits the typed text just as if it had been
						// scanned.
						SendKod(this.txtZbozi.Text);
					}
				}
			}
			else SetKey(keyAscii,e);
		}

		#endregion

        /// <summary>
        /// Decides what a scanned or entered code means from the form's state. An empty or focused
        /// pallet box takes a pallet (operation 1). The goods box takes goods (3). The position box
        /// takes or confirms a position (6 and 2). The target box takes a target pallet (5 or 8,
        /// then 2). Every call passes the same ref outputs, and errors come back as nonzero nChyba,
        /// not as exceptions.
        /// </summary>
        private void SendKod(string kod)
        {
            try
            {
                string szInfo = null;
                int nIDBaleni = 0;
                int nChyba = 0;
                string szMessage = "";
                string szPozice = "";
                int nTypPalety = 0;

                // Because a focused pallet box also counts, scanning again while the pallet box
                // has focus replaces the current pallet and sends operation 1 again.
                if (this.txtPaleta.Text.Length == 0 || (this.txtPaleta.Focused == true))//v této formě pracujeme pouze s celou paletou
                {
                    // The pallet box is filled before the call. If the call throws, the box keeps
                    // the code, and the next scan no longer takes this branch.
                    this.txtPaleta.Text = kod;

                    // Only this call keeps its returned DataSet. Its first table fills the
                    // packaging combo, and the returned nIDBaleni selects the matching lIDCisBaleni
                    // row.
                    this._dsBaleni = this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(
                        this.nIDUser, this.nIDBht, this.nIDTask, txtPaleta.Text, 1, "", "", "", 0, ref szMessage,
                             ref szPozice, ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

                    this.lblInfoKos.Text = szMessage;

                    // A nonzero nChyba from the service is an error code. GetErrText turns it
                    // into a message, and the form is reset.
                    if (nChyba != 0)
                    {
                        this._scanner.ErrorBeep();
                        MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                        ClearForm();
                        this.txtPaleta.Focus();
                    }
                    else
                    {
                        if (this._dsBaleni != null && this._dsBaleni.Tables != null && this._dsBaleni.Tables.Count > 0)
                        {
                            this.cbBaleni.DataSource = this._dsBaleni.Tables[0].DefaultView;
                            this.cbBaleni.DisplayMember = "szNazev";
                            this.cbBaleni.ValueMember = "lIDCisBaleni";
                            this.cbBaleni.SelectedValue = nIDBaleni;
                            this.cbBaleni.Enabled = false;
                        }

                        // Goods text from a previous pallet is cleared; it is filled again only if
                        // the goods step runs.
                        this.txtZbozi.Text = "";

                        // The nTypPalety returned here is kept in _nTypPalety, and it decides the path
                        // taken later when a position is scanned. With 0, goods entry is disabled
                        // and focus goes straight to the suggested position. Otherwise the goods
                        // box is enabled and must be scanned first.
                        if (nTypPalety == 0)
                        {
                            this.btnJinaPozice.Enabled = true;

                            this.txtZbozi.Enabled = false;
                            this.txtPozice.Text = szPozice;
                            this.txtPozice.Focus();
                            this._nTypPalety = nTypPalety;
                            this.lblInfoKos.Text = szMessage;
                        }
                        else
                        {
                            this.btnJinaPozice.Enabled = true;

                            this.txtZbozi.Enabled = true;
                            this.txtZbozi.Focus();
                            this._nTypPalety = nTypPalety;
                            this.lblInfoKos.Text = szMessage;
                        }
                    }
                }
                else //paleta je naskenovana a dostala se s do zbozi
                {
                    // The goods step runs only when the first call returned a nonzero pallet type,
                    // because only then is the goods box enabled and focused.
                    if (this.txtZbozi.Enabled && this.txtZbozi.Focused)
                    {
                        string szZbozi = "";

                        // Each character is kept only if JeCislo matches it. For example,
                        // "ABC-123#" becomes "ABC-123", because # is not in JeCislo's character
                        // set while letters, digits and - are.
                        for (int i = 0; i < kod.Length; i++)
                        {
                            if (JeCislo(kod.Substring(i, 1)))
                                szZbozi += kod.Substring(i, 1);
                        }

                        this.txtZbozi.Text = szZbozi;

                        // Operation 3 checks the filtered goods code. Its szPozice output then
                        // becomes the suggested position.
                        this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
                                    this.txtPaleta.Text, 3, this.txtZbozi.Text, "", "", 0, ref szMessage,
                                    ref szPozice, ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

                        this.lblInfoKos.Text = szMessage;

                        if (nChyba != 0)
                        {
                            this._scanner.ErrorBeep();
                            MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                            ClearForm();
                            this.txtZbozi.Focus();
                        }
                        else
                        { 
                            // The suggested position is shown and focused. The next scan must
                            // match it, or Jiná pozice must clear the box first.
                            this.txtPozice.Text = szPozice;
                            this.txtPozice.Focus();
                        }
                    }
                    else if (this.txtPozice.Focused)
                    {
                        // An empty box means Jiná pozice cleared it or no position was suggested,
                        // so the scanned code is taken as a new position and validated.
                        if (this.txtPozice.Text == "")
                        {
                            this.txtPozice.Text = kod;

                            // For any type other than 1, the new position is validated with
                            // operation 6 and the stock is then committed with operation 2, which
                            // ends the pallet.
                            if (this._nTypPalety != 1)
                            {
                                //pozice pro zbozi
                                this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
                                    this.txtPaleta.Text, 6, kod, "", "", 0, ref szMessage, ref szPozice, ref nTypPalety,
                                        ref szInfo, ref nIDBaleni, ref nChyba);

                                // After a failed validation the box is emptied, so the next scan
                                // is again treated as a new position.
                                if (nChyba != 0)
                                {
                                    MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                    this.txtPozice.Text = "";
                                    this.txtPozice.Focus();
                                }
                                else
                                {

                                    this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
                                        this.txtPaleta.Text, 2, this.txtZbozi.Text, "", "", 0, ref szMessage, ref szPozice,
                                            ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

                                    lblInfoKos.Text = szMessage;

                                    // After a failed commit, the position stays in the box.
                                    // Scanning the same code again takes the confirm branch below,
                                    // which resends operation 2 without repeating operation 6.
                                    if (nChyba != 0)
                                    {
                                        MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                        this.txtPozice.Focus();
                                    }
                                    else
                                    {
                                        this.ClearForm();
                                        this.txtPaleta.Focus();
                                        this.btnJinaPozice.Enabled = true;
                                    }
                                }
                            }
                            else
                            {
                                //pozice pro zbozi
                                if (this._nTypPalety == 1)
                                {
                                    this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
                                        this.txtPaleta.Text, 6, kod, "", "", 0, ref szMessage, ref szPozice, ref nTypPalety,
                                        ref szInfo, ref nIDBaleni, ref nChyba);

                                    if (nChyba != 0)
                                    {
                                        MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                        this.txtPozice.Text = "";
                                        this.txtPozice.Focus();
                                    }
                                    else
                                        this.txtNaPaletu.Focus();
                                }
                            }

                        }
                        else if (this.txtPozice.Text == kod)
                        {
                            if (this._nTypPalety != 1)
                            {
                                this.txtPozice.Text = kod;

                                // A confirmed position skips operation 6 and commits with
                                // operation 2 directly.
                                this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
                                    this.txtPaleta.Text, 2, this.txtZbozi.Text, "", "", 0, ref szMessage, ref szPozice,
                                        ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

                                lblInfoKos.Text = szMessage;

                                if (nChyba != 0)
                                {
                                    MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                    this.txtPozice.Focus();
                                }
                                else
                                {
                                    // ClearForm also puts focus back on the pallet box for the
                                    // next pallet.
                                    this.ClearForm();
                                }
                            }
                            else
                            {
                                // For type 1, confirming the position only moves on to the target
                                // pallet, without a service call.
                                if (this._nTypPalety == 1)
                                {
                                    txtNaPaletu.Focus();
                                }
                            }
                        }
                        else
                        {
                            // Any other code is rejected and the shown position is kept; Jiná
                            // pozice must clear it before a different position can be scanned.
                            MessageBox.Show("Špatné čislo pozice.");
                            this.txtPozice.Focus();
                        }
                    }
                    else if (this.txtNaPaletu.Focused)
                    {
                        // The scanned code becomes the target pallet for the goods.
                        txtNaPaletu.Text = kod;

                        if (!this.m_bNovaPaleta)
                        {
                            // Operation 5 checks the target pallet against the source pallet and
                            // the goods.
                            this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
                                this.txtPaleta.Text, 5, this.txtZbozi.Text, this.txtNaPaletu.Text, "", 0, ref szMessage,
                                ref szPozice, ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

                            lblInfoKos.Text = szMessage;

                            if (nChyba != 0)
                            {
                                MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                this.txtNaPaletu.Text = "";
                                this.txtNaPaletu.Focus();
                            }
                            else
                            {
                                // Unlike the position commits, this operation 2 passes the target
                                // pallet as the pallet argument as well as the third text
                                // argument.
                                this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask, 
                                    this.txtNaPaletu.Text, 2, this.txtZbozi.Text, this.txtNaPaletu.Text, "", 0, ref szMessage,
                                    ref szPozice, ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

                                lblInfoKos.Text = szMessage;

                                if (nChyba != 0)
                                {
                                    MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                    this.txtNaPaletu.Text = "";
                                    this.txtNaPaletu.Focus();
                                }
                                else
                                {
                                    ClearForm();
                                }
                            }
                        }
                        else//nova paleta
                        {
                            // Operation 8 registers the scanned code as a new pallet before the
                            // goods are moved onto it.
                            this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask, this.txtPaleta.Text, 8,
                            this.txtZbozi.Text, this.txtNaPaletu.Text, "", 0, ref szMessage, ref szPozice, ref nTypPalety,
                                ref szInfo, ref nIDBaleni, ref nChyba);

                            lblInfoKos.Text = szMessage;

                            if (nChyba != 0)
                            {
                                MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                this.txtNaPaletu.Text = "";
                                this.txtNaPaletu.Focus();
                            }
                            else
                            {
                                // The new-pallet flag and the packaging combo are reset once the
                                // pallet is registered. After a failure, a rescan of the target
                                // pallet registers it again.
                                this.m_bNovaPaleta = false;
                                this.cbBaleni.Enabled = false;
                                this.eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
                                    this.txtNaPaletu.Text, 2, this.txtZbozi.Text, this.txtNaPaletu.Text, "", 0, ref szMessage,
                                    ref szPozice, ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

                                lblInfoKos.Text = szMessage;

                                if (nChyba != 0)
                                {
                                    MessageBox.Show(this.cisChyba.GetErrText(nChyba));

                                    this.txtNaPaletu.Text = "";
                                    this.txtNaPaletu.Focus();
                                }
                                else                                
                                {
                                    ClearForm();
                                    this.m_bNovaPaleta = false;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception err)
            {
                // Fields filled before the failing call keep their text, and the scanner bar is
                // re-enabled by the caller's finally block.
                MessageBox.Show(err.Message);

                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);
            }
        }

        /// <summary>
        /// This runs the version check before the form is used. Only results EQUAL and GREAT let the form
        /// open; any other result closes it with Cancel. A connection failure during setup also
        /// closes the form.
        /// </summary>
        private void FrmNaskladEANKus_Load(object sender, System.EventArgs e)
		{
			try
			{
                // The form is switched to full screen and then made 20 pixels shorter before any
                // service is contacted.
                NastavVelikostFormulare();

				// Both clients point to the same address and service name. The terminal client
				// serves only the version check; all put-away steps go through eanKusWS.
				terminalWS = new TerminalWebService();
				terminalWS.IPAdress = this.m_szIPAdresa;
				terminalWS.ServiceName = this.m_szSluzba;
				terminalWS.InitializeWebService();

				eanKusWS = new EANKusWebService();
				eanKusWS.IPAdress = this.m_szIPAdresa;
				eanKusWS.ServiceName = this.m_szSluzba;
				eanKusWS.InitializeWebService();

				m_ValidVersion = new ValidVersion(terminalWS);
				// The running assembly's version is checked by the service; the result is compared
				// with the CHECK values.
				int nRet = m_ValidVersion.CheckVersion(Assembly.GetExecutingAssembly());
				if(!((nRet == (int)ValidVersion.CHECK.EQUAL)||(nRet == (int)ValidVersion.CHECK.GREAT)))
				{
					// A Cancel result tells the caller the form closed because of the version
					// check.
					this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
					this.Close();
					return;
				}
                // Jiná pozice stays disabled until a pallet scan enables it.
                this.txtPaleta.Focus();
                this.btnJinaPozice.Enabled = false;

                // Scanning starts only after setup and the version check have succeeded.
                this._scanner.EnableBar();
            }
			catch(Exception err)
			{
                MessageBox.Show(err.Message);

				MessageBox.Show("Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ",
					MessageBoxButtons.OK, MessageBoxIcon.Warning,
					MessageBoxDefaultButton.Button2);
				// On a connection failure, the form closes without setting DialogResult, unlike
				// the version-check path.
				this.Close();
			}
		}

        private void NastavVelikostFormulare()
        {
            NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
            this.Size = new Size(this.Size.Width, this.Size.Height - 20);
        }

        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                // The bar is disabled while SendKod waits on the service, and finally turns it
                // back on even when something throws. SendKod catches its own exceptions, so this
                // catch covers the scanner calls around it.
                this._scanner.DisableBar();
                SendKod(e.ScannerCode);
            }
            catch (Exception err)
            {
                MessageBox.Show(err.Message);

                MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
                    MessageBoxButtons.OK, MessageBoxIcon.Warning,
                    MessageBoxDefaultButton.Button2);
            }
            finally
            {
                this._scanner.EnableBar();
            }
        }

        /// <summary>
        /// Resets the texts and disables goods entry and Jiná pozice, leaving the form ready for a
        /// new pallet scan. _nTypPalety, m_bNovaPaleta and the packaging combo keep their values;
        /// the next pallet scan overwrites _nTypPalety.
        /// </summary>
        private void ClearForm()
        {
            lblInfoKos.Text = "";
            txtPaleta.Text = "";
            txtPozice.Text = "";
            txtZbozi.Text = "";
            txtNaPaletu.Text = "";
            this.txtZbozi.Enabled = false;
            this.btnJinaPozice.Enabled = false;

            txtPaleta.Focus();
        }

        /// <summary>
        /// Sends operation 7 for the current pallet. The form stays open, and fields are cleared
        /// only when the service reports no error.
        /// </summary>
        private void butStorno_Click(object sender, System.EventArgs e)
		{
			int nChyba = 0;
			string szMessage = "";
			string szPozice = "";
			int nTypPalety = 0;
			string szInfo = null;
			int nIDBaleni = 0;

			try
			{
				eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask, 
					this.txtPaleta.Text, 7, "", "", "", 0, ref szMessage, ref szPozice, ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba );
				if( nChyba != 0 )
				{
					MessageBox.Show(this.cisChyba.GetErrText(nChyba));
				}
				else ClearForm();
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}
		}

		/// <summary>
		/// This interrupts the task for the current pallet and goods. The form closes even when the
		/// service reports an error or cannot be reached, after that is shown.
		/// </summary>
		private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			int nChyba = 0;
			string szMessage = "";
			string szPozice = "";
			int nTypPalety = 0;
            string szInfo = null;
            int nIDBaleni = 0;

			try
			{
	            eanKusWS.WebServicesEAN.BHT_Naskl_EAN(this.nIDUser, this.nIDBht, this.nIDTask,
	                this.txtPaleta.Text, 4, txtZbozi.Text, "", "", 0, ref szMessage, ref szPozice, 
	                ref nTypPalety, ref szInfo, ref nIDBaleni, ref nChyba);

	            this.lblInfoKos.Text = szMessage;

				if(nChyba != 0)
				{
					MessageBox.Show(this.cisChyba.GetErrText(nChyba));
				}
			}
			catch (Exception err)
			{
				MessageBox.Show(err.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
			}

			this.Close();
		}

		/// <summary>
		/// Returns true when the string contains at least one letter, digit, underscore, backslash,
		/// +, -, space, ., /, %, parenthesis or comma. SendKod passes it one character at a time,
		/// so it acts as a per-character filter.
		/// </summary>
		public static bool JeCislo(string szRetezec)
		{
			// A new Regex is built on every call, once per character of each goods code.
			System.Text.RegularExpressions.Regex rx = new System.Text.RegularExpressions.Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]");

            return rx.IsMatch(szRetezec);
        }

		/// <summary>
		/// Emptying the position makes the next scan in that box go through the new-position
		/// branch, with operation 6 validation, instead of the confirm branch.
		/// </summary>
		private void btnJinaPozice_Click(object sender, System.EventArgs e)
		{
			txtPozice.Text = "";
			txtPozice.Focus();
		}

		/// <summary>
		/// Arms the new-pallet path: the next target-pallet scan sends operation 8 before operation
		/// 2. The packaging combo is enabled while this is pending.
		/// </summary>
		private void btnNovaPaleta_Click(object sender, System.EventArgs e)
		{
			this.m_bNovaPaleta = true;
			MessageBox.Show("Naskenujte novou paletu.");
			this.cbBaleni.Enabled = true;
			txtNaPaletu.Text = "";
			txtNaPaletu.Focus();
		}

		private void FrmNaskladEANKus_Closed(object sender, System.EventArgs e)
		{
            this._scanner.UnRegisteredEventScanner();
            this._scanner.DisableBar();
            UnRegisterEventScanner();
        }

        /// <summary>
        /// Done is raised with the read code in ScannerCode, which _scanner_Done passes to SendKod.
        /// </summary>
        private void RegisterEventScanner()
        {
            _scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= _scanner_Done;
        }

		/// <summary>
		/// Runs when the form closes. It turns the bar off, unregisters the device events and
		/// detaches the Done handler, so later scans no longer reach this form's handler.
		/// </summary>
		private void FrmNaskladEANKus_Big_Closed(object sender, System.EventArgs e)
		{
			this._scanner.DisableBar();
            this._scanner.UnRegisteredEventScanner();
            UnRegisterEventScanner();
        }
	}
}

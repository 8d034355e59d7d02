/*
 * A full-screen dialog for taking goods off pallets, one item at a time, driven by the web method
 * BHT_Vyskl_EAN. Load calls CtiZbozi, which fetches the current item into the read-only fields and
 * puts focus on the pallet box. A barcode scan reaches SendKod, which acts only while that box has
 * focus and the scanned code matches the pallet shown. It then makes two service calls and reloads
 * the next item. Number keys and Enter on buttons go through SetKey to the Přerušit, Není, Uložit
 * and Další handlers. The service returns the current item id into m_nIDPolozVydej by ref, and
 * later calls send that id back.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using DevTerminal.Library;
using NERO.WindowsCE.Interop;
using Scanner.InterfaceDevice;
using CallWebServicesProject;

namespace ObdeDor
{
  /// <summary>
  /// Summary description for FrmVyskladEANKus_Big.
  /// </summary>
  public class FrmVyskladEANKus_Big : Form
  {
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
    /// Id of the current item. BHT_Vyskl_EAN writes it through its ref argument, and SendKod,
    /// butNeni_Click and butDalsi_Click pass it back as input.
    /// </summary>
    private int m_nIDPolozVydej;
    private bool m_bTestBoxu;
    private DevTerminal.Library.CisChyba m_cisChyba;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.Button butUlozit;
    private System.Windows.Forms.Button butPrerusit;
    private System.Windows.Forms.TextBox txtPocet;
    private System.Windows.Forms.TextBox txtBox;
    private System.Windows.Forms.Label lblInfoKos;
    public System.Data.DataSet m_dsCisSkoda;
    private TextBox txtPozice;
    private Label label8;
    private TextBox txtZbozi;
    public struCisSkoda[] dataStoreCisSkoda;
    private TextBox txtNazev;
    private TextBox txtJednotka;
    private Button butNeni;
    private Button butDalsi;
    private string m_szEANZbozi;
    private EANKusWebService eanKusWS;
    private TerminalWebService terminalWS;
    private IScanner _scanner;
    //----- Globalization
    private System.Globalization.CultureInfo m_cultureInfo;
    //--
    public FrmVyskladEANKus_Big(IScanner scanner, EANKusWebService eanKusWebService
                                , TerminalWebService terminalWebService)
    {
      m_nIDTask = 0;
      m_cisChyba = new CisChyba();
      m_szEANZbozi = "";
      m_bTestBoxu = false;
      InitializeComponent();

      // The scanner handler is attached here, once per form instance, and is detached again in the
      // Closed handler.
      _scanner = scanner;
      RegisterEventScanner();
      eanKusWS = eanKusWebService;
      terminalWS = terminalWebService;
    }


    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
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
      this.butUlozit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.butUlozit.Location = new System.Drawing.Point(331, 367);
      this.butUlozit.Name = "butUlozit";
      this.butUlozit.Size = new System.Drawing.Size(149, 55);
      this.butUlozit.TabIndex = 10;
      this.butUlozit.Text = "Uložit";
      this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
      this.butUlozit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // txtZbozi
      // 
      this.txtZbozi.AcceptsTab = true;
      this.txtZbozi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.txtZbozi.Location = new System.Drawing.Point(191, 199);
      this.txtZbozi.Name = "txtZbozi";
      this.txtZbozi.Size = new System.Drawing.Size(316, 31);
      this.txtZbozi.TabIndex = 8;
      // 
      // label6
      // 
      this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.label6.Location = new System.Drawing.Point(105, 199);
      this.label6.Name = "label6";
      this.label6.Size = new System.Drawing.Size(66, 31);
      this.label6.Text = "Zboží";
      // 
      // label4
      // 
      this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.label4.Location = new System.Drawing.Point(105, 273);
      this.label4.Name = "label4";
      this.label4.Size = new System.Drawing.Size(69, 31);
      this.label4.Text = "Počet";
      // 
      // butPrerusit
      // 
      this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.butPrerusit.Location = new System.Drawing.Point(486, 367);
      this.butPrerusit.Name = "butPrerusit";
      this.butPrerusit.Size = new System.Drawing.Size(149, 55);
      this.butPrerusit.TabIndex = 13;
      this.butPrerusit.Text = "Přerušit";
      this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
      this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // label1
      // 
      this.label1.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.label1.Location = new System.Drawing.Point(105, 125);
      this.label1.Name = "label1";
      this.label1.Size = new System.Drawing.Size(66, 31);
      this.label1.Text = "Paleta";
      // 
      // txtPocet
      // 
      this.txtPocet.AcceptsTab = true;
      this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.txtPocet.Location = new System.Drawing.Point(191, 273);
      this.txtPocet.Name = "txtPocet";
      this.txtPocet.Size = new System.Drawing.Size(241, 31);
      this.txtPocet.TabIndex = 9;
      this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // txtBox
      // 
      this.txtBox.AcceptsTab = true;
      this.txtBox.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.txtBox.Location = new System.Drawing.Point(191, 125);
      this.txtBox.Name = "txtBox";
      this.txtBox.ReadOnly = true;
      this.txtBox.Size = new System.Drawing.Size(316, 31);
      this.txtBox.TabIndex = 6;
      this.txtBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // lblInfoKos
      // 
      this.lblInfoKos.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
      this.lblInfoKos.Location = new System.Drawing.Point(4, 0);
      this.lblInfoKos.Name = "lblInfoKos";
      this.lblInfoKos.Size = new System.Drawing.Size(631, 118);
      // 
      // txtPozice
      // 
      this.txtPozice.AcceptsTab = true;
      this.txtPozice.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.txtPozice.Location = new System.Drawing.Point(191, 162);
      this.txtPozice.Name = "txtPozice";
      this.txtPozice.ReadOnly = true;
      this.txtPozice.Size = new System.Drawing.Size(316, 31);
      this.txtPozice.TabIndex = 5;
      // 
      // label8
      // 
      this.label8.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.label8.Location = new System.Drawing.Point(105, 162);
      this.label8.Name = "label8";
      this.label8.Size = new System.Drawing.Size(66, 31);
      this.label8.Text = "Pozice";
      // 
      // txtNazev
      // 
      this.txtNazev.AcceptsTab = true;
      this.txtNazev.Enabled = false;
      this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.txtNazev.Location = new System.Drawing.Point(191, 236);
      this.txtNazev.Name = "txtNazev";
      this.txtNazev.ReadOnly = true;
      this.txtNazev.Size = new System.Drawing.Size(316, 31);
      this.txtNazev.TabIndex = 7;
      // 
      // txtJednotka
      // 
      this.txtJednotka.Enabled = false;
      this.txtJednotka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.txtJednotka.Location = new System.Drawing.Point(438, 273);
      this.txtJednotka.Name = "txtJednotka";
      this.txtJednotka.ReadOnly = true;
      this.txtJednotka.Size = new System.Drawing.Size(69, 31);
      this.txtJednotka.TabIndex = 14;
      // 
      // butNeni
      // 
      this.butNeni.Enabled = false;
      this.butNeni.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.butNeni.Location = new System.Drawing.Point(4, 367);
      this.butNeni.Name = "butNeni";
      this.butNeni.Size = new System.Drawing.Size(149, 55);
      this.butNeni.TabIndex = 12;
      this.butNeni.Text = "Není";
      this.butNeni.Visible = false;
      this.butNeni.Click += new System.EventHandler(this.butNeni_Click);
      this.butNeni.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // butDalsi
      // 
      this.butDalsi.Enabled = false;
      this.butDalsi.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
      this.butDalsi.Location = new System.Drawing.Point(159, 367);
      this.butDalsi.Name = "butDalsi";
      this.butDalsi.Size = new System.Drawing.Size(149, 55);
      this.butDalsi.TabIndex = 11;
      this.butDalsi.Text = "Další";
      this.butDalsi.Visible = false;
      this.butDalsi.Click += new System.EventHandler(this.butDalsi_Click);
      this.butDalsi.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
      // 
      // FrmVyskladEANKus_Big
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(638, 425);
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
      this.Name = "FrmVyskladEANKus_Big";
      this.Text = "Vyskladnění";
      this.Load += new System.EventHandler(this.FrmVyskladEANKus_Load);
      this.Closed += new System.EventHandler(this.FrmVyskladEANKus_Big_Closed);
      this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
      this.ResumeLayout(false);

    }
    #endregion

    /// <summary>
    /// Routes a key from a button or text box. Backspace passes untouched. Enter on a button
    /// becomes a command digit for SetKey. Text boxes handle their own keys and never reach SetKey.
    /// </summary>
    private void but_KeyPress(object sender, KeyPressEventArgs e)
    {
      char cText = e.KeyChar;
      Button but;
      TextBox txt;

      if (cText == 8) return;  // backspace
      // Enter on a button is turned into that button's command digit, e.g. Enter on butUlozit
      // becomes '3' and runs the save.
      if (cText == 13 && (sender.GetType() == typeof(System.Windows.Forms.Button)))
      {
        but = (Button)sender;
        if (but == butDalsi) cText = '2';
        else if (but == butUlozit) cText = '3';
        else if (but == butNeni) cText = '1';
        else if (but == butPrerusit) cText = '0';
      }
      else
      if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
      {
        if (cText == 13)
        {
          txt = (TextBox)sender;
          if (txt == txtBox)
          {
            e.Handled = true;
            txtPozice.Focus();
          }
          else if (txt == txtPozice)
          {
            e.Handled = true;
            txtZbozi.Focus();
          }
          else if (txt == txtPocet)
          {
            // Enter (13) is never a digit, so this branch always fires and moves focus to
            // butUlozit.
            if (!Char.IsDigit(e.KeyChar))
            {
              e.Handled = true;
              butUlozit.Focus();
            }
          }
        }
        else
        {
          txt = (TextBox)sender;
          if (txt == txtPocet)
          {
            // Any other key typed into txtPocet is dropped unless it is a digit, so the count
            // holds only digits and Backspace.
            if ((!Char.IsDigit(e.KeyChar)))
            {
              e.Handled = true;
            }
          }
        }
        // Returning here keeps digits typed into any text box from being read as commands.
        return;
      }
      // Non-Enter keys on a button also land here as typed, so pressing '0' while butUlozit has
      // focus runs butPrerusit_Click.
      SetKey(cText, e);
    }
    /// <summary>
    /// Maps '0' to Přerušit, '1' to Není, '3' to Uložit and '2' to Další. Any other char is ignored
    /// and e.Handled stays unchanged.
    /// </summary>
    public void SetKey(char cText, KeyPressEventArgs e)
    {
      switch (cText)
      {
        case '0':           // Storno
          butPrerusit.Focus();
          butPrerusit_Click(butPrerusit, e);
          e.Handled = true;
          break;
        case '1':           // Zruseni
          // butNeni and butDalsi start hidden and disabled, but their handlers are called directly
          // here, so keys '1' and '2' still run them.
          butNeni.Focus();
          butNeni_Click(butNeni, e);
          e.Handled = true;
          break;
        case '3':           // Enter
          butUlozit.Focus();
          butUlozit_Click(butUlozit, e);
          e.Handled = true;
          break;
        case '2':         //  dalsi
          butDalsi.Focus();
          butDalsi_Click(butUlozit, e);
          e.Handled = true;
          break;
      }
    }
    /// <summary>
    /// Form-level key handler. Whatever does not come from a TextBox is passed to SetKey, using the
    /// same digit mapping as the buttons.
    /// </summary>
    private void frm_KeyPress(object sender, KeyPressEventArgs e)
    {
      char cText = e.KeyChar;
      TextBox txt;
      // test ENTERA na text boxu
      // RETURN - 13
      if (sender.GetType() == typeof(System.Windows.Forms.TextBox))
      {
        if (cText == 13)
        {
          txt = (TextBox)sender;
          if (txt == txtZbozi)
          {
            SendKod(txtZbozi.Text);
          }
        }
        return;
      }

      SetKey(cText, e);

    }
    public string szSluzba
    {
      set { m_szSluzba = value; }
      get { return m_szSluzba; }
    }
    public string szUser
    {
      set { m_szUser = value; }
      get { return m_szUser; }
    }
    /// <summary>
    /// nIDUser, nIDBht and nIDTask go into every BHT_Vyskl_EAN call. They must be set before the
    /// form loads, because Load already calls the service.
    /// </summary>
    public int nIDUser
    {
      set { m_nIDUser = value; }
      get { return m_nIDUser; }
    }
    public int nIDBht
    {
      set { m_nIDBht = value; }
      get { return m_nIDBht; }
    }

    public int nTyp
    {
      set { m_nTyp = value; }
      get { return m_nTyp; }
    }

    public string szIPAdresa
    {
      set { m_szIPAdresa = value; }
      get { return m_szIPAdresa; }
    }
    public string szHeslo
    {
      set { m_szHeslo = value; }
      get { return m_szHeslo; }
    }
    public int nIDTask
    {
      set { m_nIDTask = value; }
      get { return m_nIDTask; }
    }
    /// <summary>
    /// Read-only. It turns the numeric codes from BHT_Vyskl_EAN into the messages shown to the
    /// user.
    /// </summary>
    public DevTerminal.Library.CisChyba cisChyba
    {
      get { return m_cisChyba; }
    }

    public string szInfo
    {
      set { m_szInfo = value; }
      get { return m_szInfo; }
    }


    //----- Globalization
    public System.Globalization.CultureInfo CultureInfo
    {
      get { return m_cultureInfo; }
      set { m_cultureInfo = value; }
    }
    //-----
    private void ClearForm()
    {
      // Blanks every field and then runs the save handler.
      lblInfoKos.Text = "";
      txtPozice.Text = "";
      txtBox.Text = "";
      txtZbozi.Text = "";
      txtNazev.Text = "";
      txtPocet.Text = "";
      txtJednotka.Text = "";
      m_bTestBoxu = false;
      butUlozit.Focus();
      // butUlozit_Click sends the closing call and sets DialogResult to OK, so clearing the form
      // also ends the dialog.
      butUlozit_Click(this, null);

    }
    /// <summary>
    /// Resizes the form and opens the scanner if needed. It then resets the item id to 0 so the
    /// first fetch starts fresh, and loads the first item.
    /// </summary>
    private void FrmVyskladEANKus_Load(object sender, System.EventArgs e)
    {
      NastavVelikostFormulare();
      // The bar is enabled only if it is not already open. The Closed handler disables it again.
      if (!_scanner.IsOpenBar()) _scanner.EnableBar();
      m_nIDPolozVydej = 0;
      m_szEANZbozi = "";
      m_dsCisSkoda = new DataSet();
      CtiZbozi();
    }
    private void NastavVelikostFormulare()
    {
      FullScreen.StartFullScreen(this);
      // After full screen is applied the height drops by 20 pixels, e.g. 480 becomes 460.
      this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
    }
    //---------------------------------------------------------------------
    private void CtiZbozi()
    {
      // Fetches the current item from the service and fills the fields. On success it focuses
      // txtBox, which arms SendKod for the next scan.
      int nChyba;
      string szChybaPopis;
      string szBox; string szInfo; string szPozice;
      string szZbozi; string szNazev; string szJednotka;
      int nPocet;
      int nTypZbozi;
      try
      {

        nChyba = 999;
        szChybaPopis = "";
        szBox = "";
        szInfo = "";
        szPozice = "";
        szZbozi = "";
        szNazev = "";
        szJednotka = "";
        nPocet = 0;
        nTypZbozi = 0;
        m_bTestBoxu = false;
        m_szEANZbozi = "";

        // Passes 0 and an empty code as input. The item id comes back into m_nIDPolozVydej, and
        // the texts and count come back into the locals shown below.
        nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, 0, "", 0
                                                  , 3, 1, ref szInfo, ref m_nIDPolozVydej, ref szBox
                                                  , ref szPozice, ref szZbozi, ref szNazev, ref szChybaPopis
                                                , ref szJednotka, ref nPocet, ref nTypZbozi);
        if (nChyba != 0)
        {
          MessageBox.Show(cisChyba.GetErrText(nChyba));
          // Only error code 8 clears the form, which also closes the dialog through
          // butUlozit_Click. Any other code just shows its text and keeps the old field values.
          if (nChyba == 8)
          {
            ClearForm();
          }
        }
        else
        {
          lblInfoKos.Text = szInfo;
          txtPozice.Text = szPozice;
          txtBox.Text = szBox;
          txtZbozi.Text = szZbozi;
          txtNazev.Text = szNazev;
          txtPocet.Text = nPocet.ToString();
          txtJednotka.Text = szJednotka;
          txtBox.Focus();

        }
      }
      catch (Exception ex)
      {
        // Every exception shows two boxes: the raw message, then the fixed "no signal" warning.
        MessageBox.Show(ex.Message);
        MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                  "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
          MessageBoxDefaultButton.Button2);
      }
    }

    private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
    {
      try
      {
        // The bar stays disabled while the code is processed. The finally block re-enables it even
        // when SendKod throws.
        _scanner.DisableBar();
        SendKod(e.ScannerCode);
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                 "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
                                 MessageBoxDefaultButton.Button2);
      }
      finally
      {
        _scanner.EnableBar();
      }
    }

    private void SendKod(string kod)
    {
      string szChybaPopis;
      string szBox; string szInfo; string szPozice;
      string szZbozi; string szNazev; string szJednotka;
      int nPocet;
      int nTypZbozi;

      try
      {
        // Scans are ignored unless txtBox has focus, so a scan counts only right after an item is
        // loaded or after a wrong pallet.
        if (txtBox.Focused)
        {
          // Test cisla boxu, co by navazalo na zacatek vyskladnovani. Pokud neni tak se nebude testovat pritomnost boxu
          if (txtBox.Text == kod)
          {
            m_bTestBoxu = true;
            szChybaPopis = "";
            szBox = "";
            szInfo = "";
            szPozice = "";
            szZbozi = "";
            szNazev = "";
            szJednotka = "";
            nPocet = 0;
            nTypZbozi = 0;

            // First call sends the pallet code and the count from txtPocet, with empty text read
            // as 0. A count too long for int makes Convert.ToInt32 throw, and the catch below
            // reports it.
            int nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, m_nIDPolozVydej, txtBox.Text
                                                      , System.Convert.ToInt32(txtPocet.Text.Length > 0 ? txtPocet.Text : "0")
                                                      , 2, 1, ref szChybaPopis
                                                      , ref m_nIDPolozVydej, ref szBox, ref szInfo, ref szPozice, ref szZbozi
                                                      , ref szNazev, ref szJednotka, ref nPocet, ref nTypZbozi);

            if (nChyba == 0)
            {
              // Runs only after the first call succeeds. It sends the goods code from txtZbozi
              // with a count of 0.
              nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, m_nIDPolozVydej, txtZbozi.Text, 0
                                                      , 3, 1, ref szChybaPopis
                                                      , ref m_nIDPolozVydej, ref szBox, ref szInfo, ref szPozice, ref szZbozi
                                                      , ref szNazev, ref szJednotka, ref nPocet, ref nTypZbozi);
              if (nChyba == 0)
              {
                // Both calls succeeded, so the next item is fetched and the fields and focus are
                // reset by CtiZbozi.
                CtiZbozi();
              }
              else
              {
                _scanner.ErrorBeep();
                MessageBox.Show(cisChyba.GetErrText(nChyba));
                // A failure in either call beeps, shows the error text and clears the form, which
                // ends the dialog.
                ClearForm();
              }
            }
            else
            {
              _scanner.ErrorBeep();
              MessageBox.Show(cisChyba.GetErrText(nChyba));
              ClearForm();
            }
          }
          else
          {
            _scanner.ErrorBeep();
            // Repaints before the blocking message box, so the screen is up to date behind it.
            this.Refresh();
            MessageBox.Show("Špatné číslo palety!");
            txtBox.Focus();
          }
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                  "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
          MessageBoxDefaultButton.Button2);
      }
    }
    //----------------------------------------------------------------------
    private void butUlozit_Click(object sender, EventArgs e)
    {
      // Sends a call with item id 0 and empty code. Any error code is shown, then the dialog
      // result is set.
      try
      {
        string szChybaPopis;
        string szBox; string szInfo; string szPozice;
        string szZbozi; string szNazev; string szJednotka;
        int nPocet;
        int nTypZbozi;
        szChybaPopis = "";
        szBox = "";
        szInfo = "";
        szPozice = "";
        szZbozi = "";
        szNazev = "";
        szJednotka = "";
        nPocet = 0;
        nTypZbozi = 0;
        int nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, 0, ""
                                                  , 0, 0, 3, ref szChybaPopis
                                                  , ref m_nIDPolozVydej, ref szBox, ref szInfo, ref szPozice, ref szZbozi
                                                  , ref szNazev, ref szJednotka, ref nPocet, ref nTypZbozi);


        if (nChyba != 0)
        {

          MessageBox.Show(cisChyba.GetErrText(nChyba));
        }
        // OK is set even when nChyba is not 0, so a failed call still ends the dialog.
        DialogResult = DialogResult.OK;

      }
      catch (Exception ex)
      {
        // When the call throws, DialogResult is never set and the form stays open.
        MessageBox.Show(ex.Message);
        MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                  "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
          MessageBoxDefaultButton.Button2);
      }
    }
    //---------------------------------------------------------------------
    private void butPrerusit_Click(object sender, EventArgs e)
    {

      try
      {
        string szChybaPopis;
        string szBox; string szInfo; string szPozice;
        string szZbozi; string szNazev; string szJednotka;
        int nPocet;
        int nTypZbozi;
        szChybaPopis = "";
        szBox = "";
        szInfo = "";
        szPozice = "";
        szZbozi = "";
        szNazev = "";
        szJednotka = "";
        nPocet = 0;
        nTypZbozi = 0;
        int nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, 0, ""
                                                , 0, 0, 2, ref szChybaPopis
                                                , ref m_nIDPolozVydej, ref szBox, ref szInfo, ref szPozice, ref szZbozi
                                                , ref szNazev, ref szJednotka, ref nPocet, ref nTypZbozi);


        if (nChyba != 0)
        {
          MessageBox.Show(cisChyba.GetErrText(nChyba));
        }

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                  "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
          MessageBoxDefaultButton.Button2);
      }
      // Set outside the try block, so the dialog is cancelled even after an exception or an error
      // code.
      DialogResult = DialogResult.Cancel;
    }

    private void butNeni_Click(object sender, EventArgs e)
    {
      // Cteni na paletě dalsiho nevyskladnovaneho skladu
      int nPocetNevyskl;
      string szBox; string szInfo; string szPozice;
      string szZbozi; string szNazev; string szJednotka;
      int nPocet;
      int nTypZbozi;
      try
      {

        // Skips the current item: one call for the current item id, then a fetch of the next item,
        // as CtiZbozi does.
        nPocetNevyskl = 0;
        szBox = "";
        szInfo = "";
        szPozice = "";
        szZbozi = "";
        szNazev = "";
        szJednotka = "";
        nPocet = 0;
        nTypZbozi = 0;
        m_szEANZbozi = "";
        m_bTestBoxu = false;
        // kontrakuje se nepouzity pocet

        int nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, m_nIDPolozVydej, ""
                                                  , 0, 2, 1, ref szBox
                                                  , ref nPocetNevyskl, ref szBox, ref szInfo, ref szPozice, ref szZbozi
                                                  , ref szNazev, ref szJednotka, ref nPocet, ref nTypZbozi);

        // On failure focus goes to txtPocet and the current fields stay as they are.
        if (nChyba != 0)
        {
          _scanner.ErrorBeep();
          MessageBox.Show(cisChyba.GetErrText(nChyba));
          txtPocet.Focus();
        }
        else
        {
          // Same fetch as CtiZbozi, with item id 0 and an empty code. The new item id comes back
          // into m_nIDPolozVydej.
          nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, 0, ""
                                                    , 0, 3, 1, ref szInfo
                                                    , ref m_nIDPolozVydej, ref szBox, ref szPozice, ref szZbozi, ref szNazev
                                                    , ref szJednotka, ref szJednotka, ref nPocet, ref nTypZbozi);


          if (nChyba == 0)
          {
            lblInfoKos.Text = szInfo;
            txtPozice.Text = szPozice;
            txtBox.Text = szBox;
            txtZbozi.Text = szZbozi;
            txtNazev.Text = szNazev;
            txtPocet.Text = nPocet.ToString();
            txtJednotka.Text = szJednotka;
            // Focus goes to txtBox, so the next scan is checked against the pallet.
            txtBox.Focus();
          }
          else
          {
            // As in CtiZbozi, code 8 clears the form and closes the dialog. Other codes leave the
            // form open with focus on txtPozice.
            if (nChyba == 8)
            {
              MessageBox.Show(cisChyba.GetErrText(nChyba));
              ClearForm();
            }
            else
            {
              MessageBox.Show(cisChyba.GetErrText(nChyba));
              txtPozice.Focus();
            }
          }
        }

      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                  "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
          MessageBoxDefaultButton.Button2);
      }
    }

    private void butDalsi_Click(object sender, EventArgs e)
    {

      try
      {
        string szChybaPopis;
        string szBox; string szInfo; string szPozice;
        string szZbozi; string szNazev; string szJednotka;
        int nPocet;
        int nTypZbozi;
        szChybaPopis = "";
        szBox = "";
        szInfo = "";
        szPozice = "";
        szZbozi = "";
        szNazev = "";
        szJednotka = "";
        nPocet = 0;
        nTypZbozi = 0;
        // Sends the current item id with an empty code and a count of 0. It reloads through
        // CtiZbozi only when the call returns 0.
        int nChyba = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser, nIDBht, nIDTask, m_nIDPolozVydej, ""
                                                 , 0, 4, 1, ref szChybaPopis
                                                 , ref m_nIDPolozVydej, ref szBox, ref szInfo, ref szPozice, ref szZbozi
                                                 , ref szNazev, ref szJednotka, ref nPocet, ref nTypZbozi);


        if (nChyba != 0)
        {
          MessageBox.Show(cisChyba.GetErrText(nChyba));
        }
        else
          CtiZbozi();
      }
      catch (Exception ex)
      {
        MessageBox.Show(ex.Message);
        MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                                  "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Warning,
          MessageBoxDefaultButton.Button2);
      }
    }

    private void RegisterEventScanner()
    {
      this._scanner.Done += new ActionReadScannerCodeHandler(this._scanner_Done);
    }

    private void UnRegisterEventScanner()
    {
      // A new delegate for the same target and method counts as equal, so this removes the handler
      // attached in RegisterEventScanner.
      this._scanner.Done -= new ActionReadScannerCodeHandler(this._scanner_Done);
    }

    private void FrmVyskladEANKus_Big_Closed(object sender, EventArgs e)
    {
      // Disables the bar only if it is open, then detaches the handler so a closed form gets no
      // more scans.
      if (_scanner.IsOpenBar()) _scanner.DisableBar();
      UnRegisterEventScanner();
    }
  }
}

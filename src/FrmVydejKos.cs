/*
 * Runs the item-by-item issue step for one task. The first scan of an item code is checked with
 * the EAN web service and fills the item fields; the count is typed in; a second scan of the same
 * code books that count. The caller passes in the scanner, both web service clients and the task
 * context through the constructor and public properties before ShowDialog. Which step a scan
 * performs depends on whether the code box or the count box has focus. The digit keys 0, 1 and 2
 * clear the form, interrupt with Cancel, or save; a successful save closes the dialog with OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevTerminal.Library;
using NERO.WindowsCE.Interop;
using System.Globalization;
using Scanner.InterfaceDevice;
using CallWebServicesProject;
namespace ObdeDor
{
/// <summary>
/// Popis pro FrmVydejKos.
/// </summary>
public class FrmVydejKos : System.Windows.Forms.Form
  {
  /// <summary>
  /// Item code sent with every BHT_Kont_Vyd_EAN call, including interrupt and save; a failed first
  /// check resets it to m_szEANZbozi, so it holds the last accepted code. Starts as an empty
  /// string.
  /// </summary>
  private string m_szCarKod;
  private string m_szHeslo;
  private string m_szUser;
  private int m_nIDUser;
  private int m_nIDBht;
  private int m_nIDTask;
  private int m_nTyp;
  private string m_szSluzba;
  private string m_szIPAdresa;
  /// <summary>
  /// Turns a non-zero web service result into the message text shown to the user, through
  /// GetErrText.
  /// </summary>
  private DevTerminal.Library.CisChyba m_cisChyba;
  private System.Windows.Forms.Label label6;
  private System.Windows.Forms.Label label4;
  private System.Windows.Forms.Button butStorno;
  private System.Windows.Forms.Button butPrerusit;
  private System.Windows.Forms.TextBox txtCislo;
  private System.Windows.Forms.TextBox txtJednotka;
  private System.Windows.Forms.TextBox txtNazev;
  private System.Windows.Forms.TextBox txtPocet;
  private System.Windows.Forms.Label lblInfoKos;
  private System.Windows.Forms.Button butUlozit;
  /// <summary>
  /// Code of the last scan the service accepted in the first check; the confirming scan in the
  /// count step must equal it. Reset to an empty string on Load.
  /// </summary>
  private string m_szEANZbozi;
  /// <summary>
  /// The scanner and both web service clients come in through the constructor and are used as
  /// given.
  /// </summary>
  private CallWebServicesProject.EANKusWebService eanKusWS;
  private CallWebServicesProject.TerminalWebService terminalWS;
  private IScanner _scanner;
  private CultureInfo m_cultureInfo;   

  /// <summary>
  /// m_nIDTask stays 0 until the caller sets nIDTask. The scan handler is attached here and
  /// detached in FrmVydejKos_Closed, so an instance keeps receiving scans until it is closed.
  /// </summary>
  public FrmVydejKos(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
    {
    m_nIDTask = 0;
    m_szCarKod = "";
    m_cisChyba = new DevTerminal.Library.CisChyba();
    InitializeComponent();
    terminalWS = terminalWebService;
    eanKusWS = eanKusWebService;
    _scanner = scanner;
    RegisterEventScanner();
    }
  private void InitializeComponent()
    {
    this.txtCislo = new System.Windows.Forms.TextBox();
    this.txtJednotka = new System.Windows.Forms.TextBox();
    this.label6 = new System.Windows.Forms.Label();
    this.label4 = new System.Windows.Forms.Label();
    this.butPrerusit = new System.Windows.Forms.Button();
    this.butStorno = new System.Windows.Forms.Button();
    this.txtNazev = new System.Windows.Forms.TextBox();
    this.txtPocet = new System.Windows.Forms.TextBox();
    this.lblInfoKos = new System.Windows.Forms.Label();
    this.butUlozit = new System.Windows.Forms.Button();
    this.SuspendLayout();
    // 
    // txtCislo
    // 
    this.txtCislo.AcceptsTab = true;
    this.txtCislo.Location = new System.Drawing.Point(56, 140);
    this.txtCislo.Name = "txtCislo";
    this.txtCislo.ReadOnly = true;
    this.txtCislo.Size = new System.Drawing.Size(175, 23);
    this.txtCislo.TabIndex = 4;
    // 
    // txtJednotka
    // 
    this.txtJednotka.AcceptsTab = true;
    this.txtJednotka.Enabled = false;
    this.txtJednotka.Location = new System.Drawing.Point(204, 190);
    this.txtJednotka.Name = "txtJednotka";
    this.txtJednotka.ReadOnly = true;
    this.txtJednotka.Size = new System.Drawing.Size(28, 23);
    this.txtJednotka.TabIndex = 7;
    // 
    // label6
    // 
    this.label6.Location = new System.Drawing.Point(3, 144);
    this.label6.Name = "label6";
    this.label6.Size = new System.Drawing.Size(47, 17);
    this.label6.Text = "Zboží";
    // 
    // label4
    // 
    this.label4.Location = new System.Drawing.Point(3, 194);
    this.label4.Name = "label4";
    this.label4.Size = new System.Drawing.Size(38, 16);
    this.label4.Text = "Počet";
    // 
    // butPrerusit
    // 
    this.butPrerusit.Location = new System.Drawing.Point(81, 219);
    this.butPrerusit.Name = "butPrerusit";
    this.butPrerusit.Size = new System.Drawing.Size(74, 41);
    this.butPrerusit.TabIndex = 8;
    this.butPrerusit.Text = "&1 Přerušit";
    this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
    this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
    // 
    // butStorno
    // 
    this.butStorno.Location = new System.Drawing.Point(167, 219);
    this.butStorno.Name = "butStorno";
    this.butStorno.Size = new System.Drawing.Size(64, 41);
    this.butStorno.TabIndex = 9;
    this.butStorno.Text ="&0 Storno";
    this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
    this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
    //
    // txtNazev
    // 
    this.txtNazev.AcceptsTab = true;
    this.txtNazev.Location = new System.Drawing.Point(56, 164);
    this.txtNazev.Name = "txtNazev";
    this.txtNazev.ReadOnly = true;
    this.txtNazev.Size = new System.Drawing.Size(176, 23);
    this.txtNazev.TabIndex = 5; 
 	this.txtNazev.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress); 
    // 
    // txtPocet
    // 
    this.txtPocet.AcceptsTab = true;
    this.txtPocet.Location = new System.Drawing.Point(56, 190);
    this.txtPocet.Name = "txtPocet";
    this.txtPocet.Size = new System.Drawing.Size(132, 23);
    this.txtPocet.TabIndex = 6;
    this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress); 
    // 
    // lblInfoKos
    // 
    this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
    this.lblInfoKos.Location = new System.Drawing.Point(4, 2);
    this.lblInfoKos.Name = "lblInfoKos";
    this.lblInfoKos.Size = new System.Drawing.Size(228, 134);
    // 
    // butUlozit
    // 
    this.butUlozit.Location = new System.Drawing.Point(3, 219);
    this.butUlozit.Name = "butUlozit";
    this.butUlozit.Size = new System.Drawing.Size(64, 41);
    this.butUlozit.TabIndex = 0;
    this.butUlozit.Text ="&2 Uložit";
    this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
    // 
    // FrmVydejKos
    // 
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
    this.ClientSize = new System.Drawing.Size(234, 263);
    this.ControlBox = false;
    this.Controls.Add(this.butUlozit);
    this.Controls.Add(this.lblInfoKos);
    this.Controls.Add(this.label6);
    this.Controls.Add(this.label4);
    this.Controls.Add(this.txtCislo);
    this.Controls.Add(this.txtNazev);
    this.Controls.Add(this.txtPocet);
    this.Controls.Add(this.txtJednotka);
    this.Controls.Add(this.butPrerusit);
    this.Controls.Add(this.butStorno);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
    this.Name = "FrmVydejKos";
    this.Text = "Výdej";
    this.Load += new System.EventHandler(this.FrmVydejKos_Load);
    this.Closed += new System.EventHandler(this.FrmVydejKos_Closed);
    this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
    this.ResumeLayout(false);
  }

  /// <summary>
  /// Key handler shared by the buttons and by the name and count boxes. Enter on a button becomes
  /// that button's shortcut digit and goes to SetKey. Text box keys never reach SetKey, so digits
  /// typed into the count do not trigger shortcuts.
  /// </summary>
  private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
    Char chr = e.KeyChar;
    // Backspace (8) is left to the control, so it still deletes in the count box.
    if (chr == 8) return;
    // Keys other than Enter on a button fall through to SetKey unchanged, so pressing 0, 1 or 2
    // while a button has focus also fires a shortcut.
    if (chr == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
      {
      Button but = (Button) sender;
      if (but == butPrerusit) chr = '1'; else
      if (but == butStorno) chr = '0'; else
      if (but == butUlozit) chr = '2';
      }
    else
    if ( sender.GetType() == typeof(System.Windows.Forms.TextBox))
      {
      // Enter moves the focus from the code box to the name box, then to the count box, then to
      // the Přerušit button.
      if (chr == 13)
        {
        TextBox txt = (TextBox) sender;
        if (txt == txtCislo)
          {
          e.Handled = true;
          txtNazev.Focus();
          } else
        if (txt == txtNazev)
          {
          e.Handled = true;
          txtPocet.Focus();
          } else
        if (txt == txtPocet)
          {
          // Enter (13) is never a digit, so this test always passes: Enter in the count box always
          // moves focus to Přerušit without adding a character.
          if (char.IsDigit(e.KeyChar) == false) 
            {
            e.Handled = true;
            butPrerusit.Focus();
            }
          }
        }
      else
        {
        TextBox txt = (TextBox) sender;
        // Only digit keys are accepted in the count; any other typed key is swallowed, which keeps
        // txtPocet.Text to digits for Convert.ToInt32 in the scan handler.
        if (txt == txtPocet)
          {
          if (char.IsDigit(e.KeyChar) == false)
            {
            e.Handled = true;
            }
          }
        }
      return;
      }
    SetKey(chr,e);
    }

  /// <summary>
  /// Maps 0 to Storno (clear the form), 1 to Přerušit (interrupt and close with Cancel) and 2 to
  /// Uložit (save). Focus moves to the button before its click handler runs; any other character is
  /// left unhandled.
  /// </summary>
  public void SetKey(char cText, KeyPressEventArgs e)
    {
    switch (cText)
      {
      case '0' :
        this.butStorno.Focus();
        butStorno_Click(butStorno,e);
        e.Handled = true;
        break;
      case '1' :
        this.butPrerusit.Focus();
        butPrerusit_Click(butPrerusit,e);
        e.Handled = true;
        break;
      case '2' :
        this.butUlozit.Focus();
        butUlozit_Click(butUlozit,e);
        e.Handled = true;
        break;
      }
    }

  /// <summary>
  /// Form-level key handler; it passes the key straight to SetKey without the text box filtering of
  /// but_KeyPress.
  /// </summary>
  private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
    Char chr = e.KeyChar;
    SetKey(chr,e);
    }

  public string szSluzba 
    {
    get { return this.m_szSluzba; }
    set { this.m_szSluzba = value; }
    }
  public string szUser 
    {
    get { return this.m_szUser; }
    set { this.m_szUser = value; }
    }
  /// <summary>
  /// nIDUser, nIDBht and nIDTask are the first three arguments of every BHT_Kont_Vyd_EAN call in
  /// this form.
  /// </summary>
  public int nIDUser 
    {
    get { return this.m_nIDUser; }
    set { this.m_nIDUser = value; }
    }
  public int nIDBht 
    {
    get { return this.m_nIDBht; }
    set { this.m_nIDBht = value; }
    }
  public int nTyp 
    {
    get { return this.m_nTyp; }
    set { this.m_nTyp = value; }
    }
  public string szIPAdresa 
    {
    get { return this.m_szIPAdresa; }
    set { this.m_szIPAdresa = value; }
    }
  public string szHeslo 
    {
    get { return this.m_szHeslo; }
    set { this.m_szHeslo = value; }
    }
  public int nIDTask 
    {
    get { return this.m_nIDTask; }
    set { this.m_nIDTask = value; }
    }
  public DevTerminal.Library.CisChyba cisChyba 
    {
    get { return this.m_cisChyba; }
    }
  /// <summary>
  /// Reads and writes the message label directly; the scan handler also overwrites the label with
  /// the service's info text.
  /// </summary>
  public string szInfo 
    {
    get { return this.lblInfoKos.Text; }
    set { this.lblInfoKos.Text = value; }
    }

  public CultureInfo CultureInfo
    {
    get
      {
      return this.m_cultureInfo;
      }
    set
      {
      this.m_cultureInfo = value;
      }
    }

  /// <summary>
  /// Makes the form full screen and enables the scanner bar if it is not already open. It then
  /// starts in the code step, with focus on txtCislo and no accepted code.
  /// </summary>
  private void FrmVydejKos_Load(object sender, System.EventArgs e)
    {
    NastavVelikostFormulare();
    if (_scanner.IsOpenBar() == false)
      _scanner.EnableBar();
    this.txtPocet.Text = "";
    this.txtCislo.Focus();
    this.m_szEANZbozi = "";
    }

  /// <summary>
  /// tady se prekresli cele okno
  /// </summary>
  private void NastavVelikostFormulare()
    {
    FullScreen.StartFullScreen(this);
    // Keeps the width and takes 20 pixels off the full-screen height; if full screen gives a
    // height of 320, the form ends 300 tall.
    this.Size = new Size(this.Size.Width, this.Size.Height -20);
    }

  /// <summary>
  /// Handles one scan in two steps chosen by focus. In the code box the scan is checked and the
  /// item shown; in the count box the same code scanned again books the typed count. A scan while
  /// any other control has focus only switches the bar off and on again.
  /// </summary>
  private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
    {
    try
      {
      // The bar stays off while the web service call runs, so no second scan arrives mid-request.
      // The finally block turns it back on for every path, including early returns and exceptions.
      _scanner.DisableBar();
      int nRet = 0;
      string szInfo = "";
      string szCislo = "";
      string szNazev = "";
      string szText = "";
      string szJednotka = "";
      int nCislo = 0;
      if (txtCislo.Focused)
        {
        m_szCarKod = e.ScannerCode;
        // First check: count 0 with the arguments 1 and 0; its outputs fill the info label and the
        // item fields.
        nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser,
                                         nIDBht,
                                         nIDTask,
                                         m_szCarKod,
                                         0,
                                         1,0,
                                         ref szInfo,
                                         ref szCislo,
                                         ref szNazev,
                                         ref szText,
                                         ref szJednotka,
                                         ref nCislo
                                          );
        if (nRet != 0)
          {
          // The item code stays the one checked last, which a confirming scan books.
          m_szCarKod = m_szEANZbozi;
          MessageBox.Show(cisChyba.GetErrText(nRet));
          txtCislo.Focus();
          return;
          }
        lblInfoKos.Text = szInfo;
        txtCislo.Text = szCislo;
        txtNazev.Text = szNazev;
        txtJednotka.Text = szJednotka;
        txtPocet.Text = "";
        txtPocet.Focus();
        // Stored only after a successful check, so the count step can compare the confirming scan
        // against it.
        m_szEANZbozi = e.ScannerCode;
        // -----------------------
        }
      else 
      if (txtPocet.Focused)
        {
        // An empty count stops the step with a message, and nothing is sent.
        if (txtPocet.Text.Length > 0)
          {
          // The confirming scan must repeat the accepted code exactly; a different code is
          // rejected and the typed count stays.
          if (m_szEANZbozi != e.ScannerCode)
            {
            MessageBox.Show("Neznámý řetězec!");
            txtPocet.Focus();
            return;
            }

            // Books the typed count with the arguments 2 and 1. The length test is already true
            // here, so the text is always converted; a count too large for Int32 throws and ends
            // in the catch block.
            nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser,
                                     nIDBht,
                                     nIDTask,
                                     m_szCarKod,
                                     System.Convert.ToInt32(txtPocet.Text.Length > 0 ? txtPocet.Text : "0"),
                                     2, // zadam pocet
                                     1, // provede kontrolu a ulozeni
                                     ref szInfo,
                                     ref szCislo,
                                     ref szNazev,
                                     ref szText,
                                     ref szJednotka,
                                     ref nCislo);
            // Result 10 asks the user to confirm, with No as the default button. Yes repeats the
            // call with 3 in place of 2; No keeps the count box focused for another try.
            if (nRet == 10)
              {
              DialogResult dr;
              dr = MessageBox.Show(cisChyba.GetErrText(nRet),
                "Kotrola výdejky",
                MessageBoxButtons.YesNo,
                MessageBoxIcon.Exclamation,
                MessageBoxDefaultButton.Button2);
              if (dr == DialogResult.Yes)
                {
                nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser,
                                           nIDBht,
                                           nIDTask,
                                           m_szCarKod,
                                           System.Convert.ToInt32(txtPocet.Text.Length > 0 ? txtPocet.Text : "0"),
                                           3, // challenge na zadavani castecneho mnozstvi
                                           1,
                                           ref szInfo,
                                           ref szCislo,
                                           ref szNazev,
                                           ref szText,
                                           ref szJednotka,
                                           ref nCislo);
                if (nRet != 0)
                  {
                  MessageBox.Show(cisChyba.GetErrText(nRet));
                  txtPocet.Focus();
                  return;
                  }
                else
                  {
                  // On success the form returns to the code step for the next item, and the label
                  // shows the service's info text.
                  ClearForm();
                  lblInfoKos.Text = szInfo;
                  return;
                  }
                }
              else txtPocet.Focus();
              }
            else
            if (nRet != 0)
              {
              MessageBox.Show(cisChyba.GetErrText(nRet));
              txtPocet.Focus();
              return;
              }
            else
              {
              ClearForm();
              lblInfoKos.Text = szInfo;
              }
          }
        else
          {
          MessageBox.Show("Není zadán počet!");
          txtPocet.Focus();
          }
        }
      }
    catch (System.Exception ex)
      {
      // Any exception, including a failed service call, shows its message and then the no-signal
      // message; the form stays in its current step.
      MessageBox.Show(ex.Message);
      MessageBox.Show(@"Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    finally
      { _scanner.EnableBar(); }
    }

  /// <summary>
  /// Returns to the code step: clears the four item fields and focuses txtCislo, leaving the info
  /// label and m_szCarKod as they were.
  /// </summary>
  private void ClearForm()
    {
    this.txtCislo.Text = "";
    this.txtNazev.Text = "";
    this.txtPocet.Text = "";
    this.txtJednotka.Text = "";
    this.txtCislo.Focus();
    }

  /// <summary>
  /// Interrupt: sends m_szCarKod with count 0 and the arguments 0 and 2. An error message is shown,
  /// but the dialog closes with Cancel whether the call succeeded, failed or threw.
  /// </summary>
  private void butPrerusit_Click(object sender, System.EventArgs e)
    {
    int nRet = 999;
    string szInfo = "";
    string szCislo = "";
    string szNazev = "";
    string szText = "";
    string szJednotka = "";
    int nCislo = 0;
    try
      {
      nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser,
                                       nIDBht,
                                       nIDTask,
                                       m_szCarKod,
                                       0, // start cislo nevyuzivam ale nesmi byt prazdne
                                       0, // stornuji, neco mohl menit ale ted uz nechci
                                       2, // prerusim
                                       ref szInfo,
                                       ref szCislo,
                                       ref szNazev,
                                       ref szText,
                                       ref szJednotka,
                                       ref nCislo);
      if (nRet != 0)
        {
        MessageBox.Show(cisChyba.GetErrText(nRet));
        }
      }
      // -----------------------
    catch (System.Exception ex)
      {
      MessageBox.Show(@"Zachycena chyba: " + ex.Message, @"!!! Chyba !!!");
      }
    // Setting DialogResult on the modal form closes it once this handler returns.
    DialogResult = DialogResult.Cancel;
    }

  /// <summary>
  /// Clears the fields locally; no service call is made and the dialog stays open.
  /// </summary>
  private void butStorno_Click(object sender, System.EventArgs e)
    {
    ClearForm();
    }

  /// <summary>
  /// Save: sends count 0 with the arguments 0 and 3. Result 45 asks for confirmation, with No as
  /// the default. Yes repeats the call with 4 and then closes with OK even if that second call
  /// returns an error; No leaves the dialog open.
  /// </summary>
  private void butUlozit_Click(object sender, System.EventArgs e)
    {
    int nRet = 999;
    string szInfo = "";
    string szCislo = "";
    string szNazev = "";
    string szText = "";
    string szJednotka = "";
    int nCislo = 0;
    try
      {
      nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser,
                                       nIDBht,
                                       nIDTask,
                                       m_szCarKod,
                                       0, // start cislo nevyuzivam ale nesmi byt prazdne
                                       0, // nic nemenim
                                       3, // ulozim
                                       ref szInfo,
                                       ref szCislo,
                                       ref szNazev,
                                       ref szText,
                                       ref szJednotka,
                                       ref nCislo);
      if (nRet == 45)
        {
        DialogResult dr;
        dr = MessageBox.Show(cisChyba.GetErrText(nRet),
          "Výdej",
          MessageBoxButtons.YesNo,
          MessageBoxIcon.Exclamation,
          MessageBoxDefaultButton.Button2);
        if (dr == DialogResult.Yes)
          {
          nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser,
                                         nIDBht,
                                         nIDTask,
                                         m_szCarKod,
                                           0, // start cislo nevyuzivam ale nesmi byt prazdne
                                           0, // nic nechci zadavat
                                           4, // chci ulozit s vynuceni i prazdneho mnozstvi
                                         ref szInfo,
                                         ref szCislo,
                                         ref szNazev,
                                         ref szText,
                                         ref szJednotka,
                                         ref nCislo);
          if (nRet != 0)
            {
            MessageBox.Show(cisChyba.GetErrText(nRet));
            }
          // Also reached after the error message, so a confirmed forced save always ends the
          // dialog.
          DialogResult = DialogResult.OK;
          }
        }
        else
        if (nRet != 0)
          {
            MessageBox.Show(cisChyba.GetErrText(nRet));
          }
          else
          {
            // A plain successful save closes the dialog with OK; a non-zero result keeps the
            // dialog open.
            DialogResult = DialogResult.OK;
          }
      // Runs after every non-throwing outcome, including when the dialog is about to close.
      this.butUlozit.Focus();
      }
      // -----------------------
    catch (System.Exception ex)
    {
      // An exception leaves the dialog open after the two messages.
      MessageBox.Show(ex.Message);
      MessageBox.Show(@"Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
      }
    }

  /// <summary>
  /// The handler is attached through a new delegate. Removal in UnRegisterEventScanner still works,
  /// because delegates with the same target and method compare equal.
  /// </summary>
  private void RegisterEventScanner()
    {
    _scanner.Done +=
      new ActionReadScannerCodeHandler(_scanner_Done);
    }

  private void UnRegisterEventScanner()
    {
    _scanner.Done -=
      new ActionReadScannerCodeHandler(_scanner_Done);
    }

  /// <summary>
  /// Turns the bar off only if it is open, then detaches this form's handler; the scanner's own
  /// RegisteredEventScanner registration is not undone here.
  /// </summary>
  private void FrmVydejKos_Closed(object sender, System.EventArgs e)
    {
    if (_scanner.IsOpenBar())
      _scanner.DisableBar();
    UnRegisterEventScanner();
    }
  }
}

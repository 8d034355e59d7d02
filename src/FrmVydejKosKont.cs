/*
 * Opens the issue work for a scanned document. On load it checks its own version against the
 * terminal web service; each scan is then sent to the EAN web service to look up the document and
 * open the matching item dialog. With nTyp 20 the scan goes through BHT_Vyskl_EAN and opens
 * FrmVyskladEANKus; any other type goes through BHT_Kont_Vyd_EAN and opens FrmVydejKos. Each
 * dialog gets the task ID the service returns. This form creates the scanner and both web service
 * clients itself and passes them down, and while a child dialog is open it detaches its own scan
 * handler.
 */
using System;
using System.Reflection;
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
/// Popis pro FrmVydejKosKont.
/// </summary>
public class FrmVydejKosKont : System.Windows.Forms.Form
  {
  /// <summary>
  /// Holds the last scanned document code; it is sent to the service and shown in txtVydejka.
  /// </summary>
  private string m_szCarKod;
  private string m_szHeslo;
  private string m_szUser;
  private int m_nIDUser;
  private int m_nIDBht;
  /// <summary>
  /// Set to 0 in the constructor and not changed anywhere in this class, so every lookup sends task
  /// 0; the task for the child dialog comes back from the service instead.
  /// </summary>
  private int m_nIDTask;
  private int m_nTyp;
  private string m_szSluzba;
  private string m_szIPAdresa;
  private DevTerminal.Library.CisChyba m_cisChyba;
  private System.Windows.Forms.Label label1;
  private System.Windows.Forms.Button butStorno;

  private System.Windows.Forms.Label lblInfoKos;
  private System.Windows.Forms.TextBox txtVydejka;
  private DevTerminal.Library.ValidVersion m_ValidVersion;
  private CallWebServicesProject.EANKusWebService eanKusWS;
  private CallWebServicesProject.TerminalWebService terminalWS;
  private IScanner _scanner;
  private CultureInfo m_cultureInfo;

  /// <summary>
  /// This form creates the scanner itself and registers it with RegisteredEventScanner;
  /// FrmVydejKosKont_Closed undoes both that registration and the Done handler.
  /// </summary>
  public FrmVydejKosKont()
    {
    m_nIDTask = 0;
    m_szCarKod = "";
    m_cisChyba = new DevTerminal.Library.CisChyba();
    // 
    // Povinný návrhový bod pro podporu sady Windows Forms
    //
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
    this.butStorno.Location = new System.Drawing.Point(148, 227);
    this.butStorno.Name = "butStorno";
    this.butStorno.Size = new System.Drawing.Size(83, 33);
    this.butStorno.TabIndex = 3;
    this.butStorno.Text ="&0 Storno";
    this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
    this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
    //
    // label1
    // 
    this.label1.Location = new System.Drawing.Point(4, 104);
    this.label1.Name = "label1";
    this.label1.Size = new System.Drawing.Size(89, 16);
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
    // FrmVydejKosKont
    // 
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
    this.ClientSize = new System.Drawing.Size(234, 263);
    this.ControlBox = false;
    this.Controls.Add(this.label1);
    this.Controls.Add(this.lblInfoKos);
    this.Controls.Add(this.txtVydejka);
    this.Controls.Add(this.butStorno);
    this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
    this.Name = "FrmVydejKosKont";
    this.Text = "Vyskladnění EAN";
    this.Load += new System.EventHandler(this.FrmVydejKosKont_Load);
    this.Closed += new System.EventHandler(this.FrmVydejKosKont_Closed);
    this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
    this.ResumeLayout(false);
    }

  /// <summary>
  /// Enter on Storno becomes the 0 shortcut. Enter in txtVydejka is swallowed and keeps the focus
  /// there, and other text box keys never reach SetKey.
  /// </summary>
  private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {
    Char chr = e.KeyChar;
    if (chr == 8) return;
    if (chr == 13 && sender.GetType() == typeof(System.Windows.Forms.Button))
      {
      Button but = (Button) sender;
      if (but == butStorno) chr = '0';
      }
    else
      if ( sender.GetType() == typeof(System.Windows.Forms.TextBox))
      {
      if (chr == 13)
        { 
        TextBox txt = (TextBox) sender;
        if (txt == txtVydejka)
          {
          e.Handled = true;
          txtVydejka.Focus();
          }
        }        
      return;
      }
    SetKey(chr,e);
    }

  /// <summary>
  /// 0 is the only shortcut here: it focuses Storno and closes the form.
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
      }
    }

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
  public DevTerminal.Library.CisChyba cisChyba 
    {
    get { return this.m_cisChyba; }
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
  /// szIPAdresa and szSluzba must be set before the form is shown, because both web service clients
  /// are built from them here.
  /// </summary>
  private void FrmVydejKosKont_Load(object sender, System.EventArgs e)
    {
    try
      {
      NastavVelikostFormulare();
      terminalWS = new CallWebServicesProject.TerminalWebService();
      terminalWS.IPAdress = m_szIPAdresa;
      terminalWS.ServiceName = m_szSluzba;
      terminalWS.InitializeWebService();

      eanKusWS = new CallWebServicesProject.EANKusWebService();
      eanKusWS.IPAdress = m_szIPAdresa;
      eanKusWS.ServiceName = m_szSluzba;
      eanKusWS.InitializeWebService();

      m_ValidVersion = new ValidVersion(terminalWS);
      // Results EQUAL and GREAT let the form open; any other version-check result closes it with Cancel.
      int retval = m_ValidVersion.CheckVersion(Assembly.GetExecutingAssembly());
      if (retval != (int)ValidVersion.CHECK.EQUAL && retval != (int)ValidVersion.CHECK.GREAT)
        {
        DialogResult = DialogResult.Cancel;
        Close();
        return;
        }

      // nTyp 20 appends the vyskladnění wording to the title and, in the scan handler, selects the
      // BHT_Vyskl_EAN path.
      if (m_nTyp == 20) this.Text += " vyskladnění";
      else this.Text += " výdejka"; 
      this.txtVydejka.Focus();
      // The bar is enabled only after the clients and the version check are in place; if anything
      // above throws, it stays off.
      _scanner.EnableBar();
      }
    catch (System.Exception ex)
      {
      // Any failure while building the clients or checking the version closes the form after two
      // messages.
      MessageBox.Show(ex.Message);
      MessageBox.Show(@"Nelze otevřít dialog, protože není signál!!", "CHYBA SPOJENÍ",
        MessageBoxButtons.OK,
        MessageBoxIcon.Exclamation,
        MessageBoxDefaultButton.Button2);
      Close();
      }
    }

  /// <summary>
  /// tady se prekresli cele okno
  /// </summary>
  private void NastavVelikostFormulare()
    {
    FullScreen.StartFullScreen(this);
    // Full screen, then the height reduced by 20 pixels with the width kept.
    this.Size = new Size(this.Size.Width, this.Size.Height -20);
    }

  /// <summary>
  /// Looks up the scanned document and, on success, opens the item dialog modally from inside this
  /// handler. ShowDialog blocks until that dialog closes, so the finally block re-enables the bar
  /// only after the child is gone.
  /// </summary>
  private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
    {
    try
      {
      _scanner.DisableBar();
      this.m_szCarKod = e.ScannerCode;
      if (m_nTyp == 20)
        {
        int nRet = 999;
        string szInfo = "";
        string szPaleta = "";
        string szPozice = "";
        string szZbozi = "";
        string szNazev = "";
        string szText = "";
        string szJednotka = "";
        int nPocet = 999;
        int cislo_vyskl = 0;
        int nIDRadek = 0;
        // Passes 0 for the delivery note and the start serial number, with 5 and 1 as the call and
        // paging arguments; on success cislo_vyskl receives the task ID for the child dialog.
        nRet = eanKusWS.WebServicesEAN.BHT_Vyskl_EAN(nIDUser,
                                       nIDBht,
                                       m_nIDTask,
                                       0, // dodaci list
                                       m_szCarKod,
                                       0, // start seriove cislo
                                       5, // call
                                       1, // operace slouzici pro paging u sarzi
                                       ref szInfo,
                                       ref nIDRadek,
                                       ref szPaleta,
                                       ref szPozice,
                                       ref szZbozi,
                                       ref szNazev,
                                       ref szText,
                                       ref szJednotka,
                                       ref nPocet,
                                       ref cislo_vyskl); // ID task 
        if (nRet != 0)
          {
          MessageBox.Show(cisChyba.GetErrText(nRet));
          // A failed lookup clears the label and the code box and stays on this form.
          ClearForm();
          }
        else
          {
          this.txtVydejka.Text = m_szCarKod;
          this.txtVydejka.Focus();
          CallVyskladneni(cislo_vyskl);
          }
        }
      else
        {
        int nRet = 999;
        string szInfo = "";
        string szCislo = "";
        string szNazev = "";
        string szText = "";
        string szJednotka = "";
        int cislo_vyskl = 0;
        // Same lookup for an issue document, with the arguments 4 and 1; the last ref argument
        // returns the task ID handed to FrmVydejKos.
        nRet = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser,
                                         nIDBht,
                                         m_nIDTask,
                                         m_szCarKod,
                                         0, // start cislo nevyuzivam ale nesmi byt prazdne
                                         4, // call menu vyskladneni
                                         1, // operace slouzici pro paging u sarzi cviklo
                                         ref szInfo,
                                         ref szCislo,
                                         ref szNazev,
                                         ref szText,
                                         ref szJednotka,
                                         ref cislo_vyskl); // ID task
        if (nRet != 0)
          {
          MessageBox.Show(cisChyba.GetErrText(nRet));
          ClearForm();
          }
        else
          {
          this.txtVydejka.Text = m_szCarKod;
          this.txtVydejka.Focus();
          CallVydejka(cislo_vyskl);
          }
        }
      }
    catch (System.Exception ex)
      {
      MessageBox.Show(ex.Message);
      MessageBox.Show(@"Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ",
        MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);

      }
    finally 
      { _scanner.EnableBar(); }
    }
  /// <summary>
  /// Detaches this form's handler while the child runs, because the child attaches its own handler
  /// to the same scanner and both would react to each scan. The handler is re-attached after the
  /// child closes and is disposed.
  /// </summary>
  private void CallVydejka(int nIDTaskOut)
    {
    UnRegisterEventScanner();
    // The child gets this form's scanner and clients plus the context values. Its nIDTask is the
    // ID the service returned, not m_nIDTask.
    FrmVydejKos dlg = new FrmVydejKos(_scanner,eanKusWS,terminalWS);
    dlg.szUser = szUser;
    dlg.szSluzba = szSluzba;
    dlg.szHeslo = szHeslo;
    dlg.szIPAdresa = szIPAdresa;
    dlg.nIDUser = nIDUser;
    dlg.nTyp = nTyp;
    dlg.nIDBht = nIDBht;
    dlg.nIDTask = nIDTaskOut;
    dlg.szInfo = "";
    dlg.ShowDialog();
    dlg.Dispose();
    RegisterEventScanner();
    }

  /// <summary>
  /// Same hand-over as CallVydejka, but it opens FrmVyskladEANKus.
  /// </summary>
  private void CallVyskladneni(int nIDTaskOut)
    {
    UnRegisterEventScanner();
    FrmVyskladEANKus dlg = new FrmVyskladEANKus(_scanner,eanKusWS,terminalWS);
    dlg.szUser = szUser;
    dlg.szSluzba = szSluzba;
    dlg.szHeslo = szHeslo;
    dlg.szIPAdresa = szIPAdresa;
    dlg.nIDUser = nIDUser;
    dlg.nTyp = nTyp;
    dlg.nIDBht = nIDBht;
    dlg.nIDTask = nIDTaskOut;
    dlg.szInfo = "";
    dlg.ShowDialog();
    dlg.Dispose();
    RegisterEventScanner();
    }

  private void ClearForm()
    {
    this.lblInfoKos.Text = "";
    this.txtVydejka.Text = "";
    this.txtVydejka.Focus();
    }

  /// <summary>
  /// Closes without setting DialogResult; FrmVydejKosKont_Closed then turns the scanner bar off.
  /// </summary>
  private void butStorno_Click(object sender, System.EventArgs e)
    {
    Close();
    }

  private void FrmVydejKosKont_Closed(object sender, System.EventArgs e)
    {
    // Unlike FrmVydejKos, it turns the bar off without checking IsOpenBar first, then undoes the
    // constructor's RegisteredEventScanner call.
    _scanner.DisableBar();
    _scanner.UnRegisteredEventScanner();
    UnRegisterEventScanner();
    }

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
  }
}

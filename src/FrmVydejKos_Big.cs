/*
 * Runs an issue screen on a scanner terminal that checks items out against a task. Every step
 * calls BHT_Kont_Vyd_EAN on eanKusWS, passing nIDUser, nIDBht and nIDTask, so these public
 * properties need values before the first scan. Scanning with txtCislo focused checks the item and
 * moves focus to txtPocet. A second scan of the same code with a count entered books it. Keys 0, 1
 * and 2 run Storno, Přerušit and Uložit through SetKey. The scanner Done handler is subscribed in
 * the constructor and removed on Closed.
 */
using System;

using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevTerminal.Library;
using CallWebServicesProject;
using Scanner.InterfaceDevice;


namespace ObdeDor
{
	/// <summary>
	/// Summary description for FrmVydejKos_Big.
	/// </summary>
	public class FrmVydejKos_Big : System.Windows.Forms.Form
	{
		private string m_szCarKod;
		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		private int m_nIDTask;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;
		private CisChyba m_cisChyba;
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
		private EANKusWebService eanKusWS;
		private TerminalWebService terminalWS;
		private IScanner _scanner;
		private System.Globalization.CultureInfo m_cultureInfo;

		/// <summary>
		/// The web service fields are assigned before RegisterEventScanner, because _scanner_Done
		/// uses eanKusWS as soon as a scan arrives.
		/// </summary>
		public FrmVydejKos_Big(IScanner scanner, EANKusWebService eanKusWebService, TerminalWebService terminalWebService)
		{
			//
			// Required for Windows Form Designer support
			//
			m_nIDTask = 0;
			// Starts empty, so pressing Přerušit or Uložit before any accepted scan sends an empty
			// code to the service.
			m_szCarKod = "";
			m_cisChyba = new CisChyba();
			InitializeComponent();

			// Proměnné webservices. Musejí být před scannerem
			terminalWS  = terminalWebService; 
			eanKusWS    = eanKusWebService; 

			// INIT SCANNERU
			_scanner = scanner;
			RegisterEventScanner();
		}


		#region Windows Form Designer generated code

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

			//////////////////////////////////////////
			// txtCislo
			this.txtCislo.AcceptsTab = true;
			this.txtCislo.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.txtCislo.Location = new System.Drawing.Point(186, 144);
			this.txtCislo.Name = "txtCislo";
			this.txtCislo.ReadOnly = true;
			this.txtCislo.Size = new System.Drawing.Size(347, 31);
			this.txtCislo.TabIndex = 4;
			this.txtJednotka.AcceptsTab = true;
			this.txtJednotka.Enabled = false;
			this.txtJednotka.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.txtJednotka.Location = new System.Drawing.Point(464, 218);
			this.txtJednotka.Name = "txtJednotka";
			this.txtJednotka.ReadOnly = true;
			this.txtJednotka.Size = new System.Drawing.Size(69, 31);
			this.txtJednotka.TabIndex = 7;
		
			//////////////////////////////////////////
			// label6
			this.label6.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.label6.Location = new System.Drawing.Point(111, 144);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(69, 31);
			this.label6.Text = "Zboží";
			
			//////////////////////////////////////////
			// label4
			this.label4.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.label4.Location = new System.Drawing.Point(111, 218);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(69, 31);
			this.label4.Text = "Počet";

			//////////////////////////////////////////
			// butPrerusit
			this.butPrerusit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.butPrerusit.Location = new System.Drawing.Point(244, 367);
			this.butPrerusit.Name = "butPrerusit";
			this.butPrerusit.Size = new System.Drawing.Size(149, 55);
			this.butPrerusit.TabIndex = 8;
			this.butPrerusit.Text = "&1 Přerušit";
			this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
			this.butPrerusit.KeyPress+=new KeyPressEventHandler(but_KeyPress);

			//////////////////////////////////////////
			// butStorno
			this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.butStorno.Location = new System.Drawing.Point(484, 367);
			this.butStorno.Name = "butStorno";
			this.butStorno.Size = new System.Drawing.Size(149, 55);
			this.butStorno.TabIndex = 9;
			this.butStorno.Text = "&0 Storno";
			this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
			this.butStorno.KeyPress+=new KeyPressEventHandler(but_KeyPress);
			
			//////////////////////////////////////////
			// txtNazev
			this.txtNazev.AcceptsTab = true;
			this.txtNazev.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.txtNazev.Location = new System.Drawing.Point(186, 181);
			this.txtNazev.Name = "txtNazev";
			this.txtNazev.ReadOnly = true;
			this.txtNazev.Size = new System.Drawing.Size(347, 31);
			this.txtNazev.TabIndex = 5;
			this.txtNazev.KeyPress+=new KeyPressEventHandler(but_KeyPress);
	
			//////////////////////////////////////////
			// txtPocet
			this.txtPocet.AcceptsTab = true;
			this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.txtPocet.Location = new System.Drawing.Point(186, 218);
			this.txtPocet.Name = "txtPocet";
			this.txtPocet.Size = new System.Drawing.Size(272, 31);
			this.txtPocet.TabIndex = 6;
			this.txtPocet.KeyPress+=new KeyPressEventHandler(but_KeyPress);

			//////////////////////////////////////////
			// lblInfoKos
			this.lblInfoKos.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
			this.lblInfoKos.Location = new System.Drawing.Point(4, 2);
			this.lblInfoKos.Name = "lblInfoKos";
			this.lblInfoKos.Size = new System.Drawing.Size(631, 124);

			//////////////////////////////////////////
			// butUlozit
			this.butUlozit.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
			this.butUlozit.Location = new System.Drawing.Point(4, 367);
			this.butUlozit.Name = "butUlozit";
			this.butUlozit.Size = new System.Drawing.Size(149, 55);
			this.butUlozit.TabIndex = 0;
			this.butUlozit.Text = "&2 Uložit";
			this.butUlozit.Click += new System.EventHandler(this.butUlozit_Click);
						
			//////////////////////////////////////////
			// frmVydejKos_Big
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.ClientSize = new System.Drawing.Size(638, 425);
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
			this.Name = "FrmVydejKos_Big";
			this.Text = "Výdej";
			this.Load += new System.EventHandler(this.FrmVydejKos_Load);
			this.Closed += new System.EventHandler(this.FrmVydejKos_Big_Closed);
			this.KeyPress+=new KeyPressEventHandler(frm_KeyPress);
			this.ResumeLayout(false);
		}
		#endregion


		/// <summary>
		/// Backspace (8) is ignored. Enter on a button is turned into that button's hotkey digit
		/// and passed to SetKey. Text boxes are handled here and never reach SetKey.
		/// </summary>
		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			// ignore back key
			if (cText != 8)
			{
				// Back
				if (cText == 13 && sender.GetType()==typeof(System.Windows.Forms.Button))
				{
					if (((System.Windows.Forms.Button)sender)==this.butPrerusit)
						cText = '1';
					else if (((System.Windows.Forms.Button)sender)==this.butStorno)
						cText = '0';
					else if (((System.Windows.Forms.Button)sender)==this.butUlozit)
						cText = '2';
				}
				else if (sender.GetType()==typeof(System.Windows.Forms.TextBox))
				{
					if (cText == 13)
					{
						System.Windows.Forms.TextBox txTest = (System.Windows.Forms.TextBox)sender;
						
						if (txTest == this.txtCislo)
						{
							e.Handled = true;
							this.txtNazev.Focus();
						}
						else if (txTest == this.txtNazev)
						{
							e.Handled = true;
							this.txtPocet.Focus();
						}
						else if (txTest == this.txtPocet)
						{
							// Enter is never a digit, so this always moves focus from the count to
							// butPrerusit.
							if (!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
								this.butPrerusit.Focus();
							}
						}
					}
					else
					{
						System.Windows.Forms.TextBox txTest = (System.Windows.Forms.TextBox)sender;
						if (txTest == this.txtPocet)
						{
							// Only digits reach txtPocet, which keeps the later Convert.ToInt32
							// from failing on typed letters.
							if (!Char.IsDigit(e.KeyChar))
							{
								e.Handled = true;
							}
						}
					}
					// Returning here stops digits typed into the count from being taken as the
					// 0/1/2 hotkeys.
					return;
				}

				// A button that receives a key other than Enter passes that character unchanged.
				// Pressing 2 while a button is focused therefore runs Uložit.
				SetKey(cText, e);
			}
		}

		/// <summary>
		/// Focuses the matching button and calls its Click handler directly, then marks the key
		/// handled. Any character other than 0, 1 or 2 does nothing.
		/// </summary>
		public void SetKey(char cText, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (cText == '0' )
			{
				butStorno.Focus();
				this.butStorno_Click(this.butStorno, e);
				e.Handled = true;
			}
			else if (cText == '1' )
			{
				butPrerusit.Focus();
				this.butPrerusit_Click(this.butPrerusit, e);
				e.Handled = true;
			}
			else if (cText == '2' )
			{
				butUlozit.Focus();
				this.butUlozit_Click(this.butUlozit, e);
				e.Handled = true;
			}
		}
	
		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			SetKey(cText, e);
		}


		#region get set metody
		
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
		/// Read-only and created in the constructor. GetErrText turns the service's return codes
		/// into message text.
		/// </summary>
		public CisChyba cisChyba
		{
			get{return m_cisChyba;}
		}
		
		#region FORM GET/SET
		/// <summary>
		/// Reads and writes lblInfoKos, the dark red area that shows the info text returned by the
		/// service.
		/// </summary>
		public string szInfo
		{
			get{return lblInfoKos.Text;}
			set{lblInfoKos.Text = value;}
		}

		public System.Globalization.CultureInfo CultureInfo
		{
			get{return m_cultureInfo;}
			set{m_cultureInfo = value;}
		}

		#endregion
		#endregion


		#region BUTTONS

		#region FORM EVENTS

		/// <summary>
		/// Focuses txtCislo so the first scan takes the item-check branch. m_szEANZbozi is cleared
		/// so a booking scan must follow a fresh accepted item scan.
		/// </summary>
		private void FrmVydejKos_Load(object sender, System.EventArgs e)
		{
			NastavVelikostFormulare();
			if ( !_scanner.IsOpenBar() )
				_scanner.EnableBar();

			txtPocet.Text= "";
			txtCislo.Focus();
			m_szEANZbozi = "";
		}

		private void NastavVelikostFormulare()
		{
			NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
			// After going full screen, the form height is reduced by 20 pixels.
			this.Size = new System.Drawing.Size(this.Size.Width, this.Size.Height - 20);
		}

		/// <summary>
		/// Holds the last code the service accepted in the item check. A booking scan must equal it
		/// exactly.
		/// </summary>
		string m_szEANZbozi;
		/// <summary>
		/// Chooses a branch by focus. Example: with txtCislo focused, scanning A gives 0, so the
		/// fields fill and A is stored. After typing 5 and scanning A again, the service is called
		/// with count 5. Scanning B at that point shows "Neznámý řetězec!". An empty count, or
		/// focus elsewhere, shows "Není zadán počet!".
		/// </summary>
		private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
		{
			try
			{
				int nRetVal=0;
					string szText = "";
					string szInfo = "";
					string szCislo = "";
					string szNazev = "";
					string szJednotka="";
					int nCislo = 0;

				// Blocks further scans while service calls and message boxes run. The finally
				// block turns the bar back on even after an exception.
				_scanner.DisableBar();
				if ( txtCislo.Focused )
				{
					m_szCarKod = e.ScannerCode;
					nRetVal = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser, nIDBht, nIDTask, m_szCarKod, 0, 1, 0, ref szInfo, ref szCislo, ref szNazev, ref szText, ref szJednotka, ref nCislo);
					if (nRetVal != 0)
					{
						// The item code stays the one checked last, which a confirming scan books.
						m_szCarKod = m_szEANZbozi;
						// Focus stays on txtCislo, so the next scan is checked as an item again.
						System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetVal));
                        txtCislo.Focus();
					}
					else
						{
							lblInfoKos.Text = szInfo;
							txtCislo.Text = szCislo;
							txtNazev.Text = szNazev;
							txtJednotka.Text = szJednotka;
							txtPocet.Text = "";
							txtPocet.Focus();
							m_szEANZbozi = e.ScannerCode;
						}
				}
				else if ( txtPocet.Focused && txtPocet.Text.Length > 0)
				{
					if (m_szEANZbozi == e.ScannerCode)
					{
						// The count is non-empty here, so the "0" fallback is not reached. A digit
						// string too large for int throws, and the catch below reports it.
						nRetVal = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser, nIDBht, nIDTask, m_szCarKod, System.Convert.ToInt32(txtPocet.Text.Length>0 ? txtPocet.Text : "0"), 2, 1, ref szInfo, ref szCislo, ref szNazev, ref szText, ref szJednotka, ref nCislo);
						// For 10 the user answers Yes/No, with No as the default. Yes repeats the
						// call with 3 in place of 2. No leaves the count in place for correction.
						if (nRetVal == 10 )
						{
							DialogResult dlg = MessageBox.Show(cisChyba.GetErrText(nRetVal),"Kotrola výdejky", MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2 );
							if (dlg == DialogResult.Yes)
							{
								nRetVal = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser, nIDBht, nIDTask, m_szCarKod, System.Convert.ToInt32(txtPocet.Text.Length>0 ? txtPocet.Text : "0"), 3, 1, ref szInfo, ref szCislo, ref szNazev, ref szText, ref szJednotka, ref nCislo);

								if (nRetVal != 0)
								{
									System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetVal));

									txtPocet.Focus();
								}
								else
								{
									// ClearForm also blanks the fields, so lblInfoKos is refilled
									// from szInfo after it.
									ClearForm();
									lblInfoKos.Text = szInfo;
								}
							}
							else
								txtPocet.Focus();
						}
						else if ( nRetVal == 0 )
						{
							// Clearing returns focus to txtCislo. The next scan therefore starts a
							// new item check, not another booking.
							ClearForm();
							lblInfoKos.Text = szInfo;
						}
						else
						{
							System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetVal));
							txtPocet.Focus();
						}
					}
					else
					{
						System.Windows.Forms.MessageBox.Show("Neznámý řetězec!");
						txtPocet.Focus();
					}
				}
				else
				{
					System.Windows.Forms.MessageBox.Show("Není zadán počet!");
					txtPocet.Focus();
				}
			}
			catch(System.Exception objEx)
			{
				System.Windows.Forms.MessageBox.Show(objEx.Message);
				System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);
			}
			finally
			{
				_scanner.EnableBar();
			}
		}

		#endregion

	/// <summary>
	/// Blanks the four item fields and refocuses txtCislo. It leaves lblInfoKos, m_szCarKod and
	/// m_szEANZbozi untouched.
	/// </summary>
	private void ClearForm()
	{
		txtCislo.Text = "";
		txtNazev.Text = "";
		txtPocet.Text = "";
		txtJednotka.Text = "";
		txtCislo.Focus();
	}

	/// <summary>
	/// Sends the current code with arguments 0, 0, 2. A nonzero result or an exception is only
	/// reported. DialogResult is always set to Cancel, which closes a modally shown form.
	/// </summary>
	private void butPrerusit_Click(object sender, System.EventArgs e)
	{
		int nRetVal = 999;
		string szInfo="";
		string szCislo="";
		string szNazev="";
				string szText = "";
				string szJednotka="";
				int nCislo = 0;
		try
		{

			nRetVal = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser, nIDBht, nIDTask, m_szCarKod, 0, 0, 2, ref szInfo, ref szCislo, ref szNazev, ref szText, ref szJednotka, ref nCislo);
			if (nRetVal != 0)
			{
				System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetVal));
			}
		}
		catch(System.Exception exp)
		{
			System.Windows.Forms.MessageBox.Show("Zachycena chyba: " + exp.Message,"!!! Chyba !!!");
		}

		this.DialogResult = DialogResult.Cancel;
	}

	private void butStorno_Click(object sender, System.EventArgs e)
	{
		ClearForm();
	}

	/// <summary>
	/// Sends the current code with arguments 0, 0, 3. For 45 the user confirms with Yes, and the
	/// call is repeated with 4. The form then closes with OK even if that second call failed, after
	/// its error is shown.
	/// </summary>
	private void butUlozit_Click(object sender, System.EventArgs e)
	{
		int nRetVal = 999;
		string szInfo="";
		string szCislo="";
		string szNazev="";
				string szText = "";
				string szJednotka="";
				int nCislo = 0;
		try
		{
			#region Výdejka
			
			nRetVal = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser, nIDBht, nIDTask, m_szCarKod, 0, 0, 3, ref szInfo, ref szCislo, ref szNazev, ref szText, ref szJednotka, ref nCislo);
			if ( nRetVal == 45)
			{
				DialogResult dlg = MessageBox.Show(cisChyba.GetErrText(nRetVal),"Výdej", MessageBoxButtons.YesNo, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2 );
				if (dlg == DialogResult.Yes)
				{
					nRetVal = eanKusWS.WebServicesEAN.BHT_Kont_Vyd_EAN(nIDUser, nIDBht, nIDTask, m_szCarKod, 0, 0, 4, ref szInfo, ref szCislo, ref szNazev, ref szText, ref szJednotka, ref nCislo);
				
					if (nRetVal != 0)
					{
						System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetVal));
					}
					this.DialogResult = DialogResult.OK;
				}
			}
			else if ( nRetVal == 0 )
			{
				// An immediate 0 closes the form with OK.
				this.DialogResult = DialogResult.OK;
			}
			else
			{
				// Any other nonzero result is shown and the form stays open for another attempt.
				System.Windows.Forms.MessageBox.Show(cisChyba.GetErrText(nRetVal));
			}
			butUlozit.Focus();
			
			#endregion
		}
		catch(System.Exception exp)
		{
			System.Windows.Forms.MessageBox.Show(exp.Message);
				// After a failed call the form stays open, so the user can retry Uložit.
				System.Windows.Forms.MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button2);				
		}
	}


		#endregion

		#region help methods

		private void RegisterEventScanner()
		{
			_scanner.Done += new ActionReadScannerCodeHandler(_scanner_Done);
		}

		private void UnRegisterEventScanner()
		{
			// Removing with a new delegate works, because delegates compare equal when they have
			// the same target and method.
			_scanner.Done -= new ActionReadScannerCodeHandler(_scanner_Done);
		}


		#endregion
		

		/// <summary>
		/// Disables the bar and unsubscribes, so the scanner passed in no longer calls into the
		/// closed form.
		/// </summary>
		private void FrmVydejKos_Big_Closed(object sender, EventArgs e)
		{
			if ( _scanner.IsOpenBar() )
				_scanner.DisableBar();

			UnRegisterEventScanner();
		}
	}
}

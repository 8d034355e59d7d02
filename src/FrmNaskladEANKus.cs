#region using
#define VOLANI_ZASOBNIKU

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Reflection;

using DevTerminal.Library;
using Scanner.InterfaceDevice;

#endregion using

namespace ObdeDor
{
	public class FrmNaskladEANKus : System.Windows.Forms.Form
	{
		#region Atributy

		System.Globalization.CultureInfo m_cultureInfo;

		private string m_szHeslo;
		private string m_szUser;
		private int m_nIDUser;
		private int m_nIDBht;
		private int m_nIDTask ;
		private int m_nTyp;
		private string m_szSluzba;
		private string m_szIPAdresa;

		private bool m_bNovaPaleta = false;

		private System.Data.DataSet _dsBaleni = null;

		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.Button butStorno;
		private System.Windows.Forms.Label lblInfoKos;
		private System.Windows.Forms.Button butPrerusit;
		private System.Windows.Forms.TextBox txtPozice;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TextBox txtZbozi;
		private System.Windows.Forms.TextBox txtPaleta;
		private System.Windows.Forms.Label lblNaPaletu;
		private System.Windows.Forms.TextBox txtNaPaletu;
		private System.Windows.Forms.Button btnJinaPozice;
		private System.Windows.Forms.Button btnNovaPaleta;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox cbBaleni;

		private ValidVersion m_ValidVersion;
		private CallWebServicesProject.EANKusWebService eanKusWS;
		private CallWebServicesProject.TerminalWebService terminalWS;
		private IScanner _scanner;

		#endregion Atributy

		public FrmNaskladEANKus()
		{
            //
            // scanner input initialization
            _scanner = Scanner.InterfaceDevice.Scanner.CreateScanner();
            _scanner.RegisteredEventScanner();
            RegisterEventScanner();
            //nastaveni objektu pro hlaseni chyb		
            m_cisChyba = new CisChyba();
			InitializeComponent();
			_nTypPalety = -1;
		}

		private int _nTypPalety;
		 
		private CisChyba	m_cisChyba;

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
            this.label3 = new System.Windows.Forms.Label();
            this.cbBaleni = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // txtPozice
            // 
            this.txtPozice.AcceptsTab = true;
            this.txtPozice.Location = new System.Drawing.Point(64, 132);
            this.txtPozice.Name = "txtPozice";
            this.txtPozice.ReadOnly = true;
            this.txtPozice.Size = new System.Drawing.Size(152, 23);
            this.txtPozice.TabIndex = 11;
            // 
            // label6
            // 
            this.label6.Location = new System.Drawing.Point(2, 132);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(56, 23);
            this.label6.Text = "Pozice";
            // 
            // butStorno
            // 
            this.butStorno.Location = new System.Drawing.Point(164, 222);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(68, 32);
            this.butStorno.TabIndex = 12;
            this.butStorno.Text = "&0 Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            this.butStorno.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(2, 77);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 18);
            this.label1.Text = "Paleta";
            // 
            // txtPaleta
            // 
            this.txtPaleta.AcceptsTab = true;
            this.txtPaleta.Location = new System.Drawing.Point(64, 72);
            this.txtPaleta.Name = "txtPaleta";
            this.txtPaleta.ReadOnly = true;
            this.txtPaleta.Size = new System.Drawing.Size(152, 23);
            this.txtPaleta.TabIndex = 10;
            this.txtPaleta.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // lblInfoKos
            // 
            this.lblInfoKos.ForeColor = System.Drawing.Color.DarkRed;
            this.lblInfoKos.Location = new System.Drawing.Point(4, 8);
            this.lblInfoKos.Name = "lblInfoKos";
            this.lblInfoKos.Size = new System.Drawing.Size(228, 60);
            // 
            // butPrerusit
            // 
            this.butPrerusit.Location = new System.Drawing.Point(84, 222);
            this.butPrerusit.Name = "butPrerusit";
            this.butPrerusit.Size = new System.Drawing.Size(72, 32);
            this.butPrerusit.TabIndex = 6;
            this.butPrerusit.Text = "&1 Přerušit";
            this.butPrerusit.Click += new System.EventHandler(this.butPrerusit_Click);
            this.butPrerusit.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.but_KeyPress);
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(2, 103);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(42, 16);
            this.label2.Text = "Zboží";
            // 
            // txtZbozi
            // 
            this.txtZbozi.AcceptsTab = true;
            this.txtZbozi.Location = new System.Drawing.Point(64, 100);
            this.txtZbozi.Name = "txtZbozi";
            this.txtZbozi.ReadOnly = true;
            this.txtZbozi.Size = new System.Drawing.Size(152, 23);
            this.txtZbozi.TabIndex = 5;
            // 
            // lblNaPaletu
            // 
            this.lblNaPaletu.Location = new System.Drawing.Point(2, 162);
            this.lblNaPaletu.Name = "lblNaPaletu";
            this.lblNaPaletu.Size = new System.Drawing.Size(64, 18);
            this.lblNaPaletu.Text = "Na paletu";
            // 
            // txtNaPaletu
            // 
            this.txtNaPaletu.Location = new System.Drawing.Point(65, 160);
            this.txtNaPaletu.Name = "txtNaPaletu";
            this.txtNaPaletu.ReadOnly = true;
            this.txtNaPaletu.Size = new System.Drawing.Size(77, 23);
            this.txtNaPaletu.TabIndex = 2;
            // 
            // btnJinaPozice
            // 
            this.btnJinaPozice.Location = new System.Drawing.Point(4, 222);
            this.btnJinaPozice.Name = "btnJinaPozice";
            this.btnJinaPozice.Size = new System.Drawing.Size(74, 32);
            this.btnJinaPozice.TabIndex = 1;
            this.btnJinaPozice.Text = "Jiná pozice";
            this.btnJinaPozice.Click += new System.EventHandler(this.btnJinaPozice_Click);
            // 
            // btnNovaPaleta
            // 
            this.btnNovaPaleta.Location = new System.Drawing.Point(148, 160);
            this.btnNovaPaleta.Name = "btnNovaPaleta";
            this.btnNovaPaleta.Size = new System.Drawing.Size(84, 32);
            this.btnNovaPaleta.TabIndex = 0;
            this.btnNovaPaleta.Text = "Nová paleta";
            this.btnNovaPaleta.Click += new System.EventHandler(this.btnNovaPaleta_Click);
            // 
            // label3
            // 
            this.label3.Location = new System.Drawing.Point(2, 190);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(55, 20);
            this.label3.Text = "Baleni";
            // 
            // cbBaleni
            // 
            this.cbBaleni.Enabled = false;
            this.cbBaleni.Location = new System.Drawing.Point(65, 189);
            this.cbBaleni.Name = "cbBaleni";
            this.cbBaleni.Size = new System.Drawing.Size(77, 23);
            this.cbBaleni.TabIndex = 14;
            // 
            // FrmNaskladEANKus
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(234, 263);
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
            this.Name = "FrmNaskladEANKus";
            this.Text = "Naskladnění";
            this.Load += new System.EventHandler(this.FrmNaskladEANKus_Load);
            this.Closed += new System.EventHandler(this.FrmNaskladEANKus_Closed);
            this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.frm_KeyPress);
            this.ResumeLayout(false);

        }

		private void but_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
			if (cText != (char)Keys.Back)
			{
				if(cText == (char)Keys.Enter && sender.GetType() == typeof(Button))
				{
					Button but = (Button)sender;
					if(but == butStorno)
						cText = '0';
					else
						if(but == butPrerusit)
							cText = '1';
				}
				else
				{
					if(sender.GetType() == typeof(TextBox))
					{
						if(cText == (char)Keys.Enter)
						{
							TextBox tb = (TextBox)sender;
							if(tb == txtPaleta)
							{
								e.Handled = true;
								txtPozice.Focus();
							}
							else
								if(tb == txtPozice)
								{
									e.Handled = true;
									txtNaPaletu.Focus();
								}
								else
									if(tb == txtNaPaletu)
									{
										e.Handled = true;
										butStorno.Focus();
									}
						}
						return;
					}
				}
				SetKey(cText,e);
			}
		}

		public void SetKey(char cText, KeyPressEventArgs e)
		{
			switch(cText)
			{
				case '0':	// storno
					this.butStorno.Focus();
					butStorno_Click(butStorno, e);
					e.Handled = true;
					break;
				case '1':	// přerušit
					this.butPrerusit.Focus();
					butPrerusit_Click(butPrerusit, e);
					e.Handled = true;
					break;
			}
		}

		private void frm_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			char cText = e.KeyChar;
            
			if(sender.GetType() == typeof(TextBox))
			{
				if(cText == (char)Keys.Enter)
				{
					TextBox tb = (TextBox)sender;
					if(tb == txtZbozi)
					{
                        e.Handled = true;
                        SendKod(txtZbozi.Text);
					}
				}
			}
			else
				SetKey(cText,e);
		}

		private void SendKod(string kod)
		{
            string szChybaZprava = "";
            string szPozice = "";
            int nTypPalety;
            string szInfo = null;
			int l_Err;
			int idCisBalC = 0;
			int idCisBalCem;

			try
			{
				l_Err = 0;
				szChybaZprava = "";
				szPozice = "";
				nTypPalety = 0;
				idCisBalCem = Convert.ToInt32(cbBaleni.SelectedValue);

				if(txtPaleta.Text.Length == 0 || txtPaleta.Focused)
				{
					//Paleta
					txtPaleta.Text = kod;
					_dsBaleni = eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 1, "","", "", 0,
                        ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
					lblInfoKos.Text = szChybaZprava;
					if(l_Err != 0)
					{
						_scanner.ErrorBeep();
						MessageBox.Show(m_cisChyba.GetErrText(l_Err));
						ClearForm();
						txtPaleta.Focus();
					}
					else
					{
						if (_dsBaleni != null && _dsBaleni.Tables != null && _dsBaleni.Tables.Count > 0)
						{
							cbBaleni.DataSource = _dsBaleni.Tables[0].DefaultView;
							cbBaleni.DisplayMember = "szNazev";
							cbBaleni.ValueMember = "lIDCisBaleni";
							cbBaleni.SelectedValue = idCisBalC;
							cbBaleni.Enabled = false;
						}
						txtZbozi.Text = "";
						if(nTypPalety == 0)
						{
							btnJinaPozice.Enabled = true;
							txtZbozi.Enabled = false;
							txtPozice.Text = szPozice;

							txtPozice.Focus();
							_nTypPalety = nTypPalety;
							lblInfoKos.Text = szChybaZprava;
						}
						else
						{
							btnJinaPozice.Enabled = true;
							txtZbozi.Enabled = true;
							txtZbozi.Focus();
							_nTypPalety = nTypPalety;
							lblInfoKos.Text = szChybaZprava;
						}
					}
				}
				else
				{
					if(txtZbozi.Enabled && txtZbozi.Focused)
					{
						//Zbozi
						string szinput = "";
						for(int pos = 0; pos < kod.Length; pos++)
						{
							if(JeCislo(kod.Substring(pos,1)))
								szinput += kod.Substring(pos,1);
						}


						txtZbozi.Text = szinput;
						eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 3, txtZbozi.Text, "", "",0,
                            ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
						lblInfoKos.Text = szChybaZprava;
						if(l_Err !=0)
						{
							_scanner.ErrorBeep();
							MessageBox.Show(m_cisChyba.GetErrText(l_Err));
							ClearForm();
							txtZbozi.Focus();
						}
						else
						{
							txtPozice.Text = szPozice;
							txtPozice.Focus();
						}
					}
					else
					{
						if(txtPozice.Focused)
						{
							if(txtPozice.Text == "")
							{
								txtPozice.Text = kod;
								if(_nTypPalety != 1)
								{
                                    eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 6, kod, "", "", 0,
                                        ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
									if(l_Err !=0)
									{
										MessageBox.Show(m_cisChyba.GetErrText(l_Err));
										txtPozice.Text = "";
										txtPozice.Focus();
									}
									else
									{
										eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 2, txtZbozi.Text, "", "",idCisBalCem,
                                            ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
										lblInfoKos.Text = szChybaZprava;
										if(l_Err !=0)
										{
											MessageBox.Show(m_cisChyba.GetErrText(l_Err));
											txtPozice.Focus();
										}
										else
										{
											ClearForm();
											txtPaleta.Focus();
											btnJinaPozice.Enabled = true;
										}
									}
								}
								else
								{
									if(_nTypPalety == 1)
									{
                                        eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 6, kod, "", "", 0,
                                            ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
										if(l_Err !=0)
										{
											MessageBox.Show(m_cisChyba.GetErrText(l_Err));
											txtPozice.Text = "";
											txtPozice.Focus();
										}
										else
										{
											txtNaPaletu.Focus();
										}
									}
								}
							}
							else
							{
								if(txtPozice.Text == kod)
								{
									if(_nTypPalety != 1)
									{
										txtPozice.Text = kod;
                                        eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 2, txtZbozi.Text, "", "", idCisBalCem,
                                            ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
										lblInfoKos.Text = szChybaZprava;
										if(l_Err !=0)
										{
											MessageBox.Show(m_cisChyba.GetErrText(l_Err));
											txtPozice.Focus();
										}
										else
										{
											ClearForm();
										}
									}
									else
									{
										if(_nTypPalety == 1)
										{
											txtNaPaletu.Focus();
										}
									}
								}
								else
								{
									MessageBox.Show("Špatné čislo pozice.");
									txtPozice.Focus();
								}
							}
						}
						else
						{
							if(txtNaPaletu.Focused)
							{
								txtNaPaletu.Text = kod;
								if(!m_bNovaPaleta)
								{
									//Zde volani zasobniku !!!
#if(VOLANI_ZASOBNIKU)
                                    eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 5, txtZbozi.Text, txtNaPaletu.Text, "", 0,
                                        ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
#endif
									lblInfoKos.Text = szChybaZprava;
									if(l_Err !=0)
									{
										MessageBox.Show(m_cisChyba.GetErrText(l_Err));
										txtNaPaletu.Text = "";
										txtNaPaletu.Focus();
									}
									else
									{
                                        eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtNaPaletu.Text, 2, txtZbozi.Text, txtNaPaletu.Text, "", idCisBalCem,
                                            ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
										lblInfoKos.Text = szChybaZprava;
										if(l_Err !=0)
										{
											MessageBox.Show(m_cisChyba.GetErrText(l_Err));
											txtNaPaletu.Text = "";
											txtNaPaletu.Focus();
										}
										else
										{
											ClearForm();
										}
									}
								}
								else
								{
                                    eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 8, txtZbozi.Text, txtNaPaletu.Text, "",0,
                                        ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
									lblInfoKos.Text = szChybaZprava;
									if(l_Err !=0)
									{
										MessageBox.Show(m_cisChyba.GetErrText(l_Err));
										txtNaPaletu.Text = "";
										txtNaPaletu.Focus();
									}
									else
									{
										m_bNovaPaleta = false;
										cbBaleni.Enabled = false;
                                        eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtNaPaletu.Text, 2, txtZbozi.Text, txtNaPaletu.Text, "", idCisBalCem,
                                            ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref idCisBalC, ref l_Err);
										lblInfoKos.Text = szChybaZprava;
										if(l_Err !=0)
										{
											MessageBox.Show(m_cisChyba.GetErrText(l_Err));
											txtNaPaletu.Text = "";
											txtNaPaletu.Focus();
										}
										else
										{
											ClearForm();
											m_bNovaPaleta = false;
										}
									}
								}
							}
						}
					}
				}
			}
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
					"CHYBA SPOJENÍ",MessageBoxButtons.OK , MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}


		public string szSluzba
		{
			set
			{
				m_szSluzba = value;
			}
			get
			{
				return m_szSluzba;
			}
		}
		
		public string szUser
		{
			get
			{
				return m_szUser;
			}
			set
			{
				m_szUser = value;
			}
		}

		
		public int nIDUser
		{
			set
			{
				m_nIDUser = value;
			}
		
			get
			{
				return m_nIDUser;
			}
		}	
	
		public int nIDBht
		{
			set
			{
				m_nIDBht = value;
			}
				
			get
			{
				return m_nIDBht;
			}
		}	

		public int nTyp
		{
			set
			{
				m_nTyp = value;
			}
				
			get
			{
				return m_nTyp;
			}
		}	
		
		public string szIPAdresa
		{
			set
			{
				m_szIPAdresa = value;
			}
			
			get
			{
				return m_szIPAdresa;
			}
		}	
		

		public string szHeslo
		{
			set
			{
				m_szHeslo = value;
			}
			
			get
			{
				return m_szHeslo;
			}
		}

		public int nIDTask
		{
			set
			{
				m_nIDTask = value;
			}
			
			get
			{
				return m_nIDTask;
			}
		}

		public CisChyba cisChyba
		{
			get
			{
				return m_cisChyba;
			}
		}

		public string szInfo
		{
			get
			{
				return lblInfoKos.Text;
			}

			set
			{
				lblInfoKos.Text = value;
			}
		}

		public System.Globalization.CultureInfo CultureInfo
		{
			get
			{
				return m_cultureInfo;
			}
			set
			{
				m_cultureInfo = value;
			}
		}	

		private void FrmNaskladEANKus_Load(object sender, System.EventArgs e)
		{
			try
			{
				NastavVelikostFormulare();

				terminalWS = new CallWebServicesProject.TerminalWebService();
				terminalWS.IPAdress	= m_szIPAdresa;
				terminalWS.ServiceName = m_szSluzba;		    
				terminalWS.InitializeWebService();

				eanKusWS = new CallWebServicesProject.EANKusWebService();
				eanKusWS.IPAdress	= m_szIPAdresa; 
				eanKusWS.ServiceName = m_szSluzba;											
				eanKusWS.InitializeWebService();
				
				m_ValidVersion = new ValidVersion(terminalWS);
				int res = m_ValidVersion.CheckVersion(System.Reflection.Assembly.GetExecutingAssembly());
				if(res != (int)ValidVersion.ValidVersions.access_ok && res !=(int)ValidVersion.ValidVersions.access_needlyupdate)
				{
					this.DialogResult = DialogResult.Cancel;
					this.Close();
					return;
				}

				txtPaleta.Focus();
				btnJinaPozice.Enabled = false;
                _scanner.EnableBar();
            }
			catch(Exception exc)
			{
				MessageBox.Show(exc.Message);
				MessageBox.Show("Nelze otevřít dialog, protože není signál!!",
					"CHYBA SPOJENÍ",MessageBoxButtons.OK , MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
				this.Close();
			}		
		}

		private void NastavVelikostFormulare()
		{
			NERO.WindowsCE.Interop.FullScreen.StartFullScreen(this);
			this.Size = new Size(this.Size.Width,this.Size.Height-20);
        }

        #region Scanner events

        private void _scanner_Done(object sender, ActionReadScannerCodeEventArgs e)
        {
            try
            {
                _scanner.DisableBar();
                SendKod(e.ScannerCode);
            }
            catch (Exception exc)
            {
                MessageBox.Show(exc.Message);
                MessageBox.Show("Není signál. Nelze zpracovat požadavek.",
                    "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
            }
            finally
            {
                _scanner.EnableBar();
            }
        }

        #endregion Scanner events

        private void ClearForm()
		{
			lblInfoKos.Text = "";
			txtPaleta.Text = "";
			txtPozice.Text = "";
			txtZbozi.Text = "";
			txtNaPaletu.Text = "";
			txtZbozi.Enabled = false;
			btnJinaPozice.Enabled = false;

			txtPaleta.Focus();
		}

		private void butStorno_Click(object sender, System.EventArgs e)
		{
			int l_Err = 0;

            string szChybaZprava = "";
            string szPozice = "";
            int nTypPalety = 0;
            string szInfo = null;
            int _lIDCisBaleni = 0;

			try
			{
				eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 7, "","", "",0,
	                ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref _lIDCisBaleni, ref l_Err);
	            if (l_Err != 0)	
				{
					MessageBox.Show(m_cisChyba.GetErrText(l_Err));
					return;
				}
				else
					ClearForm();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}


		private void butPrerusit_Click(object sender, System.EventArgs e)
		{
			int l_Err = 0;

            string szChybaZprava = "";
            string szPozice = "";
            int nTypPalety = 0;
            string szInfo = null;
            int _lIDCisBaleni = 0; 
            
			try
			{
	            eanKusWS.WebServicesEAN.BHT_Naskl_EAN(nIDUser, nIDBht, nIDTask, txtPaleta.Text, 4,txtZbozi.Text, "", "", 0,
	                ref szChybaZprava, ref szPozice, ref nTypPalety, ref szInfo, ref _lIDCisBaleni, ref l_Err);
	            lblInfoKos.Text = szChybaZprava;
				if(l_Err !=0)
				{
					MessageBox.Show(m_cisChyba.GetErrText(l_Err));
					return;
				}
				Close();
			}
			catch (Exception exc)
			{
				MessageBox.Show(exc.Message);
				MessageBox.Show("Není signál. Nelze zpracovat požadavek.", "CHYBA SPOJENÍ", MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2);
			}
		}

		public static bool JeCislo(string szRetezec) 
		{
			// Teto funkce zajistuje opravdu vhodny retezec 
			System.Text.RegularExpressions.Regex oRegEx = new System.Text.RegularExpressions.Regex("[a-zA-Z_0-9\\\\+\\-\\ \\.\\/\\%\\(\\)\\,]"); 
			return(oRegEx.IsMatch(szRetezec)); 
		}

		private void btnJinaPozice_Click(object sender, System.EventArgs e)
		{
			txtPozice.Text = "";
			txtPozice.Focus();
		}

		private void btnNovaPaleta_Click(object sender, System.EventArgs e)
		{
			m_bNovaPaleta = true;
			MessageBox.Show("Naskenujte novou paletu.");
			cbBaleni.Enabled = true;
			txtNaPaletu.Text = "";
			txtNaPaletu.Focus();
		}

        private void FrmNaskladEANKus_Closed(object sender, EventArgs e)
        {
            _scanner.UnRegisteredEventScanner();
            _scanner.DisableBar();
            UnRegisterEventScanner();
        }

        #region Register/Unregister scanner events

        private void RegisterEventScanner()
        {
            _scanner.Done += new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        private void UnRegisterEventScanner()
        {
            _scanner.Done -= new Scanner.InterfaceDevice.ActionReadScannerCodeHandler(_scanner_Done);
        }

        #endregion Register/Unregister scanner events

    }
}

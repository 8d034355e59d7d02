/*
 * A full-screen dialog for entering a whole number of units. The key filter keeps the box to
 * digits and Backspace. OK parses the text into nPocet and closes with DialogResult.OK, and Storno
 * closes with Cancel, leaving nPocet at 0.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NERO.WindowsCE.Interop;

namespace ObdeDor
{
	/// <summary>
	/// Summary description for FormJiny.
	/// </summary>
	public class FormJiny_Big : System.Windows.Forms.Form
	{
        /// <summary>
        /// Public result. It stays 0 unless OK is pressed while the box holds text.
        /// </summary>
        public int nPocet;

        private System.Windows.Forms.Button butOK;
        private System.Windows.Forms.Button butStorno;
        private System.Windows.Forms.TextBox txtPocet;
        private System.Windows.Forms.Label label5;


		public FormJiny_Big()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

            nPocet = 0;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtPocet = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.butOK = new System.Windows.Forms.Button();
            this.butStorno = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // txtPocet
            // 
            this.txtPocet.AcceptsReturn = true;
            this.txtPocet.AcceptsTab = true;
            this.txtPocet.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.txtPocet.Location = new System.Drawing.Point(262, 152);
            this.txtPocet.Name = "txtPocet";
            this.txtPocet.Size = new System.Drawing.Size(244, 31);
            this.txtPocet.TabIndex = 0;
            this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.label5.Location = new System.Drawing.Point(101, 152);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(155, 31);
            this.label5.Text = "Počet jednotek";
            // 
            // butOK
            // 
            this.butOK.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butOK.Location = new System.Drawing.Point(14, 357);
            this.butOK.Name = "butOK";
            this.butOK.Size = new System.Drawing.Size(149, 55);
            this.butOK.TabIndex = 1;
            this.butOK.Text = "OK";
            this.butOK.Click += new System.EventHandler(this.butOK_Click);
            // 
            // butStorno
            // 
            this.butStorno.Font = new System.Drawing.Font("Tahoma", 15F, System.Drawing.FontStyle.Regular);
            this.butStorno.Location = new System.Drawing.Point(474, 357);
            this.butStorno.Name = "butStorno";
            this.butStorno.Size = new System.Drawing.Size(149, 55);
            this.butStorno.TabIndex = 2;
            this.butStorno.Text = " Storno";
            this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
            // 
            // FormJiny_Big
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ClientSize = new System.Drawing.Size(638, 425);
            this.ControlBox = false;
            this.Controls.Add(this.txtPocet);
            this.Controls.Add(this.butOK);
            this.Controls.Add(this.butStorno);
            this.Controls.Add(this.label5);
            this.Name = "FormJiny_Big";
            this.Text = "Oprava počtu jednotek";
            this.Load += new System.EventHandler(this.FormJiny_Load);
            this.ResumeLayout(false);
        }
		#endregion

        #region Controls Events

        private void butOK_Click(object sender, System.EventArgs e)
        {
            // An empty box yields 0 instead of throwing. The key filter lets only digits in.
            nPocet = txtPocet.Text.Length > 0 ? Convert.ToInt32(txtPocet.Text) : 0;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void butStorno_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }


        #endregion

        private void txtPocet_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            TextBox txt = (TextBox)sender;
            if (txt == txtPocet)
            {
                // Digits and Backspace only.
                if (!char.IsDigit(e.KeyChar) && e.KeyChar != '\b')
                {
                    // Marking the key handled drops it before the box sees it, so letters and
                    // Enter never reach the text.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// Focus goes to the count box first so typing can start at once, then the form is made
        /// full screen.
        /// </summary>
        private void FormJiny_Load(object sender, EventArgs e)
        {
            txtPocet.Focus();
            NastavVelikostFormulare();
        }

        private void NastavVelikostFormulare()
        {
            FullScreen.StartFullScreen(this);
            // Takes 20 pixels off the full-screen height; for example, a 320-high form becomes
            // 300.
            this.Size = new Size(Size.Width, Size.Height - 20);
        }

    }
}

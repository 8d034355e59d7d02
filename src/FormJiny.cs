/*
 * A small dialog that asks for a whole count and hands it back to the caller. The key filter lets
 * only digits and Backspace into the text box. OK converts the text into nPocet and returns
 * DialogResult.OK. Storno returns Cancel and leaves nPocet at the 0 set in the constructor. The
 * dialog has no control box, so it can only be closed with one of its two buttons.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace ObdeDor
{
	/// <summary>
	/// Summary description for FormJiny.
	/// </summary>
  public class FormJiny : System.Windows.Forms.Form
  {
    private System.Windows.Forms.Button butOK;
    private System.Windows.Forms.Button butStorno;
    /// <summary>
    /// The result the caller reads after OK. It is set only in butOK_Click.
    /// </summary>
    public int      nPocet;
    private System.Windows.Forms.TextBox txtPocet;
    private System.Windows.Forms.Label label5;

    public FormJiny()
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
      this.txtPocet.Location = new System.Drawing.Point(136, 16);
      this.txtPocet.Name = "txtPocet";
      this.txtPocet.Size = new System.Drawing.Size(80, 23);
      this.txtPocet.TabIndex = 0;
      this.txtPocet.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPocet_KeyPress);
      // 
      // label5
      // 
      this.label5.Location = new System.Drawing.Point(16, 16);
      this.label5.Name = "label5";
      this.label5.Size = new System.Drawing.Size(103, 23);
      this.label5.Text = "Počet jednotek";
      // 
      // butOK
      // 
      this.butOK.Location = new System.Drawing.Point(32, 48);
      this.butOK.Name = "butOK";
      this.butOK.Size = new System.Drawing.Size(87, 20);
      this.butOK.TabIndex = 1;
      this.butOK.Text = "OK";
      this.butOK.Click += new System.EventHandler(this.butOK_Click);
      // 
      // butStorno
      // 
      this.butStorno.Location = new System.Drawing.Point(128, 48);
      this.butStorno.Name = "butStorno";
      this.butStorno.Size = new System.Drawing.Size(90, 20);
      this.butStorno.TabIndex = 2;
      this.butStorno.Text = " Storno";
      this.butStorno.Click += new System.EventHandler(this.butStorno_Click);
      // 
      // FormJiny
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.ClientSize = new System.Drawing.Size(226, 96);
      this.ControlBox = false;
      this.Controls.Add(this.txtPocet);
      this.Controls.Add(this.butOK);
      this.Controls.Add(this.butStorno);
      this.Controls.Add(this.label5);
      this.Name = "FormJiny";
      this.Text = "Oprava počtu jednotek";
      this.Load += new System.EventHandler(this.FormJiny_Load);
      this.ResumeLayout(false);
    }
    #endregion

    /// <summary>
    /// Empty input is read as 0. The key filter lets only digits into the box.
    /// </summary>
    private void butOK_Click(object sender, System.EventArgs e)
    {
      // The key filter does not stop pasted text, and Convert.ToInt32 throws on long digit runs:
      // "99999999999" is beyond int range and raises OverflowException.
      nPocet = System.Convert.ToInt32(txtPocet.Text.Length > 0 ? txtPocet.Text : "0");
      this.DialogResult = DialogResult.OK;
      Close();
    }

    private void butStorno_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      Close();
    }

    /// <summary>
    /// Drops every key except digits and Backspace.
    /// </summary>
    private void txtPocet_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
    {   
      TextBox txt;
      // Both the type check and the identity check must pass, so a TextBox other than txtPocet
      // sharing this handler would get no filtering.
      if  (sender.GetType()==typeof(TextBox))
      {
        txt = (TextBox) sender;
        if  (txt==txtPocet)
        {
          if ((!Char.IsDigit(e.KeyChar))&&(e.KeyChar!='\b'))
          {
            e.Handled = true;
          }
        }
      }
    }

    private void FormJiny_Load(object sender, System.EventArgs e)
    {
      // Focus moves to the box on load, so digits can be typed at once.
      txtPocet.Focus();
    }
  }
}

/*
 * Edits the application settings held by MyConfig: the SNMP community, whether monitoring runs
 * once or repeatedly, and the SNMP timeout. The constructor fills the controls from a new
 * MyConfig, and each later change to a radio button or numeric field enables Save. btnSave_Click
 * reads the controls back into a new MyConfig, parses the numeric fields with fallbacks, calls
 * SaveData, and disables Save until the next edit.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Globalization;

namespace SnmpObserver
{
	public class AppOptions : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TabControl tabControl1;
		private System.Windows.Forms.TabPage tabGeneral;
		private System.Windows.Forms.TabPage tabSingle;
		private System.Windows.Forms.Button btnSave;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.RadioButton rbnGenPublic;
		private System.Windows.Forms.RadioButton rbnGenOther;
		private System.Windows.Forms.TextBox txtGenOther;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.RadioButton rbnSinOnce;
		private System.Windows.Forms.RadioButton rbnSinCont;
		private System.Windows.Forms.Label lblSinR1;
		private System.Windows.Forms.Label lblSinS1;
		private System.Windows.Forms.Label lblSinR2;
		private System.Windows.Forms.Label lblSinS2;
		private System.Windows.Forms.RadioButton rbnGenPriv;
		private System.Windows.Forms.TextBox txtSinIter;
		private System.Windows.Forms.TextBox txtSinInterval;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.TabPage tabPage1;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtSnmpTimeout;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ToolTip tipMyTips;
		private System.ComponentModel.IContainer components;

		/// <include file="Doc/AppOptionsDoc.xml" path='MyDoc/AppOptions_AppOptions/*' />
		public AppOptions()
		{
			InitializeComponent();
			this.txtSinInterval.KeyPress += new KeyPressEventHandler( this.txtNum_KeyPress );
			this.txtSnmpTimeout.KeyPress += new KeyPressEventHandler( this.txtNum_KeyPress );
			this.txtSinIter.KeyPress += new KeyPressEventHandler( this.txtNum_KeyPress );
			this.txtSinInterval.TextChanged += new System.EventHandler( txtInt_TextChanged );
			this.txtSnmpTimeout.TextChanged += new System.EventHandler( txtInt_TextChanged );
			this.txtSinIter.TextChanged += new System.EventHandler( txtInt_TextChanged );

			LoadData();
			// When LoadData sets Checked and Text it raises the change handlers, and those enable
			// Save, so Save is turned off again here because nothing is unsaved yet.
			btnSave.Enabled = false;
		}
		/// <include file="Doc/AppOptionsDoc.xml" path='MyDoc/AppOptions_LoadData/*' />
		private void LoadData()
		{
			MyConfig cfg = new MyConfig();
			// A community other than exactly public or private goes to the custom box. The text is
			// set before the radio button is checked, so rbnGenOther_CheckedChanged keeps that
			// text instead of seeding Public, unless the community is empty.
			switch( cfg.Community )
			{
				case "public":
					rbnGenPublic.Checked = true;
					break;
				case "private":
					rbnGenPriv.Checked = true;
					break;
				default:
					txtGenOther.Text = cfg.Community;
					rbnGenOther.Checked = true;
					break;
			}
			// An iteration count of 1 is read as Once and leaves the interval box empty. Any other
			// count, such as 5, selects Continuous and shows both the interval and the count.
			if(cfg.Iterations == 1)
				rbnSinOnce.Checked = true;
			else
			{
				rbnSinCont.Checked = true;
				txtSinInterval.Text = cfg.Interval.ToString();
				txtSinIter.Text = cfg.Iterations.ToString();
			}
			txtSnmpTimeout.Text = cfg.SnmpTimeout.ToString();
		}
		/// <include file="Doc/AppOptionsDoc.xml" path='MyDoc/AppOptions_Dispose/*' />
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.tabControl1 = new System.Windows.Forms.TabControl();
			this.tabGeneral = new System.Windows.Forms.TabPage();
			this.txtGenOther = new System.Windows.Forms.TextBox();
			this.rbnGenPublic = new System.Windows.Forms.RadioButton();
			this.label1 = new System.Windows.Forms.Label();
			this.rbnGenPriv = new System.Windows.Forms.RadioButton();
			this.rbnGenOther = new System.Windows.Forms.RadioButton();
			this.tabSingle = new System.Windows.Forms.TabPage();
			this.lblSinR1 = new System.Windows.Forms.Label();
			this.txtSinInterval = new System.Windows.Forms.TextBox();
			this.rbnSinOnce = new System.Windows.Forms.RadioButton();
			this.label2 = new System.Windows.Forms.Label();
			this.rbnSinCont = new System.Windows.Forms.RadioButton();
			this.txtSinIter = new System.Windows.Forms.TextBox();
			this.lblSinS1 = new System.Windows.Forms.Label();
			this.lblSinR2 = new System.Windows.Forms.Label();
			this.lblSinS2 = new System.Windows.Forms.Label();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.label4 = new System.Windows.Forms.Label();
			this.txtSnmpTimeout = new System.Windows.Forms.TextBox();
			this.label3 = new System.Windows.Forms.Label();
			this.btnSave = new System.Windows.Forms.Button();
			this.btnClose = new System.Windows.Forms.Button();
			this.tipMyTips = new System.Windows.Forms.ToolTip( this.components );
			this.tabControl1.SuspendLayout();
			this.tabGeneral.SuspendLayout();
			this.tabSingle.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add( this.tabGeneral );
			this.tabControl1.Controls.Add( this.tabSingle );
			this.tabControl1.Controls.Add( this.tabPage1 );
			this.tabControl1.Location = new System.Drawing.Point( 8, 8 );
			this.tabControl1.Name = "tabControl1";
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size( 408, 192 );
			this.tabControl1.TabIndex = 6;
			// 
			// tabGeneral
			// 
			this.tabGeneral.Controls.Add( this.txtGenOther );
			this.tabGeneral.Controls.Add( this.rbnGenPublic );
			this.tabGeneral.Controls.Add( this.label1 );
			this.tabGeneral.Controls.Add( this.rbnGenPriv );
			this.tabGeneral.Controls.Add( this.rbnGenOther );
			this.tabGeneral.Location = new System.Drawing.Point( 4, 22 );
			this.tabGeneral.Name = "tabGeneral";
			this.tabGeneral.Size = new System.Drawing.Size( 400, 166 );
			this.tabGeneral.TabIndex = 0;
			this.tabGeneral.Text = "General";
			// 
			// txtGenOther
			// 
			this.txtGenOther.Enabled = false;
			this.txtGenOther.Location = new System.Drawing.Point( 152, 104 );
			this.txtGenOther.MaxLength = 254;
			this.txtGenOther.Name = "txtGenOther";
			this.txtGenOther.Size = new System.Drawing.Size( 176, 20 );
			this.txtGenOther.TabIndex = 3;
			this.txtGenOther.Text = "";
			// 
			// rbnGenPublic
			// 
			this.rbnGenPublic.Checked = true;
			this.rbnGenPublic.Location = new System.Drawing.Point( 40, 40 );
			this.rbnGenPublic.Name = "rbnGenPublic";
			this.rbnGenPublic.TabIndex = 0;
			this.rbnGenPublic.TabStop = true;
			this.rbnGenPublic.Text = "Public (default)";
			this.rbnGenPublic.CheckedChanged += new System.EventHandler( this.rbnGenPublic_CheckedChanged );
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point( 8, 16 );
			this.label1.Name = "label1";
			this.label1.TabIndex = 0;
			this.label1.Text = "Snmp Community:";
			// 
			// rbnGenPriv
			// 
			this.rbnGenPriv.Location = new System.Drawing.Point( 40, 72 );
			this.rbnGenPriv.Name = "rbnGenPriv";
			this.rbnGenPriv.TabIndex = 1;
			this.rbnGenPriv.Text = "Private";
			this.rbnGenPriv.CheckedChanged += new System.EventHandler( this.rbnGenPriv_CheckedChanged );
			// 
			// rbnGenOther
			// 
			this.rbnGenOther.Location = new System.Drawing.Point( 40, 104 );
			this.rbnGenOther.Name = "rbnGenOther";
			this.rbnGenOther.TabIndex = 2;
			this.rbnGenOther.Text = "Custom:";
			this.rbnGenOther.CheckedChanged += new System.EventHandler( this.rbnGenOther_CheckedChanged );
			// 
			// tabSingle
			// 
			this.tabSingle.Controls.Add( this.lblSinR1 );
			this.tabSingle.Controls.Add( this.txtSinInterval );
			this.tabSingle.Controls.Add( this.rbnSinOnce );
			this.tabSingle.Controls.Add( this.label2 );
			this.tabSingle.Controls.Add( this.rbnSinCont );
			this.tabSingle.Controls.Add( this.txtSinIter );
			this.tabSingle.Controls.Add( this.lblSinS1 );
			this.tabSingle.Controls.Add( this.lblSinR2 );
			this.tabSingle.Controls.Add( this.lblSinS2 );
			this.tabSingle.Location = new System.Drawing.Point( 4, 22 );
			this.tabSingle.Name = "tabSingle";
			this.tabSingle.Size = new System.Drawing.Size( 400, 166 );
			this.tabSingle.TabIndex = 1;
			this.tabSingle.Text = "Monitoring Duration";
			// 
			// lblSinR1
			// 
			this.lblSinR1.Enabled = false;
			this.lblSinR1.Location = new System.Drawing.Point( 56, 104 );
			this.lblSinR1.Name = "lblSinR1";
			this.lblSinR1.Size = new System.Drawing.Size( 88, 23 );
			this.lblSinR1.TabIndex = 3;
			this.lblSinR1.Text = "Refresh every ";
			// 
			// txtSinInterval
			// 
			this.txtSinInterval.Enabled = false;
			this.txtSinInterval.Location = new System.Drawing.Point( 144, 104 );
			this.txtSinInterval.MaxLength = 3;
			this.txtSinInterval.Name = "txtSinInterval";
			this.txtSinInterval.Size = new System.Drawing.Size( 32, 20 );
			this.txtSinInterval.TabIndex = 9;
			this.txtSinInterval.Text = "";
			this.txtSinInterval.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tipMyTips.SetToolTip( this.txtSinInterval, "Refresh the grid after the minutes specified in this box" );
			// 
			// rbnSinOnce
			// 
			this.rbnSinOnce.Checked = true;
			this.rbnSinOnce.Location = new System.Drawing.Point( 40, 40 );
			this.rbnSinOnce.Name = "rbnSinOnce";
			this.rbnSinOnce.TabIndex = 7;
			this.rbnSinOnce.TabStop = true;
			this.rbnSinOnce.Text = "Once (default)";
			this.rbnSinOnce.CheckedChanged += new System.EventHandler( this.rbnSinOnce_CheckedChanged );
			// 
			// label2
			// 
			this.label2.Location = new System.Drawing.Point( 16, 16 );
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size( 80, 23 );
			this.label2.TabIndex = 0;
			this.label2.Text = "Frequency:";
			// 
			// rbnSinCont
			// 
			this.rbnSinCont.Location = new System.Drawing.Point( 40, 72 );
			this.rbnSinCont.Name = "rbnSinCont";
			this.rbnSinCont.Size = new System.Drawing.Size( 136, 24 );
			this.rbnSinCont.TabIndex = 8;
			this.rbnSinCont.Text = "Continuous";
			this.rbnSinCont.CheckedChanged += new System.EventHandler( this.rbnSinCont_CheckedChanged );
			// 
			// txtSinIter
			// 
			this.txtSinIter.Enabled = false;
			this.txtSinIter.Location = new System.Drawing.Point( 112, 136 );
			this.txtSinIter.MaxLength = 3;
			this.txtSinIter.Name = "txtSinIter";
			this.txtSinIter.Size = new System.Drawing.Size( 40, 20 );
			this.txtSinIter.TabIndex = 10;
			this.txtSinIter.Text = "";
			this.txtSinIter.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tipMyTips.SetToolTip( this.txtSinIter, "Number of times the grid should refresh" );
			// 
			// lblSinS1
			// 
			this.lblSinS1.Enabled = false;
			this.lblSinS1.Location = new System.Drawing.Point( 56, 136 );
			this.lblSinS1.Name = "lblSinS1";
			this.lblSinS1.Size = new System.Drawing.Size( 56, 23 );
			this.lblSinS1.TabIndex = 3;
			this.lblSinS1.Text = "Stop after ";
			// 
			// lblSinR2
			// 
			this.lblSinR2.Enabled = false;
			this.lblSinR2.Location = new System.Drawing.Point( 184, 104 );
			this.lblSinR2.Name = "lblSinR2";
			this.lblSinR2.Size = new System.Drawing.Size( 88, 23 );
			this.lblSinR2.TabIndex = 3;
			this.lblSinR2.Text = "minutes.";
			// 
			// lblSinS2
			// 
			this.lblSinS2.Enabled = false;
			this.lblSinS2.Location = new System.Drawing.Point( 160, 136 );
			this.lblSinS2.Name = "lblSinS2";
			this.lblSinS2.Size = new System.Drawing.Size( 136, 23 );
			this.lblSinS2.TabIndex = 3;
			this.lblSinS2.Text = "refreshes.";
			// 
			// tabPage1
			// 
			this.tabPage1.Controls.Add( this.label4 );
			this.tabPage1.Controls.Add( this.txtSnmpTimeout );
			this.tabPage1.Controls.Add( this.label3 );
			this.tabPage1.Location = new System.Drawing.Point( 4, 22 );
			this.tabPage1.Name = "tabPage1";
			this.tabPage1.Size = new System.Drawing.Size( 400, 166 );
			this.tabPage1.TabIndex = 2;
			this.tabPage1.Text = "Snmp API Options";
			// 
			// label4
			// 
			this.label4.Location = new System.Drawing.Point( 144, 16 );
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size( 64, 23 );
			this.label4.TabIndex = 11;
			this.label4.Text = "/10 sec";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtSnmpTimeout
			// 
			this.txtSnmpTimeout.Location = new System.Drawing.Point( 88, 17 );
			this.txtSnmpTimeout.MaxLength = 5;
			this.txtSnmpTimeout.Name = "txtSnmpTimeout";
			this.txtSnmpTimeout.Size = new System.Drawing.Size( 40, 20 );
			this.txtSnmpTimeout.TabIndex = 11;
			this.txtSnmpTimeout.Text = "20";
			this.txtSnmpTimeout.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.tipMyTips.SetToolTip( this.txtSnmpTimeout, "Max time to receive a response from the device. Please enter a value 1/10th of a s" +
						"econd." );
			// 
			// label3
			// 
			this.label3.Location = new System.Drawing.Point( 16, 16 );
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size( 64, 23 );
			this.label3.TabIndex = 1;
			this.label3.Text = "Timeout:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnSave
			// 
			this.btnSave.Enabled = false;
			this.btnSave.Location = new System.Drawing.Point( 256, 216 );
			this.btnSave.Name = "btnSave";
			this.btnSave.TabIndex = 4;
			this.btnSave.Text = "&Save";
			this.btnSave.Click += new System.EventHandler( this.btnSave_Click );
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point( 336, 216 );
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 5;
			this.btnClose.Text = "&Close";
			// 
			// AppOptions
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size( 432, 256 );
			this.ControlBox = false;
			this.Controls.Add( this.btnSave );
			this.Controls.Add( this.tabControl1 );
			this.Controls.Add( this.btnClose );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Name = "AppOptions";
			this.Text = "Options";
			this.tabControl1.ResumeLayout( false );
			this.tabGeneral.ResumeLayout( false );
			this.tabSingle.ResumeLayout( false );
			this.tabPage1.ResumeLayout( false );
			this.ResumeLayout( false );

		}

		/// <include file="Doc/AppOptionsDoc.xml" path='MyDoc/AppOptions_rbnGenPublic_CheckedChanged/*' />
		private void rbnGenPublic_CheckedChanged( object sender, System.EventArgs e )
		{
			txtGenOther.Enabled = false;
			btnSave.Enabled = true;
		}

		private void rbnGenPriv_CheckedChanged( object sender, System.EventArgs e )
		{
			txtGenOther.Enabled = false;
			btnSave.Enabled = true;
		}

		private void rbnGenOther_CheckedChanged( object sender, System.EventArgs e )
		{
			// MyConfig stores the community in lower case, so the seed "Public", once saved,
			// reloads as public.
			if(txtGenOther.Text == "")
				txtGenOther.Text = "Public";
			txtGenOther.Enabled = true;
			btnSave.Enabled = true;
		}

		private void rbnSinOnce_CheckedChanged( object sender, System.EventArgs e )
		{
			lblSinR1.Enabled = false;
			lblSinR2.Enabled = false;
			lblSinS1.Enabled = false;
			lblSinS2.Enabled = false;
			txtSinInterval.Enabled = false;
			txtSinIter.Enabled = false;
			btnSave.Enabled = true;
		}

		private void rbnSinCont_CheckedChanged( object sender, System.EventArgs e )
		{
			// Empty boxes get 1, so a save right after switching stores an interval of 1 and one
			// refresh rather than the parse fallbacks.
			if(txtSinInterval.Text == "")
				txtSinInterval.Text = "1";
			if(txtSinIter.Text == "")
				txtSinIter.Text = "1";
			lblSinR1.Enabled = true;
			lblSinR2.Enabled = true;
			lblSinS1.Enabled = true;
			lblSinS2.Enabled = true;
			txtSinInterval.Enabled = true;
			txtSinIter.Enabled = true;
			btnSave.Enabled = true;
		}
		// response to Save button
		/// <include file="Doc/AppOptionsDoc.xml" path='MyDoc/AppOptions_btnSave_Click/*' />
		private void btnSave_Click( object sender, System.EventArgs e )
		{
			double num = 0;
			MyConfig cfg = new MyConfig();
			if(rbnGenPublic.Checked)
				cfg.Community = "public";
			else if(rbnGenPriv.Checked)
				cfg.Community = "private";
			else
				cfg.Community = txtGenOther.Text;
			if(rbnSinOnce.Checked)
			{
				cfg.Iterations = 1;
				cfg.Interval = 0;
			}
			else
			{
				// NumberStyles.Integer with the invariant format checks that the text is a whole
				// number before int.Parse runs, and MaxLength 3 keeps it at most 999, so it fits
				// an int. An empty or unparsable interval is stored as 0 and an unparsable count
				// as 1.
				if(double.TryParse( txtSinInterval.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out num ))
					cfg.Interval = int.Parse( txtSinInterval.Text );
				else
					cfg.Interval = 0;
				if(double.TryParse( txtSinIter.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out num ))
					cfg.Iterations = int.Parse( txtSinIter.Text );
				else
					cfg.Iterations = 1;
			}
			// The timeout is written only when it parses; otherwise cfg.SnmpTimeout keeps the
			// value the new MyConfig gave it. The box is labelled in tenths of a second, so 20
			// means two seconds, and MaxLength 5 caps it at 99999.
			if(txtSnmpTimeout.Text != "" && double.TryParse( txtSnmpTimeout.Text, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out num ))
				cfg.SnmpTimeout = int.Parse( txtSnmpTimeout.Text );
			cfg.SaveData();
			btnSave.Enabled = false;
		}
		// numeric only keypress
		/// <include file="Doc/AppOptionsDoc.xml" path='MyDoc/AppOptions_txtInterval_KeyPress/*' />
		private void txtNum_KeyPress( object sender, KeyPressEventArgs e )
		{
			// Key code 8 is Backspace; setting Handled drops every other non-digit key. Pasted
			// text does not pass through this handler, so the parse checks in btnSave_Click still
			// apply to it.
			if(!char.IsDigit(e.KeyChar) && e.KeyChar != 8)
				e.Handled = true;
		}
		/// <include file="Doc/AppOptionsDoc.xml" path='MyDoc/AppOptions_txtInt_TextChanged/*' />
		private void txtInt_TextChanged( object sender, EventArgs e )
		{
			btnSave.Enabled = true;
		}
	}
}

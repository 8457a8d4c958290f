/*
 * Shows a window where the user picks between querying one IP address or a range of addresses,
 * then opens a modal Requests window with a start and an end value. The two radio buttons both
 * call setupForm, which enables one group of inputs and disables the other. When the user leaves
 * the range start box, or switches to range mode, its first three octets are copied into the label
 * in front of the last-octet box. Key filters limit what can be typed, and the menu opens the
 * options dialog, the help file through the shell, and the about box.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SnmpObserver
{
	public class MainForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.TextBox txtIp;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem mnuFile;
		private System.Windows.Forms.MenuItem mnuFileOptions;
		private System.Windows.Forms.MenuItem menuItem3;
		private System.Windows.Forms.MenuItem mnuFileExit;
		private System.Windows.Forms.MenuItem mnuHelp;
		private System.Windows.Forms.MenuItem mnuHelpContents;
		private System.Windows.Forms.MenuItem mnuHelpAbout;
		private System.Windows.Forms.TextBox txtIpFrom;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Panel panel2;
		private System.Windows.Forms.RadioButton rbnSingle;
		private System.Windows.Forms.RadioButton rbnAuto;
		private System.Windows.Forms.Label lblAppName;
		private System.Windows.Forms.Label lblIp;
		private System.Windows.Forms.Label lblIpFrom;
		private System.Windows.Forms.Label lblIpTo;
		private System.Windows.Forms.Label lblIpAddTo;
		private System.Windows.Forms.ToolTip tipMyTips;
		private System.Windows.Forms.TextBox txtIpTo;
		private System.Windows.Forms.Button btnGo;
		private System.ComponentModel.IContainer components;

		private const string HELP_FILE_NAME = "SnmpObserverHelp.rtf";

		public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();

			lblAppName.Text = Application.ProductName + " " + Application.ProductVersion;
			this.Text = lblAppName.Text;
			// Setting Checked raises CheckedChanged, so setupForm runs and the range controls
			// start disabled; this only works after InitializeComponent has wired the handlers.
			rbnSingle.Checked = true;
			// txtIp and txtIpFrom share a filter that allows dots, while txtIpTo holds only a last
			// octet, so its filter rejects dots.
			txtIp.KeyPress += new KeyPressEventHandler(txtIp_KeyPress);
			txtIpFrom.KeyPress += new KeyPressEventHandler(txtIp_KeyPress);
			txtIpTo.KeyPress += new KeyPressEventHandler(txtIpTo_KeyPress);
		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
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

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblAppName = new System.Windows.Forms.Label();
			this.txtIp = new System.Windows.Forms.TextBox();
			this.lblIp = new System.Windows.Forms.Label();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.mnuFile = new System.Windows.Forms.MenuItem();
			this.mnuFileOptions = new System.Windows.Forms.MenuItem();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.mnuFileExit = new System.Windows.Forms.MenuItem();
			this.mnuHelp = new System.Windows.Forms.MenuItem();
			this.mnuHelpContents = new System.Windows.Forms.MenuItem();
			this.mnuHelpAbout = new System.Windows.Forms.MenuItem();
			this.rbnSingle = new System.Windows.Forms.RadioButton();
			this.rbnAuto = new System.Windows.Forms.RadioButton();
			this.txtIpFrom = new System.Windows.Forms.TextBox();
			this.lblIpFrom = new System.Windows.Forms.Label();
			this.lblIpTo = new System.Windows.Forms.Label();
			this.panel1 = new System.Windows.Forms.Panel();
			this.panel2 = new System.Windows.Forms.Panel();
			this.lblIpAddTo = new System.Windows.Forms.Label();
			this.tipMyTips = new System.Windows.Forms.ToolTip(this.components);
			this.txtIpTo = new System.Windows.Forms.TextBox();
			this.btnGo = new System.Windows.Forms.Button();
			this.panel2.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblAppName
			// 
			this.lblAppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 10F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblAppName.Location = new System.Drawing.Point(16, 8);
			this.lblAppName.Name = "lblAppName";
			this.lblAppName.Size = new System.Drawing.Size(368, 23);
			this.lblAppName.TabIndex = 11;
			this.lblAppName.Text = "SNMP Observer v1.0";
			this.lblAppName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// txtIp
			// 
			this.txtIp.Location = new System.Drawing.Point(128, 80);
			this.txtIp.MaxLength = 15;
			this.txtIp.Name = "txtIp";
			this.txtIp.Size = new System.Drawing.Size(104, 20);
			this.txtIp.TabIndex = 0;
			this.txtIp.Text = "127.0.0.1";
			this.tipMyTips.SetToolTip(this.txtIp, "Enter the IP address to query network device");
			// 
			// lblIp
			// 
			this.lblIp.BackColor = System.Drawing.Color.RosyBrown;
			this.lblIp.Location = new System.Drawing.Point(24, 80);
			this.lblIp.Name = "lblIp";
			this.lblIp.Size = new System.Drawing.Size(72, 23);
			this.lblIp.TabIndex = 11;
			this.lblIp.Text = "IP address:";
			this.lblIp.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.mnuFile,
																					  this.mnuHelp});
			// 
			// mnuFile
			// 
			this.mnuFile.Index = 0;
			this.mnuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuFileOptions,
																					this.menuItem3,
																					this.mnuFileExit});
			this.mnuFile.Text = "&File";
			// 
			// mnuFileOptions
			// 
			this.mnuFileOptions.Index = 0;
			this.mnuFileOptions.Text = "&Options";
			this.mnuFileOptions.Click += new System.EventHandler(this.mnuFileOptions_Click);
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 1;
			this.menuItem3.Text = "-";
			// 
			// mnuFileExit
			// 
			this.mnuFileExit.Index = 2;
			this.mnuFileExit.Text = "E&xit";
			this.mnuFileExit.Click += new System.EventHandler(this.mnuFileExit_Click);
			// 
			// mnuHelp
			// 
			this.mnuHelp.Index = 1;
			this.mnuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					this.mnuHelpContents,
																					this.mnuHelpAbout});
			this.mnuHelp.Text = "&Help";
			// 
			// mnuHelpContents
			// 
			this.mnuHelpContents.Index = 0;
			this.mnuHelpContents.Text = "&Contents";
			this.mnuHelpContents.Click += new System.EventHandler(this.mnuHelpContents_Click);
			// 
			// mnuHelpAbout
			// 
			this.mnuHelpAbout.Index = 1;
			this.mnuHelpAbout.Text = "&About";
			this.mnuHelpAbout.Click += new System.EventHandler(this.mnuHelpAbout_Click);
			// 
			// rbnSingle
			// 
			this.rbnSingle.BackColor = System.Drawing.Color.RosyBrown;
			this.rbnSingle.Location = new System.Drawing.Point(16, 48);
			this.rbnSingle.Name = "rbnSingle";
			this.rbnSingle.TabIndex = 7;
			this.rbnSingle.Text = "Single IP";
			this.rbnSingle.CheckedChanged += new System.EventHandler(this.rbnSingle_CheckedChanged);
			// 
			// rbnAuto
			// 
			this.rbnAuto.BackColor = System.Drawing.Color.RosyBrown;
			this.rbnAuto.Location = new System.Drawing.Point(16, 136);
			this.rbnAuto.Name = "rbnAuto";
			this.rbnAuto.Size = new System.Drawing.Size(152, 24);
			this.rbnAuto.TabIndex = 1;
			this.rbnAuto.Text = "Auto Discovery Mode";
			this.rbnAuto.CheckedChanged += new System.EventHandler(this.rbnAuto_CheckedChanged);
			// 
			// txtIpFrom
			// 
			this.txtIpFrom.Location = new System.Drawing.Point(128, 168);
			this.txtIpFrom.MaxLength = 15;
			this.txtIpFrom.Name = "txtIpFrom";
			this.txtIpFrom.Size = new System.Drawing.Size(96, 20);
			this.txtIpFrom.TabIndex = 2;
			this.txtIpFrom.Text = "127.0.0.1";
			this.tipMyTips.SetToolTip(this.txtIpFrom, "Enter the first IP address to query");
			this.txtIpFrom.LostFocus += new System.EventHandler(this.txtIpFrom_LostFocus);
			// 
			// lblIpFrom
			// 
			this.lblIpFrom.BackColor = System.Drawing.Color.RosyBrown;
			this.lblIpFrom.Location = new System.Drawing.Point(24, 168);
			this.lblIpFrom.Name = "lblIpFrom";
			this.lblIpFrom.Size = new System.Drawing.Size(104, 23);
			this.lblIpFrom.TabIndex = 11;
			this.lblIpFrom.Text = "IP Address Range:";
			this.lblIpFrom.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblIpTo
			// 
			this.lblIpTo.BackColor = System.Drawing.Color.RosyBrown;
			this.lblIpTo.Location = new System.Drawing.Point(232, 168);
			this.lblIpTo.Name = "lblIpTo";
			this.lblIpTo.Size = new System.Drawing.Size(24, 23);
			this.lblIpTo.TabIndex = 11;
			this.lblIpTo.Text = "to:";
			this.lblIpTo.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.Color.RosyBrown;
			this.panel1.Location = new System.Drawing.Point(8, 40);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(376, 80);
			this.panel1.TabIndex = 7;
			// 
			// panel2
			// 
			this.panel2.BackColor = System.Drawing.Color.RosyBrown;
			this.panel2.Controls.Add(this.txtIpTo);
			this.panel2.Controls.Add(this.lblIpAddTo);
			this.panel2.Location = new System.Drawing.Point(8, 128);
			this.panel2.Name = "panel2";
			this.panel2.Size = new System.Drawing.Size(376, 80);
			this.panel2.TabIndex = 7;
			// 
			// lblIpAddTo
			// 
			this.lblIpAddTo.BackColor = System.Drawing.Color.RosyBrown;
			this.lblIpAddTo.Location = new System.Drawing.Point(248, 40);
			this.lblIpAddTo.Name = "lblIpAddTo";
			this.lblIpAddTo.Size = new System.Drawing.Size(80, 23);
			this.lblIpAddTo.TabIndex = 11;
			this.lblIpAddTo.Text = "127.0.0.";
			this.lblIpAddTo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			// 
			// txtIpTo
			// 
			this.txtIpTo.Location = new System.Drawing.Point(336, 41);
			this.txtIpTo.MaxLength = 3;
			this.txtIpTo.Name = "txtIpTo";
			this.txtIpTo.Size = new System.Drawing.Size(32, 20);
			this.txtIpTo.TabIndex = 3;
			this.txtIpTo.Text = "2";
			this.tipMyTips.SetToolTip(this.txtIpTo, "Enter the last IP address to query");
			// 
			// btnGo
			// 
			this.btnGo.Location = new System.Drawing.Point(304, 216);
			this.btnGo.Name = "btnGo";
			this.btnGo.TabIndex = 12;
			this.btnGo.Text = "&Go";
			this.tipMyTips.SetToolTip(this.btnGo, "Click here to proceed");
			this.btnGo.Click += new System.EventHandler(this.btnGo_Click);
			// 
			// MainForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(390, 247);
			this.Controls.Add(this.btnGo);
			this.Controls.Add(this.rbnAuto);
			this.Controls.Add(this.rbnSingle);
			this.Controls.Add(this.lblAppName);
			this.Controls.Add(this.txtIpFrom);
			this.Controls.Add(this.txtIp);
			this.Controls.Add(this.lblIpFrom);
			this.Controls.Add(this.lblIpTo);
			this.Controls.Add(this.lblIp);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.panel2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "MainForm";
			this.Text = "SNMP Observer v1.0";
			this.panel2.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			Application.Run(new MainForm());
		}

		private void btnGo_Click(object sender, System.EventArgs e)
		{
			// Add Ip to list and show them
			Requests r = new Requests();
			try
			{
				// The finally block restores the cursor and disposes the window even if Init or the
				// dialog throws.
				this.Cursor = Cursors.WaitCursor;
				if (rbnSingle.Checked)
				{
					// ShowOneRow is set only in single mode; range mode leaves the Requests
					// default.
					r.ShowOneRow = true;
					r.Init(txtIp.Text,txtIp.Text);
					r.ShowDialog();
				}
				else
				{
					r.Init(txtIpFrom.Text, txtIpTo.Text);
					r.ShowDialog();
				}
			}
			finally
			{
				this.Cursor = Cursors.Default;
				// A form shown with ShowDialog is not disposed when it closes, so it is disposed
				// here.
				r.Dispose();
			}
		}

		private void mnuFileExit_Click(object sender, System.EventArgs e)
		{
			Close();	
		}

		private void mnuHelpContents_Click(object sender, System.EventArgs e)
		{
			try
			{
				// Starting a document name opens it with the shell's associated program, looked up
				// relative to the current working directory; a missing file or missing association
				// ends up in the catch.
				System.Diagnostics.Process.Start(HELP_FILE_NAME);
			}
			catch(Exception ex)
			{
				MessageBox.Show(this, 
					string.Format("An error occured while launching the help file \"{0}\":\r\n\t {1}", HELP_FILE_NAME,ex.Message),
					"Error", 
					MessageBoxButtons.OK,
					MessageBoxIcon.Error);
			}
		}

		private void mnuHelpAbout_Click(object sender, System.EventArgs e)
		{
			AboutMe a = new AboutMe();
			a.ShowDialog();
		}

		/// <summary>
		/// Switching modes raises CheckedChanged on both buttons, so setupForm runs twice; it reads
		/// only rbnAuto.Checked, so both runs give the same state.
		/// </summary>
		private void rbnSingle_CheckedChanged(object sender, System.EventArgs e)
		{
			setupForm();
		}

		private void rbnAuto_CheckedChanged(object sender, System.EventArgs e)
		{
			setupForm();
		}

		private void setupForm()
		{
			if (rbnAuto.Checked)
			{
				lblIp.Enabled = false;
				lblIpFrom.Enabled = true;
				lblIpTo.Enabled = true;
				lblIpAddTo.Enabled = true;
				txtIp.Enabled = false;
				txtIpFrom.Enabled = true;
				txtIpTo.Enabled = true;
				// This refreshes the prefix label on entering range mode, so it matches whatever
				// txtIpFrom already holds.
				FillIp();
			}
			else
			{
				lblIp.Enabled = true;
				lblIpFrom.Enabled = false;
				lblIpTo.Enabled = false;
				lblIpAddTo.Enabled = false;
				txtIp.Enabled = true;
				txtIpFrom.Enabled = false;
				txtIpTo.Enabled = false;
			}
		}

		private void mnuFileOptions_Click(object sender, System.EventArgs e)
		{
			AppOptions a = new AppOptions();
			a.ShowDialog();
		}

		private void txtIpFrom_LostFocus(object sender, System.EventArgs e)
		{
			FillIp();
		}

		private void FillIp()
		{
			string ip = txtIpFrom.Text;
			Array a;
			a = ip.Split('.');
			if (a.Length ==4)
				lblIpAddTo.Text = string.Format("{0}.{1}.{2}.", a.GetValue(0), a.GetValue(1), a.GetValue(2));
		}

		private void txtIp_KeyPress(object sender, KeyPressEventArgs e)
		{
			// (char)8 is backspace; setting Handled drops the key so the text box never receives
			// it.
			if (!char.IsDigit(e.KeyChar) && e.KeyChar != '.' && e.KeyChar != (char)8)
				e.Handled = true;
		}

		private void txtIpTo_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (!char.IsDigit(e.KeyChar) && e.KeyChar != (char)8)
				e.Handled = true;
		}
	}
}

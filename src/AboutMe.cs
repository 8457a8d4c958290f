/*
 * Shows an about box whose product name and version come from the Application properties and whose
 * body text is set in the constructor. The box closes when Ok or Escape is pressed, or on its own
 * when the timer first ticks.
 */
using System; 
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SnmpObserver
{
	/// <summary>
	/// Summary description for AboutMe.
	/// </summary>
	public class AboutMe : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Timer tmrClose;
		private System.Windows.Forms.Label lblVersion;
		private System.Windows.Forms.Label lblAppName;
		private System.Windows.Forms.TextBox txtInfo;
		private System.ComponentModel.IContainer components;
		public AboutMe()
		{
			InitializeComponent();
			// The timer interval is 8000 ms, so the box closes itself eight seconds after
			// construction unless it is closed sooner.
			tmrClose.Start();
			// Replaces the placeholder version text set at design time.
			lblVersion.Text = "Version "+Application.ProductVersion;
			lblAppName.Text = Application.ProductName;
			txtInfo.Text = "\r\nby\r\nJ. Doe\r\nauthor@mail.example\r\n\r\nfor\r\nSenior Project II\r\nSample College - 2005\r\n\r\nusing\r\nSNMP++ v3.2.16\r\ncreated by John Smith\r\nupdated and maintained by Alan Brown and Carl White\r\nhttp://www.agentpp.com/snmp_pp3_x/snmpp3_x.html\r\n\r\nand\r\nSNMP++.Net v1.14\r\nported by Mark Green\r\nhttp://snmp-net.example/snmp_ppnet/";
		}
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
			this.btnClose = new System.Windows.Forms.Button();
			this.lblAppName = new System.Windows.Forms.Label();
			this.lblVersion = new System.Windows.Forms.Label();
			this.tmrClose = new System.Windows.Forms.Timer( this.components );
			this.txtInfo = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// btnClose
			// 
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point( 144, 272 );
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 0;
			this.btnClose.Text = "&Ok";
			this.btnClose.Click += new System.EventHandler( this.btnClose_Click );
			// 
			// lblAppName
			// 
			this.lblAppName.Font = new System.Drawing.Font( "Comic Sans MS", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)) );
			this.lblAppName.ForeColor = System.Drawing.Color.Beige;
			this.lblAppName.Location = new System.Drawing.Point( 10, 8 );
			this.lblAppName.Name = "lblAppName";
			this.lblAppName.Size = new System.Drawing.Size( 342, 24 );
			this.lblAppName.TabIndex = 1;
			this.lblAppName.Text = "SNMP Observer";
			this.lblAppName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// lblVersion
			// 
			this.lblVersion.Location = new System.Drawing.Point( 10, 40 );
			this.lblVersion.Name = "lblVersion";
			this.lblVersion.Size = new System.Drawing.Size( 344, 23 );
			this.lblVersion.TabIndex = 2;
			this.lblVersion.Text = "Version 0.5";
			this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// tmrClose
			// 
			this.tmrClose.Interval = 8000;
			this.tmrClose.Tick += new System.EventHandler( this.tmrClose_Tick );
			// 
			// txtInfo
			// 
			this.txtInfo.BackColor = System.Drawing.SystemColors.GrayText;
			this.txtInfo.Location = new System.Drawing.Point( 8, 72 );
			this.txtInfo.Multiline = true;
			this.txtInfo.Name = "txtInfo";
			this.txtInfo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtInfo.Size = new System.Drawing.Size( 344, 192 );
			this.txtInfo.TabIndex = 3;
			this.txtInfo.Text = "";
			this.txtInfo.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			// 
			// AboutMe
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.BackColor = System.Drawing.SystemColors.GrayText;
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size( 358, 310 );
			this.ControlBox = false;
			this.Controls.Add( this.txtInfo );
			this.Controls.Add( this.lblVersion );
			this.Controls.Add( this.lblAppName );
			this.Controls.Add( this.btnClose );
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AboutMe";
			this.Opacity = 0.99;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.ResumeLayout( false );

		}

		private void btnClose_Click( object sender, System.EventArgs e )
		{
			Close();
		}

		private void tmrClose_Tick( object sender, System.EventArgs e )
		{
			Close();
		}
	}
}

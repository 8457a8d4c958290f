using System;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace SnmpObserver
{
	/// <summary>
	/// Shows the system group of one address, or of a range, in a grid, and reloads it on the
	/// Monitoring Duration schedule saved in the options.
	/// </summary>
	public class Requests : System.Windows.Forms.Form
	{
		private System.Windows.Forms.DataGrid grdRequests;
		private System.Windows.Forms.Button btnClose;
		private System.Windows.Forms.Timer tmrRefresh;
		private System.ComponentModel.IContainer components;

		private bool showOneRow;
		private string ipFrom;
		private string ipTo;
		private int loads;
		private int iterations;

		/// <summary>
		/// True queries the single address given to Init; false queries the range.
		/// </summary>
		public bool ShowOneRow
		{
			get {return showOneRow;}
			set {showOneRow = value;}
		}

		public Requests()
		{
			InitializeComponent();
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
			this.grdRequests = new System.Windows.Forms.DataGrid();
			this.btnClose = new System.Windows.Forms.Button();
			this.tmrRefresh = new System.Windows.Forms.Timer( this.components );
			((System.ComponentModel.ISupportInitialize)(this.grdRequests)).BeginInit();
			this.SuspendLayout();
			// 
			// grdRequests
			// 
			this.grdRequests.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.grdRequests.CaptionText = "Requests";
			this.grdRequests.DataMember = "";
			this.grdRequests.Location = new System.Drawing.Point( 8, 8 );
			this.grdRequests.Name = "grdRequests";
			this.grdRequests.ReadOnly = true;
			this.grdRequests.Size = new System.Drawing.Size( 616, 264 );
			this.grdRequests.TabIndex = 0;
			// 
			// btnClose
			// 
			this.btnClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnClose.Location = new System.Drawing.Point( 552, 280 );
			this.btnClose.Name = "btnClose";
			this.btnClose.TabIndex = 1;
			this.btnClose.Text = "&Close";
			// 
			// tmrRefresh
			// 
			this.tmrRefresh.Tick += new System.EventHandler( this.tmrRefresh_Tick );
			// 
			// Requests
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 13 );
			this.CancelButton = this.btnClose;
			this.ClientSize = new System.Drawing.Size( 632, 312 );
			this.Controls.Add( this.grdRequests );
			this.Controls.Add( this.btnClose );
			this.Name = "Requests";
			this.Text = "Requests";
			this.Closed += new System.EventHandler( this.Requests_Closed );
			((System.ComponentModel.ISupportInitialize)(this.grdRequests)).EndInit();
			this.ResumeLayout( false );

		}

		/// <summary>
		/// Loads the grid for the address (single) or from the first address to the last octet
		/// (range), and starts the refresh timer when the options ask for more than one load.
		/// </summary>
		public void Init(string from, string to)
		{
			ipFrom = from;
			ipTo = to;
			MyConfig cfg = new MyConfig();
			iterations = cfg.Iterations;
			loads = 0;
			LoadGrid();
			if(cfg.Iterations > 1 && cfg.Interval > 0)
			{
				tmrRefresh.Interval = cfg.Interval * 60000;
				tmrRefresh.Start();
			}
		}

		private void LoadGrid()
		{
			SnmpObsUtils utils = new SnmpObsUtils();
			DataSet ds = showOneRow ? utils.LoadData(ipFrom) : utils.LoadData(ipFrom, ipTo);
			grdRequests.DataSource = ds.Tables["Requests"];
			loads++;
		}

		private void tmrRefresh_Tick( object sender, System.EventArgs e )
		{
			LoadGrid();
			if(loads >= iterations)
				tmrRefresh.Stop();
		}

		private void Requests_Closed( object sender, System.EventArgs e )
		{
			tmrRefresh.Stop();
		}
	}
}

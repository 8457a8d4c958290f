/*
 * Holds the application settings and reads them from, or writes them to, an XML file through a
 * DataSet. The constructor loads at once, and SaveData writes one AppOptions table with a single
 * row of five string columns, the shape LoadData reads back from the first table's first row.
 * Community is lowercased both when it is stored and when it is read.
 */
using System;
using System.Data;
using System.Globalization;

namespace SnmpObserver
{
	/// <summary>
	/// Summary description for MyConfig.
	/// </summary>
	public class MyConfig
	{
		private int interval;
		private int iterations;
		private string community;
		private int snmpTimeout;
		private int snmpRetries;

		public int Interval
		{
			get {return interval;}
			set {interval = value;}
		}

		public int Iterations
		{
			get{return iterations;}
			set{iterations = value;}
		}

		public int SnmpTimeout
		{
			get{return snmpTimeout;}
			set{snmpTimeout = value;}
		}

		public int SnmpRetries
		{
			get{return snmpRetries;}
			set{snmpRetries = value;}
		}

		public string Community
		{
			get{return community.ToLower();}
			set{community = value.ToLower();}
		}

		public MyConfig()
		{
			LoadData();
		}

		public void LoadData()
		{
			DataSet d = new DataSet();
			try
			{
				// The relative path resolves against the current working directory.
				d.ReadXml("SnmpObserver.ini");
				// Populate values
				DataRow r = d.Tables[0].Rows[0]; // AppOptions
				double md = 0;
				//Get Interval
				if (Double.TryParse(r["Interval"].ToString(), NumberStyles.Integer, NumberFormatInfo.InvariantInfo,out md))
					interval = int.Parse(r["Interval"].ToString());
				else
					interval = 0;
				//Get Iterations
				md=0;
				if (Double.TryParse(r["Iterations"].ToString(), NumberStyles.Integer, NumberFormatInfo.InvariantInfo,out md))
					iterations = int.Parse(r["Iterations"].ToString());
				else
					iterations = 0;
				//Get SnmpRetries
				if (Double.TryParse(r["SnmpRetries"].ToString(), NumberStyles.Integer, NumberFormatInfo.InvariantInfo,out md))
					snmpRetries = int.Parse(r["SnmpRetries"].ToString());
				else
					snmpRetries = 1;
				//Get SnmpTimeout
				if (Double.TryParse(r["SnmpTimeout"].ToString(), NumberStyles.Integer, NumberFormatInfo.InvariantInfo,out md))
					snmpTimeout = int.Parse(r["SnmpTimeout"].ToString());
				else
					snmpTimeout = 30;
				//Get Community
				community = r["Community"].ToString();
			}
			catch(Exception)
			{
				// Any failure, even after some fields were already read, overwrites all five
				// values.
				interval=0;
				snmpTimeout = 1;
				snmpRetries = 1;
				community = "Public";
				iterations=1;
			}
		}

		public void SaveData()
		{
			// The DataSet name becomes the XML root element, with one AppOptions element holding
			// the row.
			DataSet ds = new DataSet("SnmpObserver");

			DataColumn col;
			DataTable t = new DataTable("AppOptions");
			DataRow row = t.NewRow();
			// Create col
			col = new DataColumn("Community", System.Type.GetType("System.String"));
			t.Columns.Add(col);
			col = new DataColumn("Iterations", System.Type.GetType("System.String"));
			t.Columns.Add(col);
			col = new DataColumn("Interval", System.Type.GetType("System.String"));
			t.Columns.Add(col);
			col = new DataColumn("SnmpTimeout", System.Type.GetType("System.String"));
			t.Columns.Add(col);
			col = new DataColumn("SnmpRetries", System.Type.GetType("System.String"));
			t.Columns.Add(col);
			// Fill with new values
			row["Community"] = community;
			// The integer values go into string columns and are written as text, e.g. 30 as "30",
			// which LoadData parses back.
			row["Iterations"] = iterations;
			row["Interval"] = interval;
			row["SnmpTimeout"]= snmpTimeout;
			row["SnmpRetries"]= snmpRetries;
			// Add row to table
			t.Rows.Add(row);
			// Add table to dataset
			ds.Tables.Add(t);
			// Write out values
			ds.WriteXml("SnmpObserver.ini");
		}
	}
}

/*
 * Queries devices over SNMP version 1 for the standard system group and returns the values as
 * ADO.NET rows with seven text columns. A lookup table built in the constructor maps between OIDs
 * and object names: the walks start from its "system" entry and use its Oid keys to put each reply
 * in the right column. The single-address LoadData walks the subtree with repeated GetNext
 * requests and fills one row. The range overload calls it once per final octet and copies each row
 * into one combined table. GetIpData runs the same walk with fixed settings and returns the row
 * without adding it to a table. Exceptions raised during a walk end up in the Description column
 * rather than being thrown.
 */
using System;
using System.Collections;
using System.Data;
using System.Net.Sockets;
using System.Globalization;

using Org.Snmp.Snmp_pp;

namespace SnmpObserver
{
    public class SnmpObsUtils
    {
        /// <summary>
        /// Map keyed three ways: dotted string to name, Oid to name, and name to Oid. In this
        /// class, lookups use only the Oid and name keys; the dotted strings just seed the others.
        /// </summary>
        private readonly Hashtable SYSOID2NAME_;

        public SnmpObsUtils()
        {
            // Called before the table is filled and before any Oid is constructed.
            CRT.Auto.Initialize();

            SYSOID2NAME_ = new Hashtable();

            // The system group root has no ".0" suffix because it names a subtree rather than a
            // scalar instance; the walks start here.
            SYSOID2NAME_.Add("1.3.6.1.2.1.1", "system");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.1.0", "sysDescr");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.2.0", "sysObjectID");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.3.0", "sysUpTime");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.4.0", "sysContact");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.5.0", "sysName");

            SYSOID2NAME_.Add("1.3.6.1.2.1.1.6.0", "sysLocation");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.7.0", "sysServices");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.8.0", "sysORLastChange");
            SYSOID2NAME_.Add("1.3.6.1.2.1.1.9.0", "sysORTable");

            // Iterates over a clone because adding to a Hashtable while enumerating its own Keys
            // throws InvalidOperationException. Each of the ten string keys gains an Oid key and a
            // name key, so the map ends with 30 entries; Add would throw ArgumentException if a
            // name repeated.
            foreach (object skey in ((Hashtable)SYSOID2NAME_.Clone()).Keys)
            {
                string sname = (string)SYSOID2NAME_[skey];
                Oid okey = new Oid(skey.ToString());

                SYSOID2NAME_.Add(okey, sname);
                SYSOID2NAME_.Add(sname, okey);
            }
        }

        /// <summary>
        /// Walks the system group of one agent and returns a DataSet whose "Requests" table holds
        /// exactly one row for that address.
        /// </summary>
        public DataSet LoadData(String ipAddress)
        {
            //config
            MyConfig config = new MyConfig();
            //Table row
            DataRow row;
            //create DataSet
            DataSet ds = new DataSet();
            //create DataTable
            DataTable dt = ds.Tables.Add("Requests");
            //create column in dataTable
            dt.Columns.Add("ObjectId");
            dt.Columns.Add("Name");
            dt.Columns.Add("Description");
            dt.Columns.Add("Contact");
            dt.Columns.Add("Location");
            dt.Columns.Add("Uptime");
            dt.Columns.Add("Ip");
            //create data in dataTable
            row = dt.NewRow();
            // "ip" finds the "Ip" column because DataTable column lookup falls back to a
            // case-insensitive match.
            row["ip"] = ipAddress;

            // These are static defaults, set on every call, and they apply to the target created
            // below. The configured timeout is multiplied by 100, so a value of 50 becomes 5000.
            SnmpTarget.DefaultTimeout = config.SnmpTimeout * 100;
            SnmpTarget.DefaultRetries = config.SnmpRetries;

            try
            {
                using (Snmp snmp = new Snmp(false))
                {
                    UdpAddress ua = new UdpAddress(ipAddress);

                    SnmpVersion version = SnmpVersion.Ver1;

                    // The same configured community string is passed in both community positions.
                    CTarget ctarget = new CTarget(ua, version, config.Community, config.Community);

                    Oid oid = (Oid)SYSOID2NAME_["system"];
                    Vb vb = new Vb(oid);
                    // GetNext returns the first object after the given OID, so starting at the
                    // subtree root yields the first object of the system group.
                    Pdu pdu = new Pdu(PduType.GetNext, vb);
                    while (true)
                    {
                        Pdu resp = snmp.Invoke(pdu, ctarget);
                        vb = resp[0];
                        Oid roid = vb.Oid;
                        // Ends the walk once the agent answers with an OID outside the system
                        // subtree, meaning the last object of the group has been passed.
                        if (roid.StartsWith(oid) == false)
                        {
                            break;
                        }
                        SnmpSyntax svalue = vb.Value;
                        // A reply OID not in the map, such as an instance inside sysORTable, gives
                        // null, matches no case, and is simply stepped over.
                        switch ((string)SYSOID2NAME_[roid])
                        {
                            case "sysDescr":
                                row["Description"] = svalue;
                                break;
                            case "sysObjectID":
                                row["ObjectId"] = svalue;
                                break;
                            case "":
                                break;
                            case "sysName":
                                row["Name"] = svalue;
                                break;
                            case "sysContact":
                                row["Contact"] = svalue;
                                break;
                            case "sysLocation":
                                row["Location"] = svalue;
                                break;
                            case "sysUpTime":
                                row["Uptime"] = svalue;
                                break;
                        }

                        // The next request carries the OID just returned, so each GetNext advances
                        // the walk by one object.
                        pdu = pdu.Clone(vb);
                    }
                    dt.Rows.Add(row);
                }
                return ds;
            }
            catch (Exception e)
            {
                // Any values stored before the failure stay in the row, and the row is still
                // added, so callers always find one row.
                row["Description"] = e.Message;
                dt.Rows.Add(row);
                return ds;
            }
            finally
            {
            }
        }

        /// <summary>
        /// Scans a range in which the first argument is a full IPv4 address and the second is only
        /// the last octet of the final address.
        /// </summary>
        public DataSet LoadData(String ipAddressFrom, String ipAddressTo)
        {
            string baseIp = "";
            int iFromIndex = 0, iToIndex = 0;
            double dTemp = 0;
            string[] pieces = ipAddressFrom.Split('.');
            // If the address does not split into four parts, baseIp stays empty and the start
            // index stays 0, so the queried addresses become bare numbers.
            if (pieces.Length == 4)
            {
                // TryParse checks the octet before int.Parse runs; text that is not an integer
                // leaves the start index at 0.
                if (double.TryParse(pieces.GetValue(3).ToString(), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out dTemp))
                    iFromIndex = int.Parse(pieces.GetValue(3).ToString());

                baseIp = String.Format("{0}.{1}.{2}.", pieces.GetValue(0), pieces.GetValue(1), pieces.GetValue(2));
            }

            // Parsed the same way; a value that is not an integer leaves the end index at 0.
            if (double.TryParse(ipAddressTo, NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out dTemp))
                iToIndex = int.Parse(ipAddressTo);


            DataSet ds = new DataSet("Requests");
            //create DataTable
            DataTable dt = ds.Tables.Add("Requests");
            //create column in dataTable
            dt.Columns.Add("ObjectId");
            dt.Columns.Add("Name");
            dt.Columns.Add("Description");
            dt.Columns.Add("Contact");
            dt.Columns.Add("Location");
            dt.Columns.Add("Uptime");
            dt.Columns.Add("Ip");

            for (int i = iFromIndex; i <= iToIndex; i++)
            {

                DataSet localds = LoadData(baseIp + i.ToString());
                
                // Rows[0] relies on the single-address overload adding its row on both the success
                // and the failure path.
                DataRow localrow = localds.Tables[0].Rows[0];        

                // Values are copied into a new row because a DataRow belongs to the table that
                // created it and cannot be added to another table.
                DataRow row = dt.NewRow();
                row["ObjectId"] = localrow["ObjectId"];
                row["Name"] = localrow["Name"];
                row["Description"] = localrow["Description"];
                row["Contact"] = localrow["Contact"];
                row["Location"] = localrow["Location"];
                row["Uptime"] = localrow["Uptime"];
                row["Ip"] = localrow["Ip"];

                dt.Rows.Add(row);
            }
            return ds;
        }

        bool isIpLessEqual(string Ip1, string Ip2)
        {
            string[] pieces1 = Ip1.Split('.');
            string[] pieces2 = Ip2.Split('.');
            return true;
        }
        /// <summary>
        /// Runs the same walk as the single-address LoadData for ipAddressFrom, but with a 5000
        /// timeout, 2 retries and the "public" community instead of the configured values.
        /// </summary>
        public DataRow GetIpData(String ipAddressFrom, String ipAddressTo)
        {

            //Table row
            DataRow row;
            //create DataSet
            DataSet ds = new DataSet();
            //create DataTable
            DataTable dt = ds.Tables.Add("Requests");
            //create column in dataTable
            dt.Columns.Add("ObjectId");
            dt.Columns.Add("Name");
            dt.Columns.Add("Description");
            dt.Columns.Add("Contact");
            dt.Columns.Add("Location");
            dt.Columns.Add("Uptime");
            dt.Columns.Add("Ip");
            //create data in dataTable
            row = dt.NewRow();
            row["ip"] = ipAddressFrom;
            SnmpTarget.DefaultTimeout = 5000;
            SnmpTarget.DefaultRetries = 2;

            try
            {
                using (Snmp snmp = new Snmp(false))
                {
                    UdpAddress ua = new UdpAddress(ipAddressFrom);

                    SnmpVersion version = SnmpVersion.Ver1;

                    CTarget ctarget = new CTarget(ua, version, "public", "public");

                    Oid oid = (Oid)SYSOID2NAME_["system"];
                    Vb vb = new Vb(oid);
                    Pdu pdu = new Pdu(PduType.GetNext, vb);
                    while (true)
                    {
                        Pdu resp = snmp.Invoke(pdu, ctarget);
                        vb = resp[0];
                        Oid roid = vb.Oid;
                        if (roid.StartsWith(oid) == false)
                        {
                            break;
                        }
                        SnmpSyntax svalue = vb.Value;
                        switch ((string)SYSOID2NAME_[roid])
                        {
                            case "sysDescr":
                                row["Description"] = svalue;
                                break;
                            case "sysObjectID":
                                row["ObjectId"] = svalue;
                                break;
                            case "":
                                break;
                            case "sysName":
                                row["Name"] = svalue;
                                break;
                            case "sysContact":
                                row["Contact"] = svalue;
                                break;
                            case "sysLocation":
                                row["Location"] = svalue;
                                break;
                            case "sysUpTime":
                                row["Uptime"] = svalue;
                                break;
                        }

                        pdu = pdu.Clone(vb);
                    }
                }
                // The row was never added to dt, so it is returned detached. To store it
                // elsewhere, a caller must copy its values, as the range overload does.
                return row;
            }
            catch (Exception e)
            {
                // The error message replaces Description, and the partly filled row is returned
                // detached, just as on success.
                row["Description"] = e.Message;
                return row;
            }
            finally
            {
            }
        }

    }
}

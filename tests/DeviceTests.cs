/*
 * Queries the local agent through SnmpObsUtils and checks what a failed request leaves in the row,
 * and which community GetIpData uses.
 */
using System;
using System.Data;
using SnmpObserver;
using Xunit;

namespace Tests
{
	/// <summary>
	/// SnmpObsUtils against the snmpd agent on 127.0.0.1.
	/// </summary>
	public class DeviceTests
	{
		[Fact]
		public void AWrongCommunityGivesTheTimeoutError()
		{
			Helpers.UseIni("wrong", 1, 0, 2, 1);
			DataRow row = new SnmpObsUtils().LoadData("127.0.0.1").Tables["Requests"].Rows[0];
			// With a saved timeout of 2 and a wrong community, the agent stays silent, so the row
			// carries the error text, expected to read 200 ms, and no Name.
			Assert.Contains("timeout after 200 ms", (string)row["Description"]);
			Assert.Equal(DBNull.Value, row["Name"]);
		}

		[Fact]
		public void GetIpDataUsesTheBuiltInPublicCommunity()
		{
			Helpers.UseIni("wrong", 1, 0, 2, 1);
			// The saved community is "wrong", yet the agent's name comes back.
			Assert.Equal(Helpers.AGENT_NAME, new SnmpObsUtils().GetIpData("127.0.0.1", "127.0.0.1")["Name"]);
		}
	}
}

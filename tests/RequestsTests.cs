/*
 * Drives Requests.Init against the local agent and checks how the refresh timer follows the saved
 * Iterations and Interval.
 */
using System;
using System.Windows.Forms;
using SnmpObserver;
using Xunit;

namespace Tests
{
	public class RequestsTests
	{
		[Fact]
		public void ContinuousReloadsTheGridEveryIntervalUntilTheCount()
		{
			// Two iterations at an interval of 3 minutes give a timer interval of 180000 ms.
			Helpers.UseIni("public", 2, 3, 10, 1);
			using (Requests requests = new Requests())
			{
				requests.ShowOneRow = true;
				requests.Init("127.0.0.1", "127.0.0.1");
				DataGrid grid = Helpers.Find<DataGrid>(requests, "grdRequests");
				Timer timer = (Timer)Helpers.Field(requests, "tmrRefresh");
				object firstLoad = grid.DataSource;
				Assert.True(timer.Enabled);
				Assert.Equal(3 * 60000, timer.Interval);

				// The tick reloads the grid with a new table. That second load reaches the 2
				// iterations, so the timer stops.
				Helpers.Raise(timer, "OnTick", EventArgs.Empty);
				Assert.NotSame(firstLoad, grid.DataSource);
				Assert.False(timer.Enabled);
			}
		}

		[Fact]
		public void OnceLoadsWithoutStartingTheTimer()
		{
			Helpers.UseIni("public", 1, 0, 10, 1);
			using (Requests requests = new Requests())
			{
				requests.Init("127.0.0.1", "1");
				Assert.Equal(1, ((System.Data.DataTable)Helpers.Find<DataGrid>(requests, "grdRequests").DataSource).Rows.Count);
				Assert.False(((Timer)Helpers.Field(requests, "tmrRefresh")).Enabled);
			}
		}

		[Fact]
		public void ClosingTheWindowStopsTheRefresh()
		{
			Helpers.UseIni("public", 2, 3, 10, 1);
			using (Requests requests = new Requests())
			{
				requests.Init("127.0.0.1", "1");
				// Closing the shown dialog raises Closed, which stops the running timer.
				Helpers.WhenShown<Requests>(delegate { requests.ShowDialog(); });
				Assert.False(((Timer)Helpers.Field(requests, "tmrRefresh")).Enabled);
			}
		}
	}
}

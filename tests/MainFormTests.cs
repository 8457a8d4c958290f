/*
 * Tests the main window two ways. The first test starts the built program as its own process and
 * polls the X window tree for its title. The other tests build MainForm in-process and find
 * controls by name. They raise protected handlers by reflection, since unshown forms get no real
 * keys or focus. Go clicks Go and reads the grid of the modal Requests window before
 * Helpers.WhenShown closes it.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using SnmpObserver;
using Xunit;

namespace Tests
{
	public class MainFormTests
	{
		private static string OutputFile(string name)
		{
			return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, name);
		}

		[Fact]
		public void TheProgramStartsWithItsTitledWindowInSingleMode()
		{
			Helpers.UseNewFolder();
			// The working folder is new and empty, so the program starts without an ini.
			ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + OutputFile("SnmpObserver.exe") + "\"");
			start.UseShellExecute = false;
			using (Process program = Process.Start(start))
			{
				try
				{
					string windows = "";
					// Up to 60 polls 500 ms apart give the window about 30 seconds to appear.
					for (int i = 0; i < 60 && !windows.Contains("\"SNMP Observer 1.0\""); i++)
					{
						Thread.Sleep(500);
						Process xwininfo = Process.Start(new ProcessStartInfo("xwininfo", "-root -tree") {UseShellExecute = false, RedirectStandardOutput = true});
						windows = xwininfo.StandardOutput.ReadToEnd();
						xwininfo.WaitForExit();
					}
					Assert.Contains("\"SNMP Observer 1.0\"", windows);
				}
				finally
				{
					// Kill sits in finally, so the program also stops when the assertion fails.
					program.Kill();
				}
			}
			using (MainForm form = new MainForm())
			{
				Assert.True(Helpers.Find<RadioButton>(form, "rbnSingle").Checked);
				Assert.True(Helpers.Find<TextBox>(form, "txtIp").Enabled);
				Assert.False(Helpers.Find<TextBox>(form, "txtIpFrom").Enabled);
			}
		}

		[Fact]
		public void AutoDiscoveryEnablesTheRangeAndThePrefixFollowsTheFirstAddress()
		{
			using (MainForm form = new MainForm())
			{
				TextBox from = Helpers.Find<TextBox>(form, "txtIpFrom");
				Label prefix = Helpers.Find<Label>(form, "lblIpAddTo");
				Helpers.Find<RadioButton>(form, "rbnAuto").Checked = true;
				Assert.True(from.Enabled);
				Assert.True(Helpers.Find<TextBox>(form, "txtIpTo").Enabled);
				Assert.False(Helpers.Find<TextBox>(form, "txtIp").Enabled);

				from.Text = "127.0.5.1";
				// Each LostFocus makes the label take the first address up to its last dot, as in
				// "127.0.5.".
				Helpers.Raise(from, "OnLostFocus", EventArgs.Empty);
				Assert.Equal("127.0.5.", prefix.Text);
				from.Text = "127.0.9";
				// A three-part address leaves the earlier prefix in place.
				Helpers.Raise(from, "OnLostFocus", EventArgs.Empty);
				Assert.Equal("127.0.5.", prefix.Text);
			}
		}

		private static bool Swallowed(TextBox box, char key)
		{
			KeyPressEventArgs e = new KeyPressEventArgs(key);
			Helpers.Raise(box, "OnKeyPress", e);
			return e.Handled;
		}

		[Fact]
		public void AddressBoxesTakeOnlyDigitsDotsAndBackspace()
		{
			using (MainForm form = new MainForm())
			{
				foreach (string name in new string[] {"txtIp", "txtIpFrom"})
				{
					TextBox box = Helpers.Find<TextBox>(form, name);
					Assert.False(Swallowed(box, '7'));
					Assert.False(Swallowed(box, '.'));
					Assert.False(Swallowed(box, '\b'));
					Assert.True(Swallowed(box, 'a'));
				}
				TextBox to = Helpers.Find<TextBox>(form, "txtIpTo");
				Assert.False(Swallowed(to, '7'));
				Assert.False(Swallowed(to, '\b'));
				// The last box takes only the final octet, so a dot is refused there.
				Assert.True(Swallowed(to, '.'));
			}
		}

		private static DataTable Go(bool range)
		{
			// One iteration and interval 0 keep the Requests refresh timer stopped, so the grid is
			// loaded once.
			Helpers.UseIni("public", 1, 0, 10, 1);
			using (MainForm form = new MainForm())
			{
				form.Show();
				Helpers.Find<RadioButton>(form, "rbnAuto").Checked = range;
				DataTable table = null;
				// The table is read inside the callback because the window has been closed and
				// disposed by the time WhenShown returns, as the next assertion checks.
				Requests requests = Helpers.WhenShown<Requests>(Helpers.Find<Button>(form, "btnGo").PerformClick,
					delegate(Requests shown) { table = (DataTable)Helpers.Find<DataGrid>(shown, "grdRequests").DataSource; });
				Assert.True(requests.IsDisposed);
				return table;
			}
		}

		[Fact]
		public void GoInSingleModeShowsTheDevicesSystemGroup()
		{
			DataTable table = Go(false);
			Assert.Equal(1, table.Rows.Count);
			DataRow row = table.Rows[0];
			Assert.Equal(Helpers.AGENT_NAME, row["Name"]);
			Assert.Equal(Helpers.AGENT_LOCATION, row["Location"]);
			Assert.Equal(Helpers.AGENT_CONTACT, row["Contact"]);
			Assert.StartsWith("Linux", (string)row["Description"]);
			Assert.StartsWith("1.3.6.1.4.1.", (string)row["ObjectId"]);
			Assert.Matches(@"^\d+ days \d\d:\d\d:\d\d\.\d\d$", (string)row["Uptime"]);
			// Uptime follows the "days hh:mm:ss.hh" form that TimeTicks are turned into.
			Assert.Equal("127.0.0.1", row["Ip"]);
		}

		[Fact]
		public void GoInAutoDiscoveryModeShowsARowPerAddressWithTheErrorOfTheSilentOne()
		{
			DataTable table = Go(true);
			// Using the form's default range, the test expects two rows: the agent first, then
			// 127.0.0.2.
			Assert.Equal(2, table.Rows.Count);
			Assert.Equal(Helpers.AGENT_NAME, table.Rows[0]["Name"]);
			Assert.Equal("127.0.0.2", table.Rows[1]["Ip"]);
			Assert.Equal(DBNull.Value, table.Rows[1]["Name"]);
			// No agent listens on 127.0.0.2. Its row keeps a null Name, and Description holds the
			// refused-connection error.
			Assert.Contains("refused", (string)table.Rows[1]["Description"]);
		}

		[Fact]
		public void HelpAboutShowsTheProductAndExitCloses()
		{
			using (MainForm form = new MainForm())
			{
				form.Show();
				// The menu bar's second entry is Help. Its second item opens AboutMe.
				MenuItem help = form.Menu.MenuItems[1];
				AboutMe about = Helpers.WhenShown<AboutMe>(help.MenuItems[1].PerformClick);
				Assert.Equal("SNMP Observer", Helpers.Find<Label>(about, "lblAppName").Text);
				Assert.Equal("Version 1.0", Helpers.Find<Label>(about, "lblVersion").Text);
				// The window is already closed here, but the tmrClose field still shows it was
				// started.
				Assert.True(((System.Windows.Forms.Timer)Helpers.Field(about, "tmrClose")).Enabled);

				// The third item of the first menu closes and disposes the main form.
				form.Menu.MenuItems[0].MenuItems[2].PerformClick();
				Assert.True(form.IsDisposed);
			}
		}

		[Fact]
		public void TheHelpFileIsShippedBesideTheProgram()
		{
			// RTF files begin with "{\rtf1", which shows the help file was copied to the output
			// folder.
			Assert.StartsWith("{\\rtf1", File.ReadAllText(OutputFile("SnmpObserverHelp.rtf")));
		}
	}
}

using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using SnmpObserver;
using Xunit;

// The tests change the working folder, where the program keeps SnmpObserver.ini.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	internal static class Helpers
	{
		// The values of stubs/snmpd.conf, the agent on 127.0.0.1 that .ci/run starts.
		public const string AGENT_NAME = "observer-lab";
		public const string AGENT_LOCATION = "Test bench 1";
		public const string AGENT_CONTACT = "ops@observer.test";

		/// <summary>
		/// Works in a new empty folder, so no SnmpObserver.ini is there.
		/// </summary>
		public static void UseNewFolder()
		{
			string folder = Path.Combine(Path.GetTempPath(), "SnmpObserverTests", Guid.NewGuid().ToString());
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
		}

		/// <summary>
		/// Works in a new folder whose SnmpObserver.ini the program's own MyConfig writes.
		/// </summary>
		public static void UseIni(string community, int iterations, int interval, int timeout, int retries)
		{
			UseNewFolder();
			MyConfig cfg = new MyConfig();
			cfg.Community = community;
			cfg.Iterations = iterations;
			cfg.Interval = interval;
			cfg.SnmpTimeout = timeout;
			cfg.SnmpRetries = retries;
			cfg.SaveData();
		}

		public static T Find<T>(Control parent, string name) where T : Control
		{
			return (T)parent.Controls.Find(name, true)[0];
		}

		public static object Field(object owner, string name)
		{
			return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
		}

		/// <summary>
		/// Calls a protected event raiser, such as OnLostFocus, as the toolkit would.
		/// </summary>
		public static void Raise(object owner, string method, EventArgs e)
		{
			owner.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(owner, new object[] {e});
		}

		/// <summary>
		/// Runs the click and returns the modal window of type T that it opens, closed again
		/// once it is up and whileShown, if given, has read it.
		/// </summary>
		public static T WhenShown<T>(Action click, Action<T> whileShown = null) where T : Form
		{
			T shown = null;
			Timer timer = new Timer();
			timer.Interval = 100;
			timer.Tick += delegate
			{
				foreach (Form form in Application.OpenForms)
					if (form is T && form.Visible)
						shown = (T)form;
				if (shown != null)
				{
					if (whileShown != null)
						whileShown(shown);
					shown.Close();
				}
			};
			timer.Start();
			try
			{
				click();
			}
			finally
			{
				timer.Dispose();
			}
			Assert.NotNull(shown);
			return shown;
		}
	}
}

/*
 * Checks that AppOptions shows the values MyConfig saved, or its fallbacks when there is no ini,
 * and that Save writes edits back.
 */
using System.Windows.Forms;
using SnmpObserver;
using Xunit;

namespace Tests
{
	public class OptionsTests
	{
		[Fact]
		public void OptionsShowTheIniAndSaveWritesTheEditsBack()
		{
			// Community "private" selects rbnGenPriv. Three iterations with a 2-minute interval
			// select continuous mode.
			Helpers.UseIni("private", 3, 2, 7, 4);
			using (AppOptions options = new AppOptions())
			{
				options.Show();
				Button save = Helpers.Find<Button>(options, "btnSave");
				Assert.True(Helpers.Find<RadioButton>(options, "rbnGenPriv").Checked);
				Assert.True(Helpers.Find<RadioButton>(options, "rbnSinCont").Checked);
				Assert.Equal("2", Helpers.Find<TextBox>(options, "txtSinInterval").Text);
				Assert.Equal("3", Helpers.Find<TextBox>(options, "txtSinIter").Text);
				Assert.Equal("7", Helpers.Find<TextBox>(options, "txtSnmpTimeout").Text);
				// Save stays disabled until an edit is made, and again after saving.
				Assert.False(save.Enabled);

				Helpers.Find<RadioButton>(options, "rbnGenOther").Checked = true;
				Helpers.Find<TextBox>(options, "txtGenOther").Text = "Lab";
				Helpers.Find<RadioButton>(options, "rbnSinOnce").Checked = true;
				Helpers.Find<TextBox>(options, "txtSnmpTimeout").Text = "15";
				save.PerformClick();
				Assert.False(save.Enabled);
			}
			MyConfig cfg = new MyConfig();
			// "Lab" is read back lowercased. Choosing Once saves 1 iteration and interval 0.
			// Retries had no control change, so they stay at 4.
			Assert.Equal("lab", cfg.Community);
			Assert.Equal(1, cfg.Iterations);
			Assert.Equal(0, cfg.Interval);
			Assert.Equal(15, cfg.SnmpTimeout);
			Assert.Equal(4, cfg.SnmpRetries);
		}

		[Fact]
		public void WithoutAnIniTheFallbackValuesAreShown()
		{
			Helpers.UseNewFolder();
			MyConfig cfg = new MyConfig();
			// A fresh MyConfig with no ini falls back to public, 1, 0, 1, 1.
			Assert.Equal("public", cfg.Community);
			Assert.Equal(1, cfg.Iterations);
			Assert.Equal(0, cfg.Interval);
			Assert.Equal(1, cfg.SnmpTimeout);
			Assert.Equal(1, cfg.SnmpRetries);
			using (AppOptions options = new AppOptions())
			{
				Assert.True(Helpers.Find<RadioButton>(options, "rbnGenPublic").Checked);
				Assert.True(Helpers.Find<RadioButton>(options, "rbnSinOnce").Checked);
				Assert.Equal("1", Helpers.Find<TextBox>(options, "txtSnmpTimeout").Text);
			}
		}
	}
}

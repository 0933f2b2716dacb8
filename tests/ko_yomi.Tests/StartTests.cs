/*
 * Starts MainForm the way Main does and checks the outcome in three cases. With a named dataset,
 * the title, element count and dataset menu commands show it is open. Without one, those commands
 * stay disabled. With a missing one, a single error box appears and the remembered name is
 * cleared. The first test closes the form so the settings are written to the config file beside
 * the executable, reads them back and deletes the file. The last test scans the application
 * sources for numbered message calls and checks that each id resolves in the resource table.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using MyConfig;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>起動（Main と同じ手順）と、メッセージ表</summary>
	public class StartTests
	{
		[Fact]
		public void StartOpensNamedDatasetAndSavesSettingsOnExit()
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "ds", new[] { new Entry("あき", 0, 1, 1), new Entry("はる", 1, 2, 2, true) });
			// startupConfig is true so the form reads and later saves the shared ko_yomi.config,
			// which is the file ConfigSetting reads back below.
			MainForm f = TestUtil.StartMain(d, "ds", null, true);
			MyMsg msg = new MyMsg();
			// The title is message 2 followed by the dataset name.
			Assert.Equal(msg.GetString(2) + "ds", f.Text);
			Assert.Equal(2, f.DataControlBlock.dsh.Elements);
			Assert.True(TestUtil.Get<MenuItem>(f, "menuItemClose").Enabled);
			Assert.True(TestUtil.Get<MenuItem>(f, "menuItemExtract").Enabled);

			// 終了で設定が ko_yomi.config に保存され、次の起動で同じデータセットを開く
			TestUtil.Click(f, "menuItemMouseInfo");
			// The value is read after the menu click, so the comparison holds whichever way the
			// click toggled it.
			bool mouseInfo = f.cfgObj.MouseInfo;
			f.Close();
			ConfigSetting saved = new ConfigSetting(TestUtil.ConfigPath);
			Assert.True(saved.Load());
			Assert.Equal("ds", saved.LastDatasetName);
			Assert.Equal(mouseInfo, saved.MouseInfo);
			// The file is shared with other tests and with every later start, so it is removed
			// once checked.
			File.Delete(TestUtil.ConfigPath);
		}

		[Fact]
		public void StartWithoutDatasetLeavesCommandsOff()
		{
			// A null name is written as an empty LastDatasetName, so nothing is opened.
			MainForm f = TestUtil.StartMain(TestUtil.NewFolder(), null);
			Assert.Equal("ko_yomi", f.Text);
			Assert.Null(f.DataControlBlock);
			Assert.False(TestUtil.Get<MenuItem>(f, "menuItemClose").Enabled);
			Assert.False(TestUtil.Get<MenuItem>(f, "menuItemExtract").Enabled);
			TestUtil.Close(f);
		}

		[Fact]
		public void StartWithMissingDatasetShowsErrorAndForgetsIt()
		{
			string d = TestUtil.NewFolder();
			MainForm f = null;
			// StartMain runs inside Modal.Answer so the error box shown during start-up is closed
			// with OK; f is assigned from inside the lambda.
			var seen = Modal.Answer(DialogResult.OK, () => f = TestUtil.StartMain(d, "nothere"));
			Assert.Single(seen);
			Assert.Contains("nothere.idx", seen[0]);
			// The unopenable name is cleared from the settings rather than kept for the next
			// start.
			Assert.Equal(string.Empty, f.cfgObj.LastDatasetName);
			TestUtil.Close(f);
		}

		[Fact]
		public void EveryMessageIdTheCodeCallsExists()
		{
			string src = mSourceFolder();
			ResourceManager rm = new ResourceManager("ko_yomi.MyResource", typeof(MyMsg).Assembly);
			// Captures the method name and the literal number that starts its first argument.
			// Calls whose id is a variable or an expression are not matched.
			Regex call = new Regex(@"(GetString|ShowError|ShowInf|ShowCfm)\s*\(\s*(\d+)");
			string[] prefix = { "str", "err", "inf", "cfm" };
			string[] names = { "GetString", "ShowError", "ShowInf", "ShowCfm" };
			// Each match becomes a prefix plus a four-digit id, for example ShowError(12 gives
			// err0012. An id counts as missing when the resource lookup returns null or empty.
			var missing = Directory.GetFiles(src, "*.cs")
				.SelectMany(p => call.Matches(File.ReadAllText(p)).Cast<Match>())
				.Select(m => prefix[System.Array.IndexOf(names, m.Groups[1].Value)] + int.Parse(m.Groups[2].Value).ToString("0000"))
				.Distinct().Where(id => string.IsNullOrEmpty(rm.GetString(id))).ToList();
			Assert.Empty(missing);
		}

		/// <summary>
		/// CallerFilePath gives this file's compile-time path; two levels up from its folder, then
		/// src/ko_yomi, is the application source folder. This only works while the sources are at
		/// that path.
		/// </summary>
		private static string mSourceFolder([System.Runtime.CompilerServices.CallerFilePath] string me = "")
		{
			return Path.Combine(Path.GetDirectoryName(me), "..", "..", "src", "ko_yomi");
		}
	}
}

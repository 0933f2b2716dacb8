/*
 * Checks how MainForm restores the previous session at start-up from ConfigSetting. It reopens the
 * last dataset and repeats the last action, either a number view (Seq_LastAction 0) or a search
 * (1). This restore is bounded by StartUpLimit and switched off by NoReOpen or NoReAct. Restart
 * closes a form so its settings are saved, then builds a fresh form from that same file with the
 * steps StartMain uses. The theories instead seed the config before the first start through the
 * adjust callback.
 */
using System.Linq;
using System.Windows.Forms;
using MyConfig;
using Xunit;

namespace ko_yomi.Tests
{
	public class StartupTests
	{
		/// <summary>閉じて（設定が保存される）、その設定で StartMain と同じ手順で起動し直す</summary>
		private static MainForm Restart(MainForm f)
		{
			// The path is taken first, because the form is closed and disposed before the new one
			// reads the file.
			string path = Sample.ConfigFile(f);
			// Closing saves the settings; any dialog shown while closing is answered No.
			Sample.Expect(DialogResult.No, () => f.Close());
			f.Dispose();
			MainForm g = null;
			// Runs under Sample.Quiet, so a count confirmation appearing during start-up would
			// fail the test.
			Sample.Quiet(() =>
			{
				g = new MainForm();
				// Replaces the config the constructor read with the one just saved. This must
				// happen before mMyInit, which performs the restore.
				g.cfgObj = new ConfigSetting(path);
				g.cfgObj.Load();
				g.mMyInit();
				g.Show();
			});
			return g;
		}

		[Fact]
		public void Restart_RepeatsTheLastSearchOrNumberView()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				Sample.C<ComboBox>(f, "comboBoxName").Text = "あ";
				Sample.C<TextBox>(f, "textBoxUtaNo").Text = "1-2";
				Sample.C<RadioButton>(f, "radioButtonSel2").Checked = true;
				// Runs a search with a name and a number range; the search becomes the last action
				// that Restart must repeat.
				Sample.Click(f, "buttonSelectGo");
				Assert.Equal("0,2", Sample.Listed(f));

				// After restarting, the same two entries are listed without pressing anything, and
				// the search fields are refilled.
				f = Restart(f);
				Assert.Equal("0,2", Sample.Listed(f));
				Assert.Equal(1, f.cfgObj.Seq_LastAction);
				Assert.Equal("あ", Sample.C<ComboBox>(f, "comboBoxName").Text);
				Assert.Equal("1-2", Sample.C<TextBox>(f, "textBoxUtaNo").Text);

				Sample.C<TextBox>(f, "textBoxSeqDirect").Text = "2";
				// Enter in the direct-number box makes the number view the last action
				// (Seq_LastAction 0), so the next restart shows number 2 instead of the search.
				Sample.Key(f, "textBoxSeqDirect", Keys.Enter);
				f = Restart(f);
				Assert.Equal("2,6", Sample.Listed(f));
				Assert.Equal(0, f.cfgObj.Seq_LastAction);
			}
			finally { TestUtil.Close(f); }
		}

		/// <summary>
		/// Seeds a saved search: last action is search, last number 2, names あ and か with
		/// begins-with, and range 1-2 with its flag on.
		/// </summary>
		private static void LastSearch(ConfigSetting c)
		{
			c.Seq_LastAction = 1; c.Seq_Last = 2;
			c.Select_Name = new[] { "あ", "か" }; c.Select_NameFlag = true; c.Select_BeginWith = true;
			c.Select_UtaNo = "1-2"; c.Select_UtaNoFlag = true; c.Select_TgtFlag = 1;
		}

		[Theory]
		// 直前が番号表示 (2 は 2 件) / 検索 (2 件)。StartUpLimit を超える件数は描かない
		[InlineData(0, 2, false, "2,6")]
		[InlineData(0, 1, false, "")]
		[InlineData(1, 2, false, "0,2")]
		[InlineData(1, 1, false, "")]
		// 検索条件がひとつもなければ番号表示に戻す
		[InlineData(1, 100, true, "2,6")]
		public void StartUpRestore_FollowsLastActionAndStartUpLimit(int lastAction, int limit, bool noCondition, string expected)
		{
			string d;
			// 起動時は件数の確認をしない（出れば Sample.Quiet が失敗にする）
			MainForm f = Sample.Start(out d, c =>
			{
				LastSearch(c);
				c.Seq_LastAction = lastAction;
				c.StartUpLimit = limit;
				// Select_LimitCount 1 would normally ask before drawing the two results. At
				// start-up no question is asked; a result larger than StartUpLimit is simply not
				// drawn, so limit 2 lists two entries and limit 1 lists none.
				c.Select_LimitCount = 1;
				// With both search conditions off there is nothing to search, so the form falls
				// back to the number view of Seq_Last 2 and resets Seq_LastAction to 0, even with
				// limit 100.
				if(noCondition) { c.Select_NameFlag = false; c.Select_UtaNoFlag = false; }
			});
			try
			{
				Assert.Equal(expected, Sample.Listed(f));
				Assert.Equal(noCondition ? 0 : lastAction, f.cfgObj.Seq_LastAction);
				// The saved name list is restored into the combo box in every case, whether or not
				// anything was drawn.
				Assert.Equal("あ,か", string.Join(",", Sample.C<ComboBox>(f, "comboBoxName").Items.Cast<string>()));
				if(expected == "")
				{
					// 起動の後は同じ件数でも描く
					Sample.C<TextBox>(f, "textBoxSeqDirect").Text = "2";
					// After start-up, the same two results exceed Select_LimitCount 1 and go
					// through the confirmation. Answering Yes draws them.
					Sample.Expect(DialogResult.Yes, () =>
					{
						if(lastAction == 0) Sample.Key(f, "textBoxSeqDirect", Keys.Enter);
						else Sample.Click(f, "buttonSelectGo");
					});
					Assert.Equal(lastAction == 0 ? "2,6" : "0,2", Sample.Listed(f));
				}
			}
			finally { TestUtil.Close(f); }
		}

		[Theory]
		[InlineData(true, false)]
		[InlineData(false, true)]
		public void NoReOpenOrNoReAct_SkipsTheRestore(bool noReOpen, bool noReAct)
		{
			string d;
			// NoReOpen leaves the dataset closed, so the title has no name. NoReAct opens it but
			// repeats no action; either way nothing is listed.
			MainForm f = Sample.Start(out d, c => { LastSearch(c); c.NoReOpen = noReOpen; c.NoReAct = noReAct; });
			try
			{
				Assert.Equal("", Sample.Listed(f));
				Assert.Equal(noReOpen ? "ko_yomi" : "ko_yomi - ds", f.Text);
			}
			finally { TestUtil.Close(f); }
		}
	}
}

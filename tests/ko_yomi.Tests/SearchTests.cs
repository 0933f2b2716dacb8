using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyConfig;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>検索パネル、下部バー、処理済、起動時の復元のテストが共有するデータと操作</summary>
	public static class Sample
	{
		// 読み、種別、付加番号、関連番号、処理済
		public static readonly Entry[] Entries = {
			new Entry("あい", 0, 1, 1),        // 0
			new Entry("かあ", 1, 2, 1, true),  // 1
			new Entry("あか", 0, 3, 2),        // 2
			new Entry("", 2, 5, 3),            // 3
			new Entry("いあ", 12, 7, 5, true), // 4
			new Entry("あ", 9, 4, 20, true),   // 5
			new Entry("さ", 0, 1, 2, true),    // 6
		};

		/// <summary>見本のデータセット (関連番号 1..20) を作って MainForm を Main と同じ手順で起動する</summary>
		public static MainForm Start(out string folder, Action<ConfigSetting> adjust = null)
		{
			folder = TestUtil.NewFolder();
			TestUtil.MakeDataset(folder, "ds", Entries, 20);
			return TestUtil.StartMain(folder, "ds", adjust);
		}

		/// <summary>描画に渡された一覧の要素番号 (一覧がなければ空)</summary>
		public static string Listed(MainForm f)
		{
			if(f.drwObj.infoBlock == null) return "";
			return string.Join(",", f.drwObj.infoBlock.elements.Select(e => e.elIndex));
		}

		public static string Counts(MainForm f)
		{
			return TestUtil.Get<int>(f, "brwsCount") + "/" + TestUtil.Get<int>(f, "brwsNoMarkCount") + "/" + TestUtil.Get<int>(f, "brwsMarkCount");
		}

		public static void Key(MainForm f, string control, Keys key)
		{
			TestUtil.Call(TestUtil.Get<Control>(f, control), "OnKeyDown", new KeyEventArgs(key));
			Application.DoEvents();
		}

		public static void Link(MainForm f, string link)
		{
			LinkLabel l = TestUtil.Get<LinkLabel>(f, link);
			TestUtil.Call(l, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(l.Links[0]));
			Application.DoEvents();
		}

		public static T C<T>(MainForm f, string name) { return TestUtil.Get<T>(f, name); }
	}

	public class SearchTests
	{
		/// <summary>条件を入れ直して 実行 を押す。name: null は読みを使わない。type: -1 は種別を使わない。</summary>
		private static string Search(MainForm f, string name, bool contains, int type, string seq, string utaNo, int target)
		{
			Sample.C<ComboBox>(f, "comboBoxName").Text = name ?? "";
			Sample.C<CheckBox>(f, "checkBoxName").Checked = name != null;
			Sample.C<RadioButton>(f, contains ? "radioButtonName2" : "radioButtonName1").Checked = true;
			if(type >= 0) Sample.C<ComboBox>(f, "comboBoxType").SelectedIndex = type;
			Sample.C<CheckBox>(f, "checkBoxType").Checked = type >= 0;
			Sample.C<TextBox>(f, "textBoxSeq").Text = seq;
			Sample.C<TextBox>(f, "textBoxUtaNo").Text = utaNo;
			Sample.C<RadioButton>(f, "radioButtonSel" + (target + 1)).Checked = true;
			TestUtil.Click(f, "buttonSelectGo");
			return Sample.Listed(f);
		}

		[Fact]
		public void EnterInEachSearchBox_RunsTheSearch()
		{
			string d;
			MainForm f = Sample.Start(out d, c => c.Select_Seq_VisibleFlag = true);
			try
			{
				// 入力するとその条件のチェックが入り、Enter で検索する
				Sample.C<ComboBox>(f, "comboBoxName").Text = "か";
				Sample.Key(f, "comboBoxName", Keys.Enter);
				Assert.Equal("1", Sample.Listed(f));
				Assert.Equal("1/0/1", Sample.Counts(f));
				Assert.Equal(1, f.cfgObj.Seq_LastAction);

				Sample.C<ComboBox>(f, "comboBoxName").Text = "";
				Sample.C<ComboBox>(f, "comboBoxType").SelectedIndex = 9;
				Sample.Key(f, "comboBoxType", Keys.Enter);
				Assert.Equal("5", Sample.Listed(f));

				Sample.C<CheckBox>(f, "checkBoxType").Checked = false;
				Sample.C<TextBox>(f, "textBoxSeq").Text = "7";
				Sample.Key(f, "textBoxSeq", Keys.Enter);
				Assert.Equal("4", Sample.Listed(f));

				Sample.C<TextBox>(f, "textBoxSeq").Text = "";
				Sample.C<TextBox>(f, "textBoxUtaNo").Text = "3";
				Sample.Key(f, "textBoxUtaNo", Keys.Enter);
				Assert.Equal("3", Sample.Listed(f));
				Assert.True(Sample.C<MenuItem>(f, "menuItemMark").Enabled);

				// 空の読みで Enter は何もしない
				Sample.C<TextBox>(f, "textBoxUtaNo").Text = "";
				Sample.Key(f, "comboBoxName", Keys.Enter);
				Assert.Equal("3", Sample.Listed(f));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void Filters_SelectTheRightEntries()
		{
			string d;
			MainForm f = Sample.Start(out d, c => c.Select_Seq_VisibleFlag = true);
			try
			{
				// 読み: 先頭一致 / 部分一致 / 空は読みが空のものだけ
				Assert.Equal("0,2,5", Search(f, "あ", false, -1, "", "", 0));
				Assert.Equal("0,1,2,4,5", Search(f, "あ", true, -1, "", "", 0));
				Assert.Equal("3", Search(f, "", false, -1, "", "", 0));
				// 種別: 0..9 は一致、10（多）は 0..9 以外
				Assert.Equal("0,2,6", Search(f, null, false, 0, "", "", 0));
				Assert.Equal("5", Search(f, null, false, 9, "", "", 0));
				Assert.Equal("4", Search(f, null, false, 10, "", "", 0));
				// 付加番号と関連番号: "5", "3-7", "3-", "-7"
				Assert.Equal("0,6", Search(f, null, false, -1, "1", "", 0));
				Assert.Equal("2,3,5", Search(f, null, false, -1, "3-5", "", 0));
				Assert.Equal("2,6", Search(f, null, false, -1, "", "2", 0));
				Assert.Equal("0,1,2,6", Search(f, null, false, -1, "", "1-2", 0));
				Assert.Equal("3,4,5", Search(f, null, false, -1, "", "3-", 0));
				Assert.Equal("0,1", Search(f, null, false, -1, "", "-1", 0));
				// 対象: すべて / 未処理のみ / 処理済のみ
				Assert.Equal("0,2", Search(f, null, false, -1, "", "1-2", 1));
				Assert.Equal("1,6", Search(f, null, false, -1, "", "1-2", 2));
				Search(f, null, false, -1, "", "2", 0);
				Assert.Equal("2/1/1", Sample.Counts(f));
				// 条件の組み合わせ
				Assert.Equal("0,2", Search(f, "あ", false, 0, "", "", 0));
				Assert.Equal("2", Search(f, "あ", false, 0, "2-5", "", 1));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void BadConditions_ShowAMessageAndDoNotSearch()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				Search(f, null, false, -1, "", "2", 0);
				// 数値の誤り（逆順、'-' が二つ、文字）は inf0022、条件なし（付加番号は非表示なので無視）は inf0021
				foreach(string bad in new[] { "7-3", "1-2-3", "x", "2-x", "x-2" })
				{
					var seen = Modal.Answer(DialogResult.OK, () => Search(f, null, false, -1, "", bad, 0));
					Assert.True(seen.Count == 1 && seen[0].Contains("数値が入力されていない"), bad + ": " + string.Join(";", seen));
					Assert.Equal("2,6", Sample.Listed(f));
				}
				var none = Modal.Answer(DialogResult.OK, () => Search(f, null, false, -1, "5", "", 0));
				Assert.Contains("検索条件が指定されていません", Assert.Single(none));
				// 関連番号にチェックがあって空
				Sample.C<TextBox>(f, "textBoxUtaNo").Text = "";
				Sample.C<CheckBox>(f, "checkBoxUtaNo").Checked = true;
				var empty = Modal.Answer(DialogResult.OK, () => TestUtil.Click(f, "buttonSelectGo"));
				Assert.Contains("数値が入力されていない", Assert.Single(empty));
				Assert.Equal("2,6", Sample.Listed(f));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void CountLimit_AsksEveryLimitAndNoStops()
		{
			string d;
			MainForm f = Sample.Start(out d, c => c.Select_LimitCount = 2);
			try
			{
				// 7 件: 2, 4, 6 件目で確認
				using(Modal m = new Modal(x => DialogResult.Yes, x => DialogResult.Yes, x => DialogResult.Yes))
				{
					Assert.Equal("0,1,2,3,4,5,6", Search(f, null, false, -1, "", "1-20", 0));
					Assert.Equal(3, m.Seen.Count);
					Assert.Contains("[ 4 件 ]", m.Seen[1]);
				}
				using(Modal m = new Modal(x => DialogResult.Yes, x => DialogResult.No))
				{
					Assert.Equal("", Search(f, null, false, -1, "", "1-20", 0));
					Assert.Equal(2, m.Seen.Count);
					Assert.Equal("0/0/0", Sample.Counts(f));
				}
				f.cfgObj.Select_NoLimitFlag = true;
				Assert.Empty(Modal.Answer(DialogResult.No, () => Search(f, null, false, -1, "", "1-20", 0)));
				Assert.Equal(7, f.drwObj.infoBlock.elementCount);
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void NameHistory_NewestFirstNoDuplicatesCappedAndSaved()
		{
			string d;
			MainForm f = Sample.Start(out d);
			ComboBox cb = Sample.C<ComboBox>(f, "comboBoxName");
			foreach(string s in new[] { "あ", "か", "あ" })
				Search(f, s, true, -1, "", "", 0);
			Assert.Equal("あ,か", string.Join(",", cb.Items.Cast<string>()));
			for(int i = 0; i < cb.MaxDropDownItems; i++)
				Search(f, "z" + i, true, -1, "", "", 0);
			Assert.Equal(cb.MaxDropDownItems, cb.Items.Count);
			Assert.Equal("z" + (cb.MaxDropDownItems - 1), cb.Items[0]);
			Assert.DoesNotContain("か", cb.Items.Cast<string>());
			// 終了時に設定へ保存される
			string[] items = cb.Items.Cast<string>().ToArray();
			Modal.Answer(DialogResult.No, () => f.Close());
			f.Dispose();
			ConfigSetting cfg = new ConfigSetting(TestUtil.ConfigPath);
			cfg.Load();
			File.Delete(TestUtil.ConfigPath);
			Assert.Equal(items, cfg.Select_Name);
			Assert.True(cfg.Select_NameFlag);
		}
	}
}

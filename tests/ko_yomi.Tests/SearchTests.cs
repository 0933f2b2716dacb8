/*
 * Sample holds the dataset and helpers shared by the search, bottom-bar, mark and startup tests;
 * SearchTests then checks the search panel: Enter in each box, the toolbar toggle, each filter,
 * bad input, the count limit and the name history. Expect and Quiet share the counter expecting:
 * inside Expect every dialog is answered from its list, while Quiet outside Expect fails on any
 * dialog. Listed and Counts turn what was handed to drawing into short strings to compare.
 */
using System;
using System.Collections.Generic;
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
			// The folder is returned so tests can read the files the run leaves.
			string d = folder = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "ds", Entries, 20);
			MainForm f = null;
			Quiet(() => f = TestUtil.StartMain(d, "ds", adjust));
			return f;
		}

		/// <summary>
		/// Depth of nested Expect calls, checked by Quiet so dialogs inside Expect are not answered
		/// twice.
		/// </summary>
		private static int expecting;

		/// <summary>出るはずのダイアログに answers で順に答え（足りない分は Cancel）、見たものを返す</summary>
		public static List<string> Expect(Action action, params Func<Form, DialogResult>[] answers)
		{
			// Raised before and lowered in finally, so a failing action leaves the count right.
			expecting++;
			try
			{
				using(Modal m = new Modal(answers))
				{
					action();
					// DoEvents lets dialogs posted by the action run while the answers are still
					// in place.
					Application.DoEvents();
					return m.Seen;
				}
			}
			finally { expecting--; }
		}

		public static List<string> Expect(DialogResult result, Action action)
		{
			// Twenty copies of the same answer, more than any test here raises.
			return Expect(action, Enumerable.Repeat<Func<Form, DialogResult>>(x => result, 20).ToArray());
		}

		/// <summary>ダイアログが出ないはずの操作。出たら（待たずに）失敗にする。</summary>
		public static void Quiet(Action action)
		{
			// Inside Expect the dialogs are already answered, so the action runs bare.
			if(expecting > 0) { action(); return; }
			// Any dialog is cancelled and collected, then the assertion lists them.
			List<string> seen = Modal.Answer(DialogResult.Cancel, action);
			Assert.True(seen.Count == 0, "思わぬダイアログ: " + string.Join(" / ", seen));
		}

		public static void Click(MainForm f, string name)
		{
			Quiet(() => TestUtil.Click(f, name));
		}

		/// <summary>描画に渡された一覧の要素番号 (一覧がなければ空)</summary>
		public static string Listed(MainForm f)
		{
			// An empty string both when no list exists and when it has no elements.
			if(f.drwObj.infoBlock == null) return "";
			return string.Join(",", f.drwObj.infoBlock.elements.Select(e => e.elIndex));
		}

		public static string Counts(MainForm f)
		{
			// Format listed/undone/done, e.g. 4/0/4.
			return TestUtil.Get<int>(f, "brwsCount") + "/" + TestUtil.Get<int>(f, "brwsNoMarkCount") + "/" + TestUtil.Get<int>(f, "brwsMarkCount");
		}

		public static void Key(MainForm f, string control, Keys key)
		{
			// Calls OnKeyDown directly instead of sending a real key press.
			Quiet(() => TestUtil.Call(TestUtil.Get<Control>(f, control), "OnKeyDown", new KeyEventArgs(key)));
		}

		public static void Link(MainForm f, string link)
		{
			LinkLabel l = TestUtil.Get<LinkLabel>(f, link);
			Quiet(() => TestUtil.Call(l, "OnLinkClicked", new LinkLabelLinkClickedEventArgs(l.Links[0])));
		}

		public static T C<T>(MainForm f, string name) { return TestUtil.Get<T>(f, name); }

		/// <summary>StartMain がテストごとに用意した ko_yomi.config</summary>
		public static string ConfigFile(MainForm f) { return TestUtil.Get<string>(f.cfgObj, "sFileName"); }
	}

	public class SearchTests
	{
		/// <summary>検索条件を入れ直して 実行 を押し、一覧を返す。name: null は読みを、type: -1 は種別を使わない。</summary>
		private static string Search(MainForm f, string name, bool contains, int type, string seq, string utaNo, int target)
		{
			// A null name gives an empty box with its check off.
			Sample.C<ComboBox>(f, "comboBoxName").Text = name ?? "";
			Sample.C<CheckBox>(f, "checkBoxName").Checked = name != null;
			Sample.C<RadioButton>(f, contains ? "radioButtonName2" : "radioButtonName1").Checked = true;
			// SelectedIndex is set only when a type is used; -1 leaves the old selection.
			if(type >= 0) Sample.C<ComboBox>(f, "comboBoxType").SelectedIndex = type;
			Sample.C<CheckBox>(f, "checkBoxType").Checked = type >= 0;
			Sample.C<TextBox>(f, "textBoxSeq").Text = seq;
			Sample.C<TextBox>(f, "textBoxUtaNo").Text = utaNo;
			// target 0, 1, 2 maps to radioButtonSel1..3: all, undone only, done only.
			Sample.C<RadioButton>(f, "radioButtonSel" + (target + 1)).Checked = true;
			Sample.Click(f, "buttonSelectGo");
			return Sample.Listed(f);
		}

		[Fact]
		public void EnterInEachSearchBox_RunsTheSearch()
		{
			string d;
			// The seq box is hidden by default; this makes it take part.
			MainForm f = Sample.Start(out d, c => c.Select_Seq_VisibleFlag = true);
			try
			{
				// 入力するとその条件のチェックが入り、Enter で検索する
				Sample.C<ComboBox>(f, "comboBoxName").Text = "か";
				Sample.Key(f, "comboBoxName", Keys.Enter);
				// Only かあ, element 1, starts with か.
				Assert.Equal("1", Sample.Listed(f));
				Assert.Equal("1/0/1", Sample.Counts(f));
				Assert.Equal(1, f.cfgObj.Seq_LastAction);

				Sample.C<ComboBox>(f, "comboBoxName").Text = "";
				Sample.C<ComboBox>(f, "comboBoxType").SelectedIndex = 9;
				Sample.Key(f, "comboBoxType", Keys.Enter);
				// Type 9 matches only element 5.
				Assert.Equal("5", Sample.Listed(f));

				Sample.C<CheckBox>(f, "checkBoxType").Checked = false;
				Sample.C<TextBox>(f, "textBoxSeq").Text = "7";
				Sample.Key(f, "textBoxSeq", Keys.Enter);
				// Seq 7 is element 4.
				Assert.Equal("4", Sample.Listed(f));

				Sample.C<TextBox>(f, "textBoxSeq").Text = "";
				Sample.C<TextBox>(f, "textBoxUtaNo").Text = "3";
				Sample.Key(f, "textBoxUtaNo", Keys.Enter);
				// Related number 3 is element 3, whose reading is empty.
				Assert.Equal("3", Sample.Listed(f));
				Assert.True(Sample.C<MenuItem>(f, "menuItemMark").Enabled);

				// 空の読みで Enter は何もしない
				Sample.C<TextBox>(f, "textBoxUtaNo").Text = "";
				Sample.Key(f, "comboBoxName", Keys.Enter);
				// The list stays at 3.
				Assert.Equal("3", Sample.Listed(f));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void SearchPanelButton_KeepsTheMenuCheckInStep()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				ToolBarButton b = Sample.C<ToolBarButton>(f, "toolBarButtonSearch");
				MenuItem m = Sample.C<MenuItem>(f, "menuItemSearch");
				Panel p = Sample.C<Panel>(f, "panelSearch");
				Assert.True(m.Checked && b.Pushed && p.Visible);
				// ツールバーのボタンで隠すと、表示メニューのチェックも外れる
				ToolBar t = Sample.C<ToolBar>(f, "toolBarMain");
				// Pressed inside the button's rectangle so the toolbar finds it.
				MouseEventArgs e = new MouseEventArgs(MouseButtons.Left, 1, b.Rectangle.X + 4, b.Rectangle.Y + 4, 0);
				Sample.Quiet(() => { TestUtil.Call(t, "OnMouseDown", e); TestUtil.Call(t, "OnMouseUp", e); });
				Assert.False(b.Pushed || p.Visible || m.Checked);
				// 次のメニューで表示に戻る
				Sample.Click(f, "menuItemSearch");
				Assert.True(m.Checked && b.Pushed && p.Visible);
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
				// An empty reading matches only element 3.
				Assert.Equal("3", Search(f, "", false, -1, "", "", 0));
				// 種別: 0..9 は一致、10（多）は 0..9 以外
				Assert.Equal("0,2,6", Search(f, null, false, 0, "", "", 0));
				Assert.Equal("5", Search(f, null, false, 9, "", "", 0));
				// 10 matches types outside 0..9: only 12, element 4.
				Assert.Equal("4", Search(f, null, false, 10, "", "", 0));
				// 付加番号と関連番号: "5", "3-7", "3-", "-7"
				Assert.Equal("0,6", Search(f, null, false, -1, "1", "", 0));
				// Seq values 3, 5, 4 fall in 3-5, giving elements 2, 3, 5.
				Assert.Equal("2,3,5", Search(f, null, false, -1, "3-5", "", 0));
				Assert.Equal("2,6", Search(f, null, false, -1, "", "2", 0));
				Assert.Equal("0,1,2,6", Search(f, null, false, -1, "", "1-2", 0));
				// Related numbers 3, 5, 20 are 3 or more; -1 gives the two entries with 1.
				Assert.Equal("3,4,5", Search(f, null, false, -1, "", "3-", 0));
				Assert.Equal("0,1", Search(f, null, false, -1, "", "-1", 0));
				// 対象: すべて / 未処理のみ / 処理済のみ
				Assert.Equal("0,2", Search(f, null, false, -1, "", "1-2", 1));
				Assert.Equal("1,6", Search(f, null, false, -1, "", "1-2", 2));
				Search(f, null, false, -1, "", "2", 0);
				// 2 lists elements 2 and 6: one undone, one done.
				Assert.Equal("2/1/1", Sample.Counts(f));
				// 条件の組み合わせ
				Assert.Equal("0,2", Search(f, "あ", false, 0, "", "", 0));
				// Prefix あ and type 0 leave 0, 2; seq 2-5 drops 0 (seq 1); 2 is undone.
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
				// Gives the known list 2,6 that each refused search must leave in place.
				Search(f, null, false, -1, "", "2", 0);
				// 数値の誤り（逆順、'-' が二つ、文字）は inf0022、条件なし（付加番号は非表示なので無視）は inf0021
				foreach(string bad in new[] { "7-3", "1-2-3", "x", "2-x", "x-2" })
				{
					var seen = Sample.Expect(DialogResult.OK, () => Search(f, null, false, -1, "", bad, 0));
					Assert.True(seen.Count == 1 && seen[0].Contains("数値が入力されていない"), bad + ": " + string.Join(";", seen));
					Assert.Equal("2,6", Sample.Listed(f));
				}
				// Seq 5 is ignored while its box is hidden, so no condition is set.
				var none = Sample.Expect(DialogResult.OK, () => Search(f, null, false, -1, "5", "", 0));
				Assert.Contains("検索条件が指定されていません", Assert.Single(none));
				// 関連番号にチェックがあって空
				Sample.C<TextBox>(f, "textBoxUtaNo").Text = "";
				// Checked but empty is refused as a missing number.
				Sample.C<CheckBox>(f, "checkBoxUtaNo").Checked = true;
				var empty = Sample.Expect(DialogResult.OK, () => Sample.Click(f, "buttonSelectGo"));
				Assert.Contains("数値が入力されていない", Assert.Single(empty));
				Assert.Equal("2,6", Sample.Listed(f));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void CountLimit_AsksEveryLimitAndNoStops()
		{
			string d;
			// Limit 2: a question each time the count passes another two.
			MainForm f = Sample.Start(out d, c => c.Select_LimitCount = 2);
			try
			{
				// 7 件: 2, 4, 6 件目で確認
				var seen = Sample.Expect(DialogResult.Yes, () => Search(f, null, false, -1, "", "1-20", 0));
				Assert.Equal("0,1,2,3,4,5,6", Sample.Listed(f));
				// Three questions, at 2, 4 and 6; the second names 4 件.
				Assert.Equal(3, seen.Count);
				Assert.Contains("[ 4 件 ]", seen[1]);
				// Yes at 2, then No at 4, stops the search and leaves no list.
				seen = Sample.Expect(() => Search(f, null, false, -1, "", "1-20", 0), x => DialogResult.Yes, x => DialogResult.No);
				Assert.Equal("", Sample.Listed(f));
				Assert.Equal(2, seen.Count);
				Assert.Equal("0/0/0", Sample.Counts(f));
				// With the no-limit flag no question is asked and all 7 are listed.
				f.cfgObj.Select_NoLimitFlag = true;
				Assert.Empty(Sample.Expect(DialogResult.No, () => Search(f, null, false, -1, "", "1-20", 0)));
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
			// Repeating あ moves it to the front instead of adding a copy.
			foreach(string s in new[] { "あ", "か", "あ" })
				Search(f, s, true, -1, "", "", 0);
			Assert.Equal("あ,か", string.Join(",", cb.Items.Cast<string>()));
			// MaxDropDownItems more names push the oldest out, a whole list of z names.
			for(int i = 0; i < cb.MaxDropDownItems; i++)
				Search(f, "z" + i, true, -1, "", "", 0);
			Assert.Equal(cb.MaxDropDownItems, cb.Items.Count);
			Assert.Equal("z" + (cb.MaxDropDownItems - 1), cb.Items[0]);
			Assert.DoesNotContain("か", cb.Items.Cast<string>());
			// 終了時に設定へ保存される
			string[] items = cb.Items.Cast<string>().ToArray();
			string path = Sample.ConfigFile(f);
			// No to the save question on close; the history is still written to the config.
			Sample.Expect(DialogResult.No, () => f.Close());
			f.Dispose();
			// A fresh ConfigSetting from the same file proves the list was saved.
			ConfigSetting cfg = new ConfigSetting(path);
			cfg.Load();
			Assert.Equal(items, cfg.Select_Name);
			Assert.True(cfg.Select_NameFlag);
		}
	}
}

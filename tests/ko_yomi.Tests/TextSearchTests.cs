/*
 * Tests the search window opened from the text window against a small dataset written to a
 * temporary folder. Each test opens the window through the text window's button, then sets the
 * string, regex flag, target and processing radio buttons. It runs the search through a modal
 * helper that answers every dialog, then reads the result list or the saved configuration. The
 * constructor builds and shows the data, and Dispose closes the main form before deleting the
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>テキストウィンドウの検索（TextSearchForm と TextSProcForm）</summary>
	public class TextSearchTests : IDisposable
	{
		/// <summary>
		/// Temporary dataset root; Dispose deletes it recursively.
		/// </summary>
		private readonly string folder;
		private readonly MainForm main;
		private readonly TextForm txt;

		public TextSearchTests()
		{
			folder = TestUtil.NewFolder();
			TestUtil.MakeDataset(folder, "t", new[] { new Entry("あ", 0, 0, 1), new Entry("い", 0, 0, 2), new Entry("う", 0, 0, 3) }, 6, 1, 2, 3, 4);
			// A line starting with // counts as a comment. The other lines are body text, so
			// number 1 has one body line and one comment line.
			mWrite(1, "春の山\n//桜の注\n");
			mWrite(2, "山\n桜\n//山の注\n");
			mWrite(3, "秋の海\n");
			// Number 4 tells literal matching from regex matching: a.c is matched literally, but
			// as a regex it also matches abc.
			mWrite(4, "abc\na.c\n//x9\n");
			main = TestUtil.StartMain(folder, "t");
			main.JumpShow(1);
			txt = TestUtil.Get<TextForm>(main, "txtForm");
			Assert.True(txt.Visible);
		}

		public void Dispose()
		{
			TestUtil.Close(main);
			Directory.Delete(folder, true);
		}

		/// <summary>
		/// Writes the text of one number as Text/u0001.txt and so on, zero-padded to four digits,
		/// in UTF-8.
		/// </summary>
		private void mWrite(int no, string text)
		{
			File.WriteAllText(Path.Combine(folder, "Text", "u" + no.ToString("0000") + ".txt"), text, Encoding.UTF8);
		}

		// TextForm の検索ボタンで検索ウィンドウを開く
		private TextSearchForm mOpen()
		{
			TestUtil.Click(txt, "buttonSave");
			Assert.True(txt.bDispSearchForm);
			return TestUtil.Get<TextSearchForm>(txt, "srchForm");
		}

		private static void mSet(TextSearchForm s, string text, bool regexp, int target, int proc)
		{
			TestUtil.Get<ComboBox>(s, "comboBoxString").Text = text;
			TestUtil.Get<CheckBox>(s, "checkBoxRegexp").Checked = regexp;
			TestUtil.Get<RadioButton>(s, "radioButtonTarget" + target).Checked = true;
			TestUtil.Get<RadioButton>(s, "radioButtonProc" + proc).Checked = true;
		}

		// 検索ボタンを押して一覧を返す。TextSProcForm は Activated で検索を始めるが、
		// ウィンドウマネージャのない Xvfb では Activated が来ないので、ここで起こす。
		// メッセージには OK で答え、開いたダイアログを seen に返す。
		private static string[] mSearch(TextSearchForm s, out string seen)
		{
			// Used for both modal hooks. Plain message boxes are answered OK, while the progress
			// form is given OnActivated and left open with None.
			Func<Form, DialogResult> a = f =>
			{
				if(!(f is TextSProcForm)) return DialogResult.OK;
				TestUtil.Call(f, "OnActivated", EventArgs.Empty);
				return DialogResult.None;
			};
			using(Modal m = new Modal(a, a))
			{
				TestUtil.Click(s, "buttonSearch");
				seen = string.Join("\n", m.Seen);
			}
			// Each row becomes "number=counts"; numbers with no match are absent from the list.
			return TestUtil.Get<ListView>(s, "listViewResult").Items.Cast<ListViewItem>()
				.Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray();
		}

		[Fact]
		public void SearchButtonListsMatchingNumbersAndCounts()
		{
			TextSearchForm s = mOpen();
			mSet(s, "の", false, 2, 0);
			string seen;
			string[] got = mSearch(s, out seen);
			Assert.Contains("検索実行中", seen);
			// Target 2 searches body and comments. Number 1 counts one of each, and number 4 has
			// no の, so it is left out.
			Assert.Equal(new[] { "0001=本文[1] / コメント[1]", "0002=本文[0] / コメント[1]", "0003=本文[1] / コメント[0]" }, got);
			Assert.Equal(3, s.matchCount);
			Assert.Equal("3件", TestUtil.Get<Label>(s, "labelCount").Text);
		}

		[Theory]
		[InlineData("山", false, 0, 0, "0001=本文[1]|0002=本文[1]")]
		[InlineData("山", false, 1, 0, "0002=コメント[1]")]
		[InlineData("山桜", false, 0, 0, "")]
		[InlineData("山桜", false, 0, 1, "0002=本文[1]")]
		[InlineData("桜の注山", false, 2, 1, "")]
		[InlineData("a.c", false, 0, 0, "0004=本文[1]")]
		[InlineData("a.c", true, 0, 0, "0004=本文[2]")]
		[InlineData("c.a", true, 0, 0, "")]
		[InlineData("ca", true, 0, 1, "0004=本文[1]")]
		[InlineData(@"\d", true, 2, 0, "0004=本文[0] / コメント[1]")]
		[InlineData(@"^a\.c$", true, 0, 0, "0004=本文[1]")]	// 行単位: ^ と $ は各行に合う
		public void TargetAndProcChooseWhatMatches(string text, bool regexp, int target, int proc, string expected)
		{
			TextSearchForm s = mOpen();
			mSet(s, text, regexp, target, proc);
			string seen;
			string[] got = mSearch(s, out seen);
			Assert.Equal(expected, string.Join("|", got));
			Assert.Equal(got.Length, s.matchCount);
		}

		[Theory]
		[InlineData("", false, "検索条件が指定されていません")]
		[InlineData("山(", true, "正規表現として正しくありません")]
		public void EmptyTextOrBadPatternStartsNoSearch(string text, bool regexp, string message)
		{
			TextSearchForm s = mOpen();
			// A first valid search leaves two rows, so the assertion below can show that a
			// rejected search keeps them.
			mSet(s, "山", false, 0, 0);
			mSearch(s, out _);
			mSet(s, text, regexp, 0, 0);
			string seen;
			string[] got = mSearch(s, out seen);
			Assert.Contains(message, seen);
			Assert.DoesNotContain("検索実行中", seen);
			Assert.Equal(2, got.Length);	// 前の結果のまま
		}

		[Fact]
		public void ChoosingResultShowsThatNumber()
		{
			TextSearchForm s = mOpen();
			mSet(s, "海", false, 0, 0);
			mSearch(s, out _);
			ListView lv = TestUtil.Get<ListView>(s, "listViewResult");
			lv.Items[0].Selected = true;
			TestUtil.Call(lv, "OnDoubleClick", EventArgs.Empty);
			Application.DoEvents();
			Assert.Equal(3, main.cfgObj.Seq_Current);
			// Jumping to number 3 browses exactly one item.
			Assert.Equal(1, TestUtil.Get<int>(main, "brwsCount"));	// 関連番号 3 の一件
			Assert.Equal(3, txt.iCurrentUtaNo);
			Assert.Equal("秋の海", TestUtil.Get<TextBox>(txt, "textBoxMain").Text);

			mSet(s, "abc", false, 0, 0);
			mSearch(s, out _);
			lv.Items[0].Selected = true;
			// Enter in the list also jumps, here to number 4.
			TestUtil.Call(lv, "OnKeyDown", new KeyEventArgs(Keys.Enter));
			Application.DoEvents();
			Assert.Equal(4, main.cfgObj.Seq_Current);
			Assert.Equal(4, txt.iCurrentUtaNo);
		}

		[Fact]
		public void SettingsRoundTripThroughSaveConfig()
		{
			TextSearchForm s = mOpen();
			foreach(string w in new[] { "山", "海", "山" })
			{
				mSet(s, w, true, 1, 1);
				mSearch(s, out _);
			}
			TestUtil.Get<ListView>(s, "listViewResult").Columns[1].Width = 200;
			s.Close();
			Application.DoEvents();
			Assert.False(txt.bDispSearchForm);
			// History keeps one entry per string, so searching 山 again does not add a second 山.
			Assert.Equal(new[] { "山", "海" }, main.cfgObj.SR_Strings);
			Assert.Equal(new object[] { true, 1, 1, 200 }, new object[] { main.cfgObj.SR_Regexp, main.cfgObj.SR_Target, main.cfgObj.SR_Proc, main.cfgObj.SR_Col2Width });

			TextSearchForm s2 = mOpen();
			// Reopening creates a new form that reads its state back from the saved configuration.
			Assert.NotSame(s, s2);
			Assert.Equal(new object[] { "山", "海" }, TestUtil.Get<ComboBox>(s2, "comboBoxString").Items.Cast<object>().ToArray());
			Assert.Equal("山", TestUtil.Get<ComboBox>(s2, "comboBoxString").Text);
			Assert.True(TestUtil.Get<CheckBox>(s2, "checkBoxRegexp").Checked);
			Assert.True(TestUtil.Get<RadioButton>(s2, "radioButtonTarget1").Checked);
			Assert.True(TestUtil.Get<RadioButton>(s2, "radioButtonProc1").Checked);
			Assert.Equal(200, TestUtil.Get<ListView>(s2, "listViewResult").Columns[1].Width);

			// テキストウィンドウを閉じると検索ウィンドウも設定を保存して閉じる
			mSet(s2, "海", false, 2, 0);
			// Closing the text window shows a prompt, answered No. The search window must then
			// save its current settings and close with it.
			Modal.Answer(DialogResult.No, () => txt.Close());
			Assert.True(s2.IsDisposed || !s2.Visible);
			Assert.Equal(new object[] { false, 2, 0 }, new object[] { main.cfgObj.SR_Regexp, main.cfgObj.SR_Target, main.cfgObj.SR_Proc });
		}
	}
}

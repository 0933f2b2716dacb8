/*
 * Tests TextForm, the text window MainForm opens when a number is shown. It covers splitting a
 * file into body and comment boxes, editing and saving in edit mode, the save question when going
 * back to view mode, and the large-font option. The constructor builds a fresh fixture for each
 * test: a dataset with pages 1 and 2, page 1's text overwritten with known content, and a started
 * MainForm showing number 1. Dispose closes the form and deletes the folder.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>テキストウィンドウ（TextForm）の読込、編集と保存、表示モードへの切替、文字サイズ</summary>
	public class TextFormTests : IDisposable
	{
		private readonly string folder;
		private readonly string file;
		private readonly MainForm main;
		private readonly TextForm txt;

		public TextFormTests()
		{
			folder = TestUtil.NewFolder();
			// utaNoMax is 6, and pages 1 and 2 get an image and a text file.
			TestUtil.MakeDataset(folder, "t", new[] { new Entry("あ", 0, 0, 1), new Entry("い", 0, 0, 2) }, 6, 1, 2);
			file = Path.Combine(folder, "Text", "u0001.txt");
			// Lines starting with // are comments. /単 has a single slash and stays body, and a
			// bare // yields an empty comment line.
			File.WriteAllText(file, "本文1\n//注1\n/単\n本文2\n//\n//注2\n", Encoding.UTF8);
			main = TestUtil.StartMain(folder, "t");
			main.JumpShow(1);	// 番号を表示するとテキストウィンドウが開く
			txt = TestUtil.Get<TextForm>(main, "txtForm");
		}

		public void Dispose()
		{
			TestUtil.Close(main);
			Directory.Delete(folder, true);
		}

		private TextBox mBox(string name)
		{
			return TestUtil.Get<TextBox>(txt, name);
		}

		private void mMode(int index)
		{
			// Index 0 is view mode and 1 is edit mode; DoEvents lets the change handler run.
			TestUtil.Get<ComboBox>(txt, "comboBoxMode").SelectedIndex = index;
			Application.DoEvents();
		}

		[Fact]
		public void LoadSplitsBodyAndCommentLines()
		{
			Assert.True(txt.Visible);
			Assert.Equal("テキスト：1", txt.Text);
			// Body lines keep their order. Comment lines lose their // prefix, and the bare //
			// becomes the empty middle line.
			Assert.Equal(new[] { "本文1", "/単", "本文2" }, mBox("textBoxMain").Lines);
			Assert.Equal(new[] { "注1", "", "注2" }, mBox("textBoxComment").Lines);
			Assert.True(mBox("textBoxMain").ReadOnly && mBox("textBoxComment").ReadOnly);
			Assert.False(txt.bDirty);
		}

		[Fact]
		public void EditModeSavesBothBackAndEmptyTextDeletesFile()
		{
			mMode(1);
			Button save = TestUtil.Get<Button>(txt, "buttonSave");
			Assert.Equal("保存", save.Text);
			Assert.False(save.Enabled);
			Assert.False(mBox("textBoxMain").ReadOnly || mBox("textBoxComment").ReadOnly);

			// Editing either box sets bDirty and enables the save button.
			mBox("textBoxMain").Text = "新1\r\n新2";
			mBox("textBoxComment").Text = "注A";
			Assert.True(txt.bDirty && save.Enabled);
			TestUtil.Click(txt, "buttonSave");
			// The file is written back as the body lines followed by each comment line with //
			// restored, and saving clears the dirty state.
			Assert.Equal(new[] { "新1", "新2", "//注A" }, File.ReadAllLines(file, Encoding.UTF8));
			Assert.False(txt.bDirty || save.Enabled);

			// Saving with both boxes empty removes the file instead of writing an empty one.
			mBox("textBoxMain").Text = "";
			mBox("textBoxComment").Text = "";
			TestUtil.Click(txt, "buttonSave");
			Assert.False(File.Exists(file));
			Assert.False(txt.bDirty);
		}

		[Theory]
		[InlineData(DialogResult.Yes)]
		[InlineData(DialogResult.No)]
		public void SwitchingBackToViewModeOffersToSave(DialogResult answer)
		{
			string before = File.ReadAllText(file);
			mMode(1);
			mBox("textBoxComment").Text = "直した";
			// With unsaved changes, leaving edit mode asks once. Yes saves before switching and No
			// discards the edit. Either way the window returns to read-only view mode with the
			// button captioned 検索.
			var seen = Modal.Answer(answer, () => mMode(0));
			Assert.Single(seen);
			Assert.Contains("テキストが変更されています。保存しますか？", seen[0]);
			if(answer == DialogResult.Yes)
				Assert.Equal(new[] { "本文1", "/単", "本文2", "//直した" }, File.ReadAllLines(file, Encoding.UTF8));
			else
				Assert.Equal(before, File.ReadAllText(file));
			Assert.False(txt.bDirty);
			Assert.Equal("検索", TestUtil.Get<Button>(txt, "buttonSave").Text);
			Assert.True(mBox("textBoxMain").ReadOnly && mBox("textBoxComment").ReadOnly);

			// 変更がなければ聞かない
			mMode(1);
			// Without edits, the switch asks nothing.
			Assert.Empty(Modal.Answer(DialogResult.Yes, () => mMode(0)));
		}

		[Fact]
		public void LargeFontBoxSetsSizeAndIsKept()
		{
			CheckBox large = TestUtil.Get<CheckBox>(txt, "checkBoxLargeFont");
			// Checked gives 12-point text in both boxes, and unchecked gives 9-point.
			large.Checked = true;
			Assert.Equal(12f, mBox("textBoxMain").Font.SizeInPoints);
			Assert.Equal(12f, mBox("textBoxComment").Font.SizeInPoints);
			large.Checked = false;
			Assert.Equal(9f, mBox("textBoxMain").Font.SizeInPoints);
			large.Checked = true;

			// 閉じると設定に残り、次に開いたウィンドウに戻る
			Modal.Answer(DialogResult.No, () => txt.Close());
			Assert.True(main.cfgObj.UT_LargeFont);
			main.JumpShow(2);
			TextForm txt2 = TestUtil.Get<TextForm>(main, "txtForm");
			Assert.NotSame(txt, txt2);
			Assert.True(TestUtil.Get<CheckBox>(txt2, "checkBoxLargeFont").Checked);
			Assert.Equal(12f, TestUtil.Get<TextBox>(txt2, "textBoxMain").Font.SizeInPoints);
		}
	}
}

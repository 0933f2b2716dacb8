/*
 * Drives the jump list window opened from the main form, with a three-entry data set t made in a
 * fresh folder per test; Dispose closes the form and removes the folder. Edit and file dialogs are
 * answered by Modal responders that fill the fields and press the dialog's own buttons. Items are
 * read back from the list view as "number=comment" strings, and written files as tab-separated
 * UTF-8 lines. Keys, clicks and header clicks are simulated by calling the list view's own On
 * handlers.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>ジャンプリスト（JumpListForm と JumpEditForm）</summary>
	public class JumpListTests : IDisposable
	{
		private readonly string folder;
		private MainForm main;

		public JumpListTests()
		{
			folder = TestUtil.NewFolder();
			TestUtil.MakeDataset(folder, "t", new[] { new Entry("あ", 0, 0, 1), new Entry("い", 0, 0, 2), new Entry("う", 0, 0, 3) }, 6, 1, 2, 3);
		}

		public void Dispose()
		{
			if(main != null) TestUtil.Close(main);
			Directory.Delete(folder, true);
		}

		// 下のバーのジャンプリストボタンで開く
		private JumpListForm mOpen()
		{
			// main is kept on the instance so Dispose can close it even when an assertion fails.
			main = TestUtil.StartMain(folder, "t");
			TestUtil.Click(main, "buttonJump");
			return TestUtil.Get<JumpListForm>(main, "jmpForm");
		}

		private static ListView mList(JumpListForm j)
		{
			return TestUtil.Get<ListView>(j, "listViewJump");
		}

		private static string[] mItems(JumpListForm j)
		{
			// The item text is the number column and SubItems[1] the comment column.
			return mList(j).Items.Cast<ListViewItem>().Select(i => i.Text + "=" + i.SubItems[1].Text).ToArray();
		}

		private static void mSelect(JumpListForm j, int index)
		{
			mList(j).SelectedItems.Clear();
			// -1 leaves nothing selected, which the add tests use to append at the end.
			if(index >= 0) mList(j).Items[index].Selected = true;
		}

		private static void mKey(JumpListForm j, Keys k)
		{
			// Calls the list view's key handler directly, then pumps messages so any dialog or
			// jump it starts is handled before the test goes on.
			TestUtil.Call(mList(j), "OnKeyDown", new KeyEventArgs(k));
			Application.DoEvents();
		}

		// JumpEditForm に番号とコメントを入れて OK を押す（shown に開いた時の題名と欄を返す）
		private static Func<Form, DialogResult> mEdit(string no, string comment, string[] shown = null)
		{
			return f =>
			{
				TextBox tNo = TestUtil.Get<TextBox>(f, "textBoxNo"), tCom = TestUtil.Get<TextBox>(f, "textBoxComment");
				// shown captures the title, number and comment as the dialog first appeared: empty
				// for add, the item's values for edit.
				if(shown != null) { shown[0] = f.Text; shown[1] = tNo.Text; shown[2] = tCom.Text; }
				tNo.Text = no;
				tCom.Text = comment;
				TestUtil.Get<Button>(f, "buttonOK").PerformClick();
				// Returns None so that closing is left to the OK button's handler, which checks
				// the number.
				return DialogResult.None;
			};
		}

		// Mono のファイルダイアログ: ファイル名の欄に path を入れて保存／開くボタンを押す
		private static Func<Form, DialogResult> mFile(string path)
		{
			return f =>
			{
				// The file name box is the plain ComboBox that is not a drop-down list; the exact
				// type match skips derived combo classes.
				ComboBox name = f.Controls.OfType<ComboBox>().First(c => c.GetType() == typeof(ComboBox) && c.DropDownStyle != ComboBoxStyle.DropDownList);
				name.Text = path;
				((Button)f.AcceptButton).PerformClick();
				return DialogResult.None;
			};
		}

		[Fact]
		public void AddEditDeleteThenWriteAndReadBack()
		{
			JumpListForm j = mOpen();
			string[] shownAdd = new string[3], shownEdit = new string[3];
			// Responders are used in order: the first add gets 5, and the second add, with nothing
			// selected, gets " 2 ", whose spaces are trimmed so the item reads 2.
			using(new Modal(mEdit("5", "五"), mEdit(" 2 ", "二", shownAdd)))
			{
				TestUtil.Click(j, "buttonAdd");
				mSelect(j, -1);
				TestUtil.Click(j, "buttonAdd");	// 選択なし: 末尾に追加
			}
			Assert.Equal(new[] { "ジャンプリスト - 追加", "", "" }, shownAdd);
			Assert.Equal(new[] { "5=五", "2=二" }, mItems(j));

			mSelect(j, 1);
			using(new Modal(mEdit("1", "一"))) mKey(j, Keys.A);	// 選択した項目の前に追加
			Assert.Equal(new[] { "5=五", "1=一", "2=二" }, mItems(j));

			mSelect(j, 1);
			using(new Modal(mEdit("4", "四", shownEdit))) mKey(j, Keys.E);
			Assert.Equal(new[] { "ジャンプリスト - 修正", "1", "一" }, shownEdit);
			Assert.Equal(new[] { "5=五", "4=四", "2=二" }, mItems(j));
			// Tag holds the number as an int and is updated by the edit to 4.
			Assert.Equal(4, (int)mList(j).Items[1].Tag);

			mSelect(j, 0);
			TestUtil.Click(j, "buttonDelete");
			Assert.Equal(new[] { "4=四", "2=二" }, mItems(j));
			Assert.Equal("2件", TestUtil.Get<Label>(j, "labelCount").Text);
			Assert.True(j.bDirty);

			string path = Path.Combine(folder, "jl.txt");
			using(new Modal(mFile(path))) TestUtil.Click(j, "buttonWrite");
			// Writing saves number, tab, comment per line in UTF-8, retitles the window with the
			// file name and clears bDirty.
			Assert.Equal(new[] { "4\t四", "2\t二" }, File.ReadAllLines(path, Encoding.UTF8));
			Assert.Equal("ジャンプリスト - jl.txt", j.Text);
			Assert.False(j.bDirty);

			TestUtil.Click(j, "buttonNew");
			Assert.Empty(mItems(j));
			// buttonNew emptied the list; reading the file restores both items and records its
			// path as JL_lastFileName.
			using(new Modal(mFile(path))) TestUtil.Click(j, "buttonRead");
			Assert.Equal(new[] { "4=四", "2=二" }, mItems(j));
			Assert.Equal(path, main.cfgObj.JL_lastFileName);
		}

		// 無題のリストを保存すると答えたら、保存先を選んで書き出す
		[Fact]
		public void SavingAnUntitledListAsksWhereToWrite()
		{
			JumpListForm j = mOpen();
			using(new Modal(mEdit("4", "四"))) TestUtil.Click(j, "buttonAdd");
			string path = Path.Combine(folder, "new.txt");
			// Yes answers the save question buttonNew raises for the changed untitled list, then
			// the file responder picks the target.
			using(new Modal(x => DialogResult.Yes, mFile(path))) TestUtil.Click(j, "buttonNew");
			Assert.Equal(new[] { "4\t四" }, File.ReadAllLines(path, Encoding.UTF8));
			Assert.Empty(mItems(j));
		}

		// 列の見出しで並べ替えた後の追加は、選択の有無によらず並び順の位置に入る
		[Fact]
		public void AddAfterSortKeepsOrder()
		{
			JumpListForm j = mOpen();
			using(new Modal(mEdit("5", "五"), mEdit("2", "二")))
			{
				TestUtil.Click(j, "buttonAdd");
				mSelect(j, -1);
				TestUtil.Click(j, "buttonAdd");
			}
			// Clicking the number column header sorts ascending by number.
			TestUtil.Call(mList(j), "OnColumnClick", new ColumnClickEventArgs(0));
			Assert.Equal(new[] { "2=二", "5=五" }, mItems(j));

			mSelect(j, 1);
			// Once sorted, 3 goes between 2 and 5 although 5 is selected, and 1 goes first with
			// nothing selected.
			using(new Modal(mEdit("3", "三"))) TestUtil.Click(j, "buttonAdd");
			mSelect(j, -1);
			using(new Modal(mEdit("1", "一"))) TestUtil.Click(j, "buttonAdd");
			Assert.Equal(new[] { "1=一", "2=二", "3=三", "5=五" }, mItems(j));
			Assert.Equal("4件", TestUtil.Get<Label>(j, "labelCount").Text);
		}

		[Theory]
		[InlineData("")]
		[InlineData("x1")]
		[InlineData("1.5")]
		public void RefusedNumberChangesNothing(string no)
		{
			JumpListForm j = mOpen();
			using(new Modal(mEdit("3", "三"))) TestUtil.Click(j, "buttonAdd");
			// Cleared so the later check shows the refused entry did not mark the list changed.
			j.bDirty = false;
			// OK は Modal の応答の外で押す（応答の中で開いたメッセージには答えられない）。
			// メッセージに答える時、ダイアログがまだ開いていることを見てからキャンセルする。
			Form edit = null;
			bool stillOpen = false;
			Func<Form, DialogResult> bad = f =>
			{
				edit = f;
				TestUtil.Get<TextBox>(f, "textBoxNo").Text = no;
				TestUtil.Get<TextBox>(f, "textBoxComment").Text = "別";
				f.BeginInvoke(new Action(() => TestUtil.Get<Button>(f, "buttonOK").PerformClick()));
				return DialogResult.None;
			};
			Func<Form, DialogResult> msg = f =>
			{
				stillOpen = edit.Visible;
				// Assigning DialogResult to the modal edit form ends it once the message box is
				// answered.
				edit.DialogResult = DialogResult.Cancel;
				return DialogResult.OK;
			};
			// Both the edit and the add path are checked for each bad number; neither may change
			// the single item.
			foreach(string button in new[] { "buttonEdit", "buttonAdd" })
			{
				mSelect(j, 0);
				using(Modal m = new Modal(bad, msg))
				{
					TestUtil.Click(j, button);
					// m.Seen[1] is the message box that followed the edit form.
					Assert.Contains("数値が入力されていないか、正しくありません", m.Seen[1]);
				}
				Assert.True(stillOpen);
				Assert.Equal(new[] { "3=三" }, mItems(j));
				Assert.False(j.bDirty);
			}
		}

		[Fact]
		public void ListOpensAtStartAndJumpShowsNumber()
		{
			string path = Path.Combine(folder, "jl.txt");
			// The file holds a line with an extra tab, a blank line, a line of spaces and a
			// number-only line; only 3 and 2 become items, the extra tab kept in the comment and
			// the lone number given an empty comment.
			File.WriteAllText(path, "3\t三\tの注\n\n x \n2\n", Encoding.UTF8);
			// The callback switches on showing the list at start and points it at the file before
			// the main form loads.
			main = TestUtil.StartMain(folder, "t", c => { c.JL_bDispOnStart = true; c.JL_lastFileName = path; });
			Assert.True(main.bDispJumpListForm);
			JumpListForm j = TestUtil.Get<JumpListForm>(main, "jmpForm");
			Assert.Equal(new[] { "3=三\tの注", "2=" }, mItems(j));

			mSelect(j, 0);
			// Double-clicking jumps: Seq_Current and the text form's current number both become 3.
			TestUtil.Call(mList(j), "OnDoubleClick", EventArgs.Empty);
			Application.DoEvents();
			Assert.Equal(3, main.cfgObj.Seq_Current);
			Assert.Equal(3, TestUtil.Get<TextForm>(main, "txtForm").iCurrentUtaNo);

			mSelect(j, 1);
			// Enter on the second item jumps to 2 the same way.
			mKey(j, Keys.Enter);
			Assert.Equal(2, main.cfgObj.Seq_Current);
		}
	}
}

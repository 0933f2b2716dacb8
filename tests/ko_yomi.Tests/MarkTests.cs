/*
 * Checks marking entries done: marking or unmarking only the listed results, the confirmation
 * before marking all, saving the index through a backup name, and the prompt on close with unsaved
 * marks. Marks reads the in-memory marks, and FileMarks builds a fresh DSControl from ds.idx so
 * the disk copy can be compared with it.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MyDATASet;
using Xunit;

namespace ko_yomi.Tests
{
	public class MarkTests
	{
		private static string Marks(DSControl cb)
		{
			// One character per element in element order, e.g. 0100111 for the sample, where 1, 4,
			// 5 and 6 are done.
			return string.Join("", cb.Elements.Cast<DSElement>().Select(e => e.Mark));
		}

		private static string FileMarks(string folder)
		{
			DSControl cb = new DSControl();
			using(BinaryReader br = new BinaryReader(File.OpenRead(Path.Combine(folder, "ds.idx"))))
				Assert.True(cb.Create(br));
			return Marks(cb);
		}

		private static bool Dirty(MainForm f)
		{
			// The title star and an enabled Save item must agree on every call.
			Assert.Equal(f.Text.EndsWith("*"), Sample.C<MenuItem>(f, "menuItemSave").Enabled);
			return f.Text.EndsWith("*");
		}

		private static void List1To2(MainForm f)
		{
			Sample.C<TextBox>(f, "textBoxUtaNo").Text = "1-2";
			Sample.Click(f, "buttonSelectGo");
			// Related numbers 1-2 list elements 0, 1, 2 and 6.
			Assert.Equal("0,1,2,6", Sample.Listed(f));
		}

		[Fact]
		public void MarkAndUnmarkDisplayed_ChangeOnlyTheListedEntries()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				// With nothing listed, marking changes nothing and the dataset stays clean.
				Sample.Click(f, "menuItemMark");
				Assert.False(Dirty(f));
				List1To2(f);
				Sample.Click(f, "menuItemMark");
				// Only the listed 0, 2 changed; 3 stays 0 and 4, 5 stay 1.
				Assert.Equal("1110111", Marks(f.DataControlBlock));
				Assert.All(f.drwObj.infoBlock.elements, e => Assert.True(e.bDone));
				// Counts are listed/undone/done.
				Assert.Equal("4/0/4", Sample.Counts(f));
				Assert.True(Dirty(f));
				Assert.Equal("ko_yomi - ds*", f.Text);

				Sample.Click(f, "menuItemUnMark");
				Assert.Equal("0000110", Marks(f.DataControlBlock));
				Assert.All(f.drwObj.infoBlock.elements, e => Assert.False(e.bDone));
				Assert.Equal("4/4/0", Sample.Counts(f));
				// The disk copy keeps the starting marks until Save.
				Assert.Equal("0100111", FileMarks(d));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void MarkAndUnmarkAll_AskFirst()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				// 「いいえ」なら何もしない
				var seen = Sample.Expect(DialogResult.No, () => Sample.Click(f, "menuItemMarkAll"));
				// Answering No leaves marks and the clean state unchanged.
				Assert.Contains("すべてのデータを処理済にします", Assert.Single(seen));
				Assert.Equal("0100111", Marks(f.DataControlBlock));
				Assert.False(Dirty(f));
				// 表示がなくても全件を変えて未保存になる
				Sample.Expect(DialogResult.Yes, () => Sample.Click(f, "menuItemMarkAll"));
				// Yes marks every element even with no list shown.
				Assert.Equal("1111111", Marks(f.DataControlBlock));
				Assert.True(Dirty(f));

				List1To2(f);
				// Unmark-all clears every element, not only the four listed.
				seen = Sample.Expect(DialogResult.Yes, () => Sample.Click(f, "menuItemUnMarkAll"));
				Assert.Contains("すべてのデータを未処理にします", Assert.Single(seen));
				Assert.Equal("0000000", Marks(f.DataControlBlock));
				Assert.All(f.drwObj.infoBlock.elements, e => Assert.False(e.bDone));
				Assert.Equal("4/4/0", Sample.Counts(f));
				Assert.True(Dirty(f));
			}
			finally { TestUtil.Close(f); }
		}

		[Fact]
		public void Save_WritesIdxThroughBakAndReopenShowsTheMarks()
		{
			string d;
			MainForm f = Sample.Start(out d);
			try
			{
				// A stale ds.bak must not stop the save and is gone afterwards.
				File.WriteAllText(Path.Combine(d, "ds.bak"), "old");
				Sample.Expect(DialogResult.Yes, () => Sample.Click(f, "menuItemMarkAll"));
				Sample.Click(f, "menuItemSave");
				Assert.False(Dirty(f));
				Assert.Equal("ko_yomi - ds", f.Text);
				Assert.False(File.Exists(Path.Combine(d, "ds.bak")));
				Assert.Equal("1111111", FileMarks(d));
			}
			finally { TestUtil.Close(f); }

			Sample.Quiet(() => f = TestUtil.StartMain(d, "ds"));
			try
			{
				Assert.Equal("1111111", Marks(f.DataControlBlock));
				// .bak にできないとき（同名のフォルダがある）は err0019 で、.idx は元のまま、未保存のまま
				Directory.CreateDirectory(Path.Combine(d, "ds.bak"));
				Sample.Expect(DialogResult.Yes, () => Sample.Click(f, "menuItemUnMarkAll"));
				// The save fails with one message; the index keeps the earlier marks and the title
				// keeps its star.
				var seen = Sample.Expect(DialogResult.OK, () => Sample.Click(f, "menuItemSave"));
				Assert.Contains("ファイルの名前変更、コピーまたは削除に失敗しました", Assert.Single(seen));
				Assert.True(Dirty(f));
				Assert.Equal("1111111", FileMarks(d));
			}
			finally { TestUtil.Close(f); }
		}

		[Theory]
		[InlineData(true, DialogResult.Cancel, "1111111")]
		[InlineData(false, DialogResult.Yes, "1111111")]
		[InlineData(false, DialogResult.No, "0100111")]
		public void CloseWithUnsavedMarks_SavesUnderAutoSaveOrWhenAsked(bool autoSave, DialogResult answer, string onDisk)
		{
			string d;
			// AutoSave saves on close without asking, so even a Cancel answer sees no dialog;
			// without it Yes saves and No keeps the starting marks.
			MainForm f = Sample.Start(out d, c => c.AutoSave = autoSave);
			Sample.Expect(DialogResult.Yes, () => Sample.Click(f, "menuItemMarkAll"));
			var seen = Sample.Expect(answer, () => f.Close());
			f.Dispose();
			Assert.Equal(autoSave ? 0 : 1, seen.Count);
			if(!autoSave) Assert.Contains("データセットに保存しますか", seen[0]);
			Assert.Equal(onDisk, FileMarks(d));
		}
	}
}

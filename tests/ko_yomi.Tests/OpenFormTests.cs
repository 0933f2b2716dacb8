/*
 * Drives the Open dialog from MainForm's File menu: the dataset list with counts and sizes, column
 * sorting, delete, and rename or copy through the rename dialog. InOpenForm puts the body first
 * among the answers so it runs inside the Open dialog; nested dialogs it raises are answered by
 * the following functions in order, and the seen dialogs are returned. Select, Key and Names work
 * on the ListView directly, calling its key handler instead of sending keystrokes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>ファイル > 開く（OpenForm）: 一覧、並べ替え、削除、名前変更とコピー（RenameDatasetForm）</summary>
	public class OpenFormTests
	{
		/// <summary>
		/// Rename, copy and delete must act on all four files sharing one base name.
		/// </summary>
		static readonly string[] Exts = { ".idx", ".dat", ".nam", ".lst" };

		static Entry[] Entries(int n)
		{
			// n entries with readings あ1..あn and related numbers 1..n; n is the count shown in the
			// list.
			return Enumerable.Range(1, n).Select(i => new Entry("あ" + i, 1, 0, i)).ToArray();
		}

		/// <summary>MainForm の ファイル > 開く で OpenForm を出し、その中で body を実行する。入れ子のダイアログには answers で答える</summary>
		static List<string> InOpenForm(MainForm main, Action<OpenForm, ListView> body, params Func<Form, DialogResult>[] answers)
		{
			List<Func<Form, DialogResult>> all = new List<Func<Form, DialogResult>>();
			// The body always comes first because the Open dialog is the first one shown.
			all.Add(Modal.Inside(f => body((OpenForm)f, TestUtil.Get<ListView>(f, "listViewFiles"))));
			all.AddRange(answers);
			using(Modal m = new Modal(all.ToArray()))
			{
				TestUtil.Click(main, "menuItemOpen");
				return m.Seen;
			}
		}

		static void Select(ListView lv, string name)
		{
			// First throws when no item has that name.
			lv.Items.Cast<ListViewItem>().First(i => i.Text == name).Selected = true;
		}

		static void Key(ListView lv, Keys k)
		{
			TestUtil.Call(lv, "OnKeyDown", new KeyEventArgs(k));
		}

		static string[] Names(ListView lv)
		{
			return lv.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
		}

		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void RenameOrCopyMovesOrCopiesAllFourFilesAndListsTheNewName(bool copy)
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "a", Entries(3));
			// Original bytes per extension, compared with the new name's files afterwards.
			Dictionary<string, byte[]> before = Exts.ToDictionary(x => x, x => File.ReadAllBytes(Path.Combine(d, "a" + x)));
			MainForm main = TestUtil.StartMain(d, "a");
			try
			{
				string[] listed = null;
				string selected = null, title = null, oldShown = null;
				InOpenForm(main, (o, lv) =>
				{
					Select(lv, "a");
					TestUtil.Click(o, copy ? "menuItemCopy" : "menuItemRename");
					listed = Names(lv);
					// The renamed or copied dataset must end up selected.
					selected = lv.SelectedItems[0].Text;
				}, Modal.Inside(r =>
				{
					title = r.Text;
					oldShown = TestUtil.Get<TextBox>(r, "textBoxOld").Text;
					// The new-name box starts with the old name.
					Assert.Equal("a", TestUtil.Get<TextBox>(r, "textBoxNew").Text);
					TestUtil.Get<TextBox>(r, "textBoxNew").Text = "b";
					TestUtil.Click(r, "buttonOK");
				}));

				Assert.Equal(copy ? "ko_yomi - データセットのコピー" : "ko_yomi - データセットの名前変更", title);
				Assert.Equal("a", oldShown);
				foreach(string x in Exts)
				{
					Assert.Equal(before[x], File.ReadAllBytes(Path.Combine(d, "b" + x)));
					// Rename removes the a files; copy keeps them.
					Assert.Equal(copy, File.Exists(Path.Combine(d, "a" + x)));
				}
				Assert.Equal(copy ? new[] { "a", "b" } : new[] { "b" }, listed);
				Assert.Equal("b", selected);
				// 開いているデータセットの名前変更ではそれを閉じ、コピーでは開いたまま
				Assert.Equal(copy ? "ko_yomi - a" : "ko_yomi", main.Text);
			}
			finally { TestUtil.Close(main); }
		}

		[Theory]
		[InlineData("", "名前が入力されていません。")]
		[InlineData("a", "名前が変更されていません。")]
		[InlineData("x/y", "ファイル名として無効な文字が含まれています。")]
		[InlineData("x?y", "ファイル名として無効な文字が含まれています。")]
		[InlineData("c", "同じ名前のファイルが既に存在します。")]
		public void RenameRefusesBadNamesAndLeavesTheDialogOpen(string name, string message)
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "a", Entries(2));
			TestUtil.MakeDataset(d, "c", Entries(1));
			// Sorted file list taken before, compared after to prove a refused name touched no
			// file.
			string[] files = Directory.GetFiles(d).OrderBy(x => x).ToArray();
			// null starts with no dataset open.
			MainForm main = TestUtil.StartMain(d, null);
			try
			{
				string newFileName = null;
				bool stillOpen = false;
				List<string> seen = InOpenForm(main, (o, lv) =>
				{
					Select(lv, "a");
					// The R key opens the rename dialog, like the menu.
					Key(lv, Keys.R);
					newFileName = o.newFileName;
				}, Modal.Inside(r =>
				{
					TestUtil.Get<TextBox>(r, "textBoxNew").Text = name;
					TestUtil.Click(r, "buttonOK");
					// Read straight after OK: None means the dialog stayed open.
					stillOpen = r.DialogResult == DialogResult.None;
					TestUtil.Click(r, "buttonCancel");
				}), m => DialogResult.OK);

				Assert.True(stillOpen);
				// Some seen dialog must end with the refusal message.
				Assert.Contains(seen, s => s.EndsWith("|OK" + message));
				// newFileName stays empty when the rename is cancelled.
				Assert.Equal("", newFileName);
				Assert.Equal(files, Directory.GetFiles(d).OrderBy(x => x).ToArray());
			}
			finally { TestUtil.Close(main); }
		}

		[Fact]
		public void ListingShowsCountsAndSizesAndColumnsSort()
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "b", Entries(12));
			TestUtil.MakeDataset(d, "a", Entries(3));
			TestUtil.MakeDataset(d, "c", Entries(0));
			// 大きな .dat（MB 表示）、索引のヘッダが読めないもの（一覧に出ない）
			TestUtil.MakeDataset(d, "m", Entries(1));
			// 3*1024*1024/2 = 1572864 bytes, enough for the size column to switch to MB.
			File.WriteAllBytes(Path.Combine(d, "m.dat"), new byte[3 * 1024 * 1024 / 2]);
			// Four-byte files are too short for an index header, so z must not be listed.
			foreach(string x in Exts) File.WriteAllBytes(Path.Combine(d, "z" + x), new byte[4]);
			MainForm main = TestUtil.StartMain(d, null);
			try
			{
				// Total bytes of the four files, the figure the size column shows.
				Func<string, long> size = n => Exts.Sum(x => new FileInfo(Path.Combine(d, n + x)).Length);
				List<string[]> rows = null;
				List<string[]> sorts = new List<string[]>();
				string label = null;
				InOpenForm(main, (o, lv) =>
				{
					rows = lv.Items.Cast<ListViewItem>().Select(i => new[] { i.SubItems[0].Text, i.SubItems[1].Text, i.SubItems[2].Text }).ToList();
					label = TestUtil.Get<Label>(o, "labelCount").Text;
					// 件数、件数（逆順）、サイズ、名前（逆順は同じ列の二度目）
					foreach(int col in new[] { 1, 1, 2, 0, 0 })
					{
						TestUtil.Call(lv, "OnColumnClick", new ColumnClickEventArgs(col));
						sorts.Add(Names(lv));
					}
				});

				// 4件 counts a, b, c and m; z is skipped.
				Assert.Equal("4件", label);
				Assert.Equal(new[] { "a", "b", "c", "m" }, rows.Select(r => r[0]));
				Assert.Equal(new[] { "3件", "12件", "0件", "1件" }, rows.Select(r => r[1]));
				// Guards the formats below: c is under 1 KB and b at least 1 KB.
				Assert.True(size("c") < 1024 && size("b") >= 1024);
				// Under 1024 shows bytes; from 1024 whole KB with separators; m shows MB with two
				// decimals, about 1.50 here.
				Assert.Equal(size("c") + "バイト ", rows[2][2]);
				Assert.Equal((size("b") / 1024).ToString("n0") + "KB ", rows[1][2]);
				Assert.Equal((size("m") / (1024.0 * 1024.0)).ToString("n2") + "MB ", rows[3][2]);
				// Counts ascending: c 0, m 1, a 3, b 12.
				Assert.Equal(new[] { "c", "m", "a", "b" }, sorts[0]);
				Assert.Equal(new[] { "b", "a", "m", "c" }, sorts[1]);
				// By size, c smallest and m largest through its big .dat.
				Assert.Equal(new[] { "c", "a", "b", "m" }, sorts[2]);
				Assert.Equal(new[] { "a", "b", "c", "m" }, sorts[3]);
				Assert.Equal(new[] { "m", "c", "b", "a" }, sorts[4]);
			}
			finally { TestUtil.Close(main); }
		}

		[Fact]
		public void DeleteAsksThenRemovesTheFilesAndClosesTheOpenDataset()
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "a", Entries(2));
			TestUtil.MakeDataset(d, "b", Entries(2));
			TestUtil.MakeDataset(d, "c", Entries(2));
			MainForm main = TestUtil.StartMain(d, "c");
			try
			{
				List<string[]> lists = new List<string[]>();
				string selected = null, label = null;
				List<string> seen = InOpenForm(main, (o, lv) =>
				{
					Select(lv, "b");
					Key(lv, Keys.Delete);		// いいえ
					lists.Add(Names(lv));
					Key(lv, Keys.Delete);		// はい
					lists.Add(Names(lv));
					selected = lv.SelectedItems[0].Text;
					label = TestUtil.Get<Label>(o, "labelCount").Text;
					lv.Items[1].Selected = true;	// 開いている c
					TestUtil.Click(o, "menuItemDelete");
					lists.Add(Names(lv));
				}, m => DialogResult.No, m => DialogResult.Yes, m => DialogResult.Yes);

				// seen[1] is the first delete question, after the Open dialog itself.
				Assert.Contains("データセットを削除します。よろしいですか？\n\n［データセット名］ b", seen[1]);
				Assert.Equal(new[] { "a", "b", "c" }, lists[0]);
				Assert.Equal(new[] { "a", "c" }, lists[1]);
				// After b is deleted the selection moves to the next item, c.
				Assert.Equal("c", selected);
				Assert.Equal("2件", label);
				Assert.Equal(new[] { "a" }, lists[2]);
				Assert.Equal(new[] { "a.dat", "a.idx", "a.lst", "a.nam" }, Directory.GetFiles(d).Select(Path.GetFileName).OrderBy(x => x));
				// Deleting the open dataset c closes it, leaving the bare title.
				Assert.Equal("ko_yomi", main.Text);
			}
			finally { TestUtil.Close(main); }
		}
	}
}

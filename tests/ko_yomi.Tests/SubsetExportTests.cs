/*
 * Tests File > create subset and data export end to end. SubSetForm, ExportForm,
 * FileExistCheckForm and FileRenameForm are driven by answers queued on a Modal. Each test writes
 * a dataset to a fresh temp folder and starts MainForm on it. It may list some entries through the
 * search panel, then opens the dialog from the menu. Modal.Seen holds the dialogs in the order
 * they opened: index 0 is the form itself and later entries are message boxes or follow-up forms,
 * so assertions pick them by position. Results are checked by reading back the .idx, .nam, .dat
 * and .lst files or by listing the export folder.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MyConfig;
using MyDATASet;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>ファイル > サブセットの作成（SubSetForm, mCreateSubSet）とデータのエクスポート（ExportForm, mExportData, mWriteOneBmp）</summary>
	public class SubsetExportTests
	{
		// 0: 処理済、1..4 の関連番号は 3, 5, 7, 9, 12
		static readonly Entry[] SubsetEntries = {
			new Entry("あ", 1, 0, 3, true), new Entry("いい", 2, 1, 5), new Entry("う", 0, 0, 7, true),
			new Entry("ええ", 3, 0, 9), new Entry("お", 1, 0, 12) };

		// mWriteOneBmp の名前: 種別 00..09 / 10 以上は 99 / 負は無し、付加番号 1 以上、関連番号 1 以上、全部無しなら 99_
		static readonly Entry[] ExportEntries = {
			new Entry("あ", 1, 0, 3, true), new Entry("いい", 12, 2, 5), new Entry("", -1, 0, 0, true),
			new Entry("う", -1, 1, 7), new Entry("え", 0, 0, 9) };
		static readonly string[] ExportNames = { "01_あ@0003", "99_いい_02@0005", "99_", "う_01@0007", "00_え@0009" };

		/// <summary>検索パネルで関連番号 utaNo を すべて から検索して表示する</summary>
		static void Show(MainForm main, string utaNo)
		{
			// Unchecking the name and type conditions leaves the number range as the only filter.
			// Any count confirmation from the search is answered OK.
			TestUtil.Get<CheckBox>(main, "checkBoxName").Checked = false;
			TestUtil.Get<CheckBox>(main, "checkBoxType").Checked = false;
			TestUtil.Get<TextBox>(main, "textBoxUtaNo").Text = utaNo;
			TestUtil.Get<RadioButton>(main, "radioButtonSel1").Checked = true;
			Modal.Answer(DialogResult.OK, () => TestUtil.Click(main, "buttonSelectGo"));
		}

		static T Ctl<T>(Form f, string name) { return TestUtil.Get<T>(f, name); }

		static DSControl ReadIndex(string path)
		{
			DSControl cb = new DSControl();
			// Create must return true, otherwise the written index did not parse.
			using(BinaryReader br = new BinaryReader(File.OpenRead(path))) Assert.True(cb.Create(br));
			return cb;
		}

		/// <summary>
		/// Case 1: the view "5-9" lists entries 1, 2 and 3 (related numbers 5, 7, 9); the browse
		/// option writes them, and recalculation narrows the link range to 5..9. Case 2: the all
		/// option writes the not-done entries 1, 3 and 4, keeps the range 1..20 and reopens the
		/// result.
		/// </summary>
		[Theory]
		[InlineData(false, new[] { 1, 2, 3 }, 5, 9)]		// 表示中、範囲を詰める、開かない
		[InlineData(true, new[] { 1, 3, 4 }, 1, 20)]		// すべての未処理、範囲そのまま、開く
		public void SubsetHoldsTheChosenEntriesRepacked(bool all, int[] expected, int min, int max)
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "src", SubsetEntries);
			MainForm main = TestUtil.StartMain(d, "src");
			try
			{
				Show(main, "5-9");
				// The first answer fills and submits SubSetForm. The second closes the completion
				// box, which is Seen[1].
				using(Modal m = new Modal(Modal.Inside(f =>
				{
					Ctl<RadioButton>(f, all ? "radioButtonAll" : "radioButtonBrowse").Checked = true;
					Ctl<TextBox>(f, "textBoxName").Text = "sub";
					Ctl<CheckBox>(f, "checkBoxReLoad").Checked = all;
					Ctl<CheckBox>(f, "checkBoxLinkReCalc").Checked = !all;
					TestUtil.Click(f, "buttonOK");
				}), f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemExtract");
					Assert.EndsWith("サブセットを作成しました。", m.Seen[1]);
				}

				DSControl cb = ReadIndex(Path.Combine(d, "sub.idx"));
				string nam = File.ReadAllText(Path.Combine(d, "sub.nam"));
				byte[] dat = File.ReadAllBytes(Path.Combine(d, "sub.dat"));
				Assert.Equal(expected.Length, cb.dsh.Elements);
				// The subset must be repacked with offsets that are running totals. For entries 1,
				// 2 and 3, names いい, う and ええ give name offsets 0, 2 and 3, and 384-byte images
				// give image offsets 0, 384 and 768.
				uint nameOff = 0, imageOff = 0;
				for(int i = 0; i < expected.Length; i++)
				{
					Entry e = SubsetEntries[expected[i]];
					DSElement el = (DSElement)cb.Elements[i];
					Assert.Equal(nameOff, el.NameOffset);
					Assert.Equal(imageOff, el.ImageOffset);
					Assert.Equal(e.Name, cb.GetName(i, new StringBuilder(nam)));
					Assert.Equal(new[] { e.Type, e.Seq, e.UtaNo, e.Done ? 1 : 0 }, new int[] { el.NameType, el.NameSeq, el.UtaNo, el.Mark });
					// MakeDataset drew row i for source entry i, so the image bytes show which
					// source entry was copied.
					Assert.Equal(TestUtil.Glyph(expected[i]), dat.Skip((int)el.ImageOffset).Take((int)el.ImageSize));
					nameOff += (uint)el.NameSize;
					imageOff += el.ImageSize;
				}
				// The .dat file holds exactly the copied images and nothing more.
				Assert.Equal((int)imageOff, dat.Length);
				ListConfig lnk = new ListConfig(Path.Combine(d, "sub.lst"));
				Assert.True(lnk.Load());
				Assert.Equal(new[] { min, max }, new[] { lnk.UtaNoMin, lnk.UtaNoMax });

				// Only the reload option switches the main window to the new dataset.
				Assert.Equal(all ? "ko_yomi - sub" : "ko_yomi - src", main.Text);
				// 開いたままの元のデータセットの読みは元のまま
				if(!all) Assert.Equal("いい", main.DataControlBlock.GetName(1, main.Nameset));
			}
			finally { TestUtil.Close(main); }
		}

		/// <summary>
		/// An empty name or one with invalid characters is refused and SubSetForm stays open. An
		/// existing name asks first: No keeps other with its single entry, and Yes replaces it with
		/// the three not-done entries, because Subset_AllFlag preselects the all option.
		/// </summary>
		[Theory]
		[InlineData("", DialogResult.OK, "名前が入力されていません。", false)]
		[InlineData("x/y", DialogResult.OK, "ファイル名として無効な文字が含まれています。", false)]
		[InlineData("x<y", DialogResult.OK, "ファイル名として無効な文字が含まれています。", false)]
		[InlineData("other", DialogResult.No, "同じ名前のデータセットが既に存在します。置き換えますか？\n\n［データセット名］ other", false)]
		[InlineData("other", DialogResult.Yes, "同じ名前のデータセットが既に存在します。置き換えますか？\n\n［データセット名］ other", true)]
		public void SubsetNameIsRefusedOrAskedBeforeReplacing(string name, DialogResult answer, string message, bool made)
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "src", SubsetEntries);
			TestUtil.MakeDataset(d, "other", SubsetEntries.Take(1).ToArray());
			MainForm main = TestUtil.StartMain(d, "src", c => c.Subset_AllFlag = true);
			try
			{
				bool stillOpen = false;
				// Answers in order: fill and submit SubSetForm, answer the message box with
				// answer, then close with OK any box that follows. A form left open after its OK
				// click is cancelled by Inside.
				using(Modal m = new Modal(Modal.Inside(f =>
				{
					Ctl<TextBox>(f, "textBoxName").Text = name;
					Ctl<CheckBox>(f, "checkBoxReLoad").Checked = false;
					TestUtil.Click(f, "buttonOK");
					// DialogResult still None right after the OK click means the form refused to
					// close.
					stillOpen = f.DialogResult == DialogResult.None;
				}), f => answer, f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemExtract");
					Assert.Contains(message, m.Seen[1]);
				}
				Assert.Equal(!made, stillOpen);
				Assert.Equal(made ? 3 : 1, ReadIndex(Path.Combine(d, "other.idx")).dsh.Elements);
				// ExtractName is set only when a subset was actually written.
				Assert.Equal(made ? "other" : null, main.ExtractName);
			}
			finally { TestUtil.Close(main); }
		}

		/// <summary>エクスポートのダイアログに答える（folder, 対象, 形式）</summary>
		static Func<Form, DialogResult> ExportAnswer(string folder, bool all = true, int type = 0, bool png = true)
		{
			// The returned answer fills the folder, the target option, the kind index (0 all, 1
			// not done, 2 done, as the cases below use them) and the image format, then presses
			// OK.
			return Modal.Inside(f =>
			{
				Ctl<TextBox>(f, "textBoxFolder").Text = folder;
				Ctl<RadioButton>(f, all ? "radioButtonAll" : "radioButtonBrowse").Checked = true;
				Ctl<ComboBox>(f, "comboBoxType").SelectedIndex = type;
				Ctl<RadioButton>(f, png ? "radioButtonPNG" : "radioButtonBMP").Checked = true;
				TestUtil.Click(f, "buttonOK");
			});
		}

		static string[] Files(string dir)
		{
			// Ordinal ordering keeps the comparison independent of culture sort rules for the
			// Japanese names.
			return Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(x => x, StringComparer.Ordinal).ToArray();
		}

		/// <summary>
		/// Entries 0 and 2 are done and 1, 3 and 4 are not. The view "3-5" lists related numbers 3
		/// and 5, which are entries 0 and 1.
		/// </summary>
		[Theory]
		[InlineData(true, 0, true, null, new[] { 0, 1, 2, 3, 4 })]	// すべて PNG
		[InlineData(true, 1, false, null, new[] { 1, 3, 4 })]		// 未処理のみ BMP
		[InlineData(true, 2, true, null, new[] { 0, 2 })]			// 処理済のみ PNG
		[InlineData(false, 0, false, "3-5", new[] { 0, 1 })]		// 表示中 BMP
		public void ExportWritesTheNamedFilesOfEachKind(bool all, int type, bool png, string shown, int[] expected)
		{
			string d = TestUtil.NewFolder(), o = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "src", ExportEntries);
			MainForm main = TestUtil.StartMain(d, "src");
			try
			{
				if(shown != null) Show(main, shown);
				using(Modal m = new Modal(ExportAnswer(o, all, type, png), f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemExport");
					// The completion message ends with the number of files written.
					Assert.EndsWith("データのエクスポートが完了しました。\n\n件数: " + expected.Length, m.Seen[1]);
				}
				Assert.Equal(expected.Select(i => ExportNames[i] + (png ? ".png" : ".bmp")).OrderBy(x => x, StringComparer.Ordinal), Files(o));
				// The choices made in the dialog are kept in cfgObj for next time.
				Assert.Equal(new object[] { o, all, type, png }, new object[] { main.cfgObj.ExportFolder, main.cfgObj.Export_AllFlag, main.cfgObj.Export_TypeFlag, main.cfgObj.Export_PNGFlag });
			}
			finally { TestUtil.Close(main); }
		}

		/// <summary>
		/// No entry has related number 2, so the view is empty and the shown-only option is
		/// disabled in both dialogs. An empty folder and a nonexistent folder are each refused with
		/// an error box, giving three dialogs in all. The folder setting stays empty because no
		/// folder was accepted.
		/// </summary>
		[Fact]
		public void ExportDialogRefusesAMissingFolderAndOffersShownOnlyWhenSomethingIsShown()
		{
			string d = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "src", ExportEntries);
			MainForm main = TestUtil.StartMain(d, "src");
			try
			{
				Show(main, "2");
				List<bool> open = new List<bool>();
				bool browseEnabled = true, subsetBrowseEnabled = true;
				using(Modal m = new Modal(Modal.Inside(f =>
				{
					browseEnabled = Ctl<RadioButton>(f, "radioButtonBrowse").Enabled;
					foreach(string folder in new[] { "", Path.Combine(d, "none") })
					{
						Ctl<TextBox>(f, "textBoxFolder").Text = folder;
						TestUtil.Click(f, "buttonOK");
						open.Add(f.DialogResult == DialogResult.None);
					}
				}), f => DialogResult.OK, f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemExport");
					Assert.EndsWith("フォルダの指定が正しくないか、フォルダが存在しません。", m.Seen[1]);
					Assert.Equal(3, m.Seen.Count);
				}
				Assert.Equal(new[] { true, true }, open);
				// This answer reads the option and returns Cancel directly, closing the subset
				// dialog without using Inside.
				using(new Modal(f => { subsetBrowseEnabled = Ctl<RadioButton>(f, "radioButtonBrowse").Enabled; return DialogResult.Cancel; }))
					TestUtil.Click(main, "menuItemExtract");
				Assert.False(browseEnabled);
				Assert.False(subsetBrowseEnabled);
				Assert.Equal("", main.cfgObj.ExportFolder);
			}
			finally { TestUtil.Close(main); }
		}

		/// <summary>FileExistCheckForm で choice を選んで OK（名前変更なら renames を順に試す）</summary>
		static Func<Form, DialogResult> Exists(string choice, bool allFiles = false, Action also = null, params string[] renames)
		{
			// also runs first, for example to schedule an action. For OverWrite and Skip the
			// matching checkbox applies the choice to all remaining files. Each rename is typed
			// and submitted in turn, so earlier names can be refused before a later one is
			// accepted.
			return Modal.Inside(f =>
			{
				if(also != null) also();
				Ctl<RadioButton>(f, "radioButton" + choice).Checked = true;
				if(choice == "OverWrite" || choice == "Skip") Ctl<CheckBox>(f, "checkBox" + choice).Checked = allFiles;
				if(renames.Length == 0) TestUtil.Click(f, "buttonOk");
				foreach(string n in renames)
				{
					Ctl<TextBox>(f, "textBoxRename").Text = n;
					TestUtil.Click(f, "buttonOk");
				}
			});
		}

		[Fact]
		public void ExistingFilesGoThroughEachChoiceAndTheProgressStop()
		{
			string d = TestUtil.NewFolder(), o = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "src", ExportEntries);
			MainForm main = TestUtil.StartMain(d, "src");
			Func<string, string> file = n => Path.Combine(o, n + ".png");
			// A file still holding the placeholder "x" was not touched by the export.
			Func<string[]> marked = () => ExportNames.Where(n => File.ReadAllText(file(n)) == "x").ToArray();
			// Every expected name is pre-created with "x" so each file collides. The queue is
			// then: the export dialog, the given answers, and OK for a final box. The export
			// dialog itself is dropped from the returned list.
			Func<Func<Form, DialogResult>[], List<string>> export = answers =>
			{
				foreach(string n in ExportNames) File.WriteAllText(file(n), "x");
				using(Modal m = new Modal(new[] { ExportAnswer(o) }.Concat(answers).Concat(new Func<Form, DialogResult>[] { f => DialogResult.OK }).ToArray()))
				{
					TestUtil.Click(main, "menuItemExport");
					return m.Seen.Skip(1).ToList();
				}
			};
			try
			{
				// 名前変更（既にある名前は断られる）、これを上書き、これをスキップ、すべて上書き
				List<string> seen = export(new[] { Exists("Rename", renames: new[] { "00_え@0009", "r" }), f => DialogResult.OK, Exists("OverWrite"), Exists("Skip"), Exists("OverWrite", true) });
				Assert.Equal(6, seen.Count);
				Assert.StartsWith("01_あ@0003.pngは既に存在します|", seen[0]);
				Assert.EndsWith("同じ名前のファイルが既に存在します。", seen[1]);
				Assert.EndsWith("件数: 4", seen.Last());
				Assert.Equal(new[] { "01_あ@0003", "99_" }, marked());
				// r.png holds a real image rather than the one-byte placeholder.
				Assert.True(new FileInfo(file("r")).Length > 1);

				// すべてスキップ: 後は聞かずに何も書かない
				seen = export(new[] { Exists("Skip", true) });
				// Skipping all ends with only the first existence check seen, and every
				// placeholder stays.
				Assert.Single(seen);
				Assert.Equal(ExportNames, marked());

				// 処理を中止
				seen = export(new[] { Exists("Stop") });
				// Stop likewise ends the export after the first existence check, with nothing
				// written.
				Assert.Single(seen);
				Assert.Equal(ExportNames, marked());

				// 進行状況の「中止」（確認ダイアログが閉じた後に押す）: 一件目を上書きした後で止まる
				Action abort = () => main.BeginInvoke((Action)(() => TestUtil.Click(Application.OpenForms.OfType<ProgressForm>().Single(), "buttonAbort")));
				// Two dialogs are seen: the existence check and the abort notice.
				seen = export(new[] { Exists("OverWrite", also: abort) });
				Assert.Equal(2, seen.Count);
				Assert.EndsWith("処理を中止しました。", seen[1]);
				Assert.Equal(ExportNames.Skip(1), marked());
			}
			finally { TestUtil.Close(main); }
		}

		/// <summary>
		/// Names containing ? and : cannot be file names, so FileRenameForm offers the generated
		/// name. Seen holds the export form, the first rename form, the refusal of a*b, the second
		/// rename form (skipped) and the completion box. The two written files are ok.png and the
		/// valid third entry.
		/// </summary>
		[Fact]
		public void BadCharacterNamesGoThroughFileRenameForm()
		{
			string d = TestUtil.NewFolder(), o = TestUtil.NewFolder();
			TestUtil.MakeDataset(d, "src", new[] { new Entry("か?き", 1, 0, 3), new Entry("く:け", 1, 0, 4), new Entry("こ", 1, 0, 5) });
			MainForm main = TestUtil.StartMain(d, "src");
			try
			{
				string old = null;
				// 一件目: 無効な名前は断られ、次の名前で書く。二件目: スキップ
				using(Modal m = new Modal(ExportAnswer(o), Modal.Inside(f =>
				{
					old = Ctl<TextBox>(f, "textBoxOld").Text;
					Ctl<TextBox>(f, "textBoxNew").Text = "a*b";
					TestUtil.Click(f, "buttonOK");
					Ctl<TextBox>(f, "textBoxNew").Text = "ok";
					TestUtil.Click(f, "buttonOK");
				}), f => DialogResult.OK, Modal.Inside(f => TestUtil.Click(f, "buttonSkip")), f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemExport");
					Assert.EndsWith("ファイル名として無効な文字が含まれています。", m.Seen[2]);
					Assert.EndsWith("件数: 2", m.Seen[4]);
				}
				Assert.Equal("01_か?き@0003", old);
				Assert.Equal(new[] { "01_こ@0005.png", "ok.png" }, Files(o));

				// 処理を中止: 何も書かない
				string o2 = TestUtil.NewFolder();
				// Stop in the first rename form ends the export before anything is written; the
				// abort notice is the third dialog.
				using(Modal m = new Modal(ExportAnswer(o2), Modal.Inside(f => TestUtil.Click(f, "buttonStop")), f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemExport");
					Assert.Equal(3, m.Seen.Count);
					Assert.EndsWith("処理を中止しました。", m.Seen[2]);
				}
				Assert.Empty(Files(o2));
			}
			finally { TestUtil.Close(main); }
		}
	}
}

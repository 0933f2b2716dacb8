/*
 * Drives the link-info dialog and its nested alternate-image dialog with scripted answers, then
 * checks the list settings held on MainForm and written to the .lst file. It also exercises mouse
 * handlers on the image window. Each test builds a fresh dataset folder, starts MainForm on it,
 * and closes it in finally so a failed assertion leaves no window open. Nested dialogs are
 * answered in the order they appear: the first handler runs inside the link-info dialog and opens
 * the alternate-image dialog, and the second fills and confirms that one.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MyConfig;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>リンク情報ダイアログ (LinkInfoForm, AltImageForm) と画像ウィンドウのマウス操作</summary>
	public class LinkImageTests
	{
		/// <summary>
		/// Shared by every test; the range and extra argument passed to MakeDataset with it vary
		/// per test, e.g. 20 gives the UtaNoMax checked after Cancel.
		/// </summary>
		static readonly Entry[] Entries = { new Entry("あ", 1, 0, 3), new Entry("い", 2, 0, 5) };

		/// <summary>ダイアログの上でテキストボックスに値を入れる</summary>
		static void SetText(Form f, string name, string text)
		{
			TestUtil.Get<TextBox>(f, name).Text = text;
		}

		/// <summary>
		/// Writes a plain gray PNG of the given size, creating its folder first; tests compare
		/// picture box sizes against w and h, so only the pixel size matters.
		/// </summary>
		static void SavePng(string path, int w, int h)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using(Bitmap b = new Bitmap(w, h))
			{
				// The Graphics is disposed before Save so all drawing is finished when the bitmap
				// is written.
				using(Graphics g = Graphics.FromImage(b)) g.Clear(Color.Gray);
				b.Save(path, System.Drawing.Imaging.ImageFormat.Png);
			}
		}

		[Fact]
		public void LinkInfoOk_SavesLst_AndNumberViewUsesNewPlaces()
		{
			string dir = TestUtil.NewFolder();
			TestUtil.MakeDataset(dir, "t", Entries, 20, 3);
			// Three-digit names match the column width 3 entered below, while default pages use
			// four digits (u0003.png), so this file is found only through the new settings.
			SavePng(Path.Combine(dir, "Img2", "pg003.png"), 40, 30);
			SavePng(Path.Combine(dir, "Alt", "a003.png"), 40, 30);
			Directory.CreateDirectory(Path.Combine(dir, "Txt2"));
			// A text file with the custom extension text, which the text window must pick after
			// the change.
			File.WriteAllText(Path.Combine(dir, "Txt2", "tx003.text"), "新しい本文\n");
			MainForm main = TestUtil.StartMain(dir, "t");
			try
			{
				// Opening number 3 first shows both viewers, so the test can check that OK closes
				// them.
				TestUtil.Call(main, "mSeqDirect", "3");
				Assert.True(main.bDispImageForm && main.bDispTextForm);
				// 15 lies outside the new range 2..9, so after OK the number box should be pulled
				// down to the maximum 9.
				TestUtil.Get<TextBox>(main, "textBoxSeqDirect").Text = "15";

				// Answers come in order: the link-info dialog first, then the alternate-image
				// dialog that buttonAltImage opens from inside it.
				using(Modal m = new Modal(
					Modal.Inside(f =>
					{
						// The alternate-image settings are entered before the link-info fields, so
						// they are pending when the outer OK is pressed.
						TestUtil.Click(f, "buttonAltImage");
						SetText(f, "textBoxImageSubFolder", "Img2"); SetText(f, "textBoxImagePrefix", "pg");
						SetText(f, "textBoxTextSubFolder", "Txt2"); SetText(f, "textBoxTextPrefix", "tx");
						SetText(f, "textBoxTextExt", "text");
						SetText(f, "textBoxUtaNoMin", "2"); SetText(f, "textBoxUtaNoMax", "9"); SetText(f, "textBoxUtaNoCol", "3");
						TestUtil.Click(f, "buttonOk");
					}),
					f =>
					{
						// AltImageForm: 設定１を入れて OK
						SetText(f, "textBoxAltSubFolder1", "Alt"); SetText(f, "textBoxAltPrefix1", "a");
						TestUtil.Click(f, "buttonOk");
						// The handler has already pressed OK itself, so it returns None rather
						// than giving a result.
						return DialogResult.None;
					}))
				{
					TestUtil.Click(main, "menuItemLinkInfo");
					// Exactly two dialogs seen means OK raised no message box.
					Assert.Equal(2, m.Seen.Count);
				}

				// ビューアは閉じられ、番号は新しい範囲に収まる
				Assert.False(main.bDispImageForm || main.bDispTextForm);
				// 15 clamped to the new UtaNoMax 9.
				Assert.Equal("9", TestUtil.Get<TextBox>(main, "textBoxSeqDirect").Text);

				// Loading the .lst separately proves the values reached the disk and were not only
				// kept on main.lnkObj.
				ListConfig saved = new ListConfig(Path.Combine(dir, "t.lst"));
				saved.Load();
				foreach(ListConfig l in new[] { main.lnkObj, saved })
				{
					// ImageExt was never entered, so png is the value kept from before.
					Assert.Equal(new object[] { "Img2", "pg", "png", "Txt2", "tx", "text", 2, 9, 3, "Alt", "a" },
						new object[] { l.ImageSubFolder, l.ImagePrefix, l.ImageExt, l.TextSubFolder, l.TextPrefix, l.TextExt,
							l.UtaNoMin, l.UtaNoMax, l.UtaNoCol, l.AltSubFolder1, l.AltPrefix1 });
				}

				// Reopening number 3 must now resolve both files through the new folder, prefix,
				// extension and width.
				TestUtil.Call(main, "mSeqDirect", "3");
				ImageForm img = TestUtil.Get<ImageForm>(main, "imgForm");
				TextForm txt = TestUtil.Get<TextForm>(main, "txtForm");
				Assert.True(main.bDispImageForm && img.Visible && main.bDispTextForm && txt.Visible);
				// Backslashes become slashes before GetFullPath so the comparison holds where the
				// separator is '/'.
				Assert.Equal(Path.GetFullPath(Path.Combine(dir, "Img2", "pg003.png")), Path.GetFullPath(img.sImageFileName.Replace('\\', '/')));
				Assert.Equal(Path.GetFullPath(Path.Combine(dir, "Txt2", "tx003.text")), Path.GetFullPath(txt.sTextFileName.Replace('\\', '/')));
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		[Fact]
		public void LinkInfoCancel_AfterAltImage_ChangesNothing()
		{
			string dir = TestUtil.NewFolder();
			TestUtil.MakeDataset(dir, "t", Entries, 20, 3);
			string lst = Path.Combine(dir, "t.lst");
			// Raw bytes of the .lst before the dialog, compared at the end to prove Cancel wrote
			// nothing.
			byte[] before = File.ReadAllBytes(lst);
			MainForm main = TestUtil.StartMain(dir, "t");
			try
			{
				// Held to show that Cancel keeps the same object rather than swapping in a new
				// one.
				ListConfig lnk = main.lnkObj;
				using(Modal m = new Modal(
					Modal.Inside(f =>
					{
						TestUtil.Click(f, "buttonAltImage");
						// Values changed in both dialogs, including the alternate one confirmed
						// with OK, must all be dropped by the outer Cancel.
						SetText(f, "textBoxImageSubFolder", "Img2"); SetText(f, "textBoxUtaNoMax", "9");
						TestUtil.Click(f, "buttonCancel");
					}),
					f =>
					{
						SetText(f, "textBoxAltSubFolder1", "Alt");
						TestUtil.Click(f, "buttonOk");
						return DialogResult.None;
					}))
				{
					TestUtil.Click(main, "menuItemLinkInfo");
					Assert.Equal(2, m.Seen.Count);
				}
				Assert.Same(lnk, main.lnkObj);
				// Image, 20 and an empty alternate folder are the values MakeDataset gave.
				Assert.Equal(new object[] { "Image", 20, "" }, new object[] { lnk.ImageSubFolder, lnk.UtaNoMax, lnk.AltSubFolder1 });
				Assert.Equal(before, File.ReadAllBytes(lst));
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		/// <summary>OK の入力チェック: メッセージを出し、その欄にフォーカスを置いて開いたまま</summary>
		[Theory]
		[InlineData("textBoxImageSubFolder", "\\Image", "フォルダの指定")]
		[InlineData("textBoxTextSubFolder", "\\Text", "フォルダの指定")]
		[InlineData("textBoxUtaNoMin", "x", "数値")]
		[InlineData("textBoxUtaNoMax", "-1", "数値")]
		[InlineData("textBoxUtaNoCol", "", "数値")]
		[InlineData("textBoxUtaNoMin", "21", "数値")]
		public void LinkInfoOk_Refuses(string box, string text, string message)
		{
			// Each case puts one bad value in one field: a folder starting with a backslash, a
			// non-number, a negative, an empty number, or a minimum 21 above the dataset maximum
			// 20.
			string dir = TestUtil.NewFolder();
			TestUtil.MakeDataset(dir, "t", Entries, 20);
			string lst = Path.Combine(dir, "t.lst");
			byte[] before = File.ReadAllBytes(lst);
			MainForm main = TestUtil.StartMain(dir, "t");
			try
			{
				string focused = null;
				bool open = false;
				using(Modal m = new Modal(
					Modal.Inside(f =>
					{
						SetText(f, box, text);
						TestUtil.Click(f, "buttonOk");
						// Read straight after OK: still visible with no result means OK was
						// refused.
						open = f.Visible && f.DialogResult == DialogResult.None;
						focused = f.ActiveControl == null ? null : f.ActiveControl.Name;
						// Setting a result ends the modal dialog so the test can go on.
						f.DialogResult = DialogResult.Cancel;
					}),
					f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemLinkInfo");
					Assert.Equal(2, m.Seen.Count);
					// Seen[1] is the message box raised by the refused OK.
					Assert.Contains(message, m.Seen[1]);
				}
				Assert.True(open);
				Assert.Equal(box, focused);
				Assert.Equal(before, File.ReadAllBytes(lst));
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		/// <summary>番号指定で画像ウィンドウを開く（Image\u0003.png と、あれば Alt\a0003.png）</summary>
		static ImageForm OpenImage(MainForm main)
		{
			TestUtil.Call(main, "mSeqDirect", "3");
			ImageForm img = TestUtil.Get<ImageForm>(main, "imgForm");
			Assert.True(main.bDispImageForm && img.Visible);
			return img;
		}

		/// <summary>
		/// Calls the picture box handler directly instead of sending real mouse input; DoEvents
		/// then runs anything posted, such as a callback queued with BeginInvoke.
		/// </summary>
		static void Press(ImageForm img, string handler, MouseButtons button, int x, int y)
		{
			PictureBox pb = TestUtil.Get<PictureBox>(img, "pictureBoxImage");
			TestUtil.Call(pb, handler, new MouseEventArgs(button, 1, x, y, 0));
			Application.DoEvents();
		}

		[Fact]
		public void ImageRightPress_ShowsMenu_AndItsChoicesSwitchFileAndZoom()
		{
			string dir = TestUtil.NewFolder();
			ListConfig lnk = TestUtil.MakeDataset(dir, "t", Entries, 20, 3);
			// Two alternate settings, but only the first has a page-3 image, so the menu must
			// disable the second.
			lnk.AltSubFolder1 = "Alt"; lnk.AltPrefix1 = "a";
			lnk.AltSubFolder2 = "Alt2"; lnk.AltPrefix2 = "b";
			lnk.Save();
			// 50x20 differs from the base 40x30, so every switch shows in the picture box size.
			SavePng(Path.Combine(dir, "Alt", "a0003.png"), 50, 20);
			MainForm main = TestUtil.StartMain(dir, "t");
			try
			{
				ImageForm img = OpenImage(main);
				ContextMenu menu = TestUtil.Get<ContextMenu>(img, "contextMenuImage");
				PictureBox pb = TestUtil.Get<PictureBox>(img, "pictureBoxImage");
				Func<string, MenuItem> item = name => TestUtil.Get<MenuItem>(img, name);
				string shown = null;
				// 右ボタンで開いたメニューの状態を記録してから閉じる
				Action<string> rightPress = s =>
				{
					// Reset so that a menu which never opened leaves null and the assertion fails.
					shown = null;
					// Queued before the press so it runs while the menu is up; it records the item
					// states and hides the menu so the press can return.
					img.BeginInvoke((MethodInvoker)(() =>
					{
						// Format is zoom text | base enabled, checked | alt 1 enabled, checked |
						// alt 2 enabled.
						shown = item("menuItemZoom").Text + "|" + item("menuItemBaseImage").Enabled + item("menuItemBaseImage").Checked
							+ "|" + item("menuItemAltImage1").Enabled + item("menuItemAltImage1").Checked
							+ "|" + item("menuItemAltImage2").Enabled;
						TestUtil.Call(menu, "Hide");	// Mono の ContextMenu の internal メソッド
					}));
					Press(img, "OnMouseDown", MouseButtons.Right, 5, 6);
					Assert.Equal(s, shown);
				};

				// At start: zoom offered, base checked, alt 1 available but unchecked, alt 2
				// disabled because its image is missing.
				rightPress("拡大表示|TrueTrue|TrueFalse|False");

				// Switching to alt 1 stores AltMode 1, loads a0003.png, puts the number 3 in the
				// title and sizes the box to the 50x20 image.
				item("menuItemAltImage1").PerformClick();
				Assert.Equal(1, main.cfgObj.UI_AltMode);
				Assert.EndsWith("a0003.png", img.sImageFileName);
				Assert.Equal("別画像・その１：3", img.Text);
				Assert.Equal(new Size(50, 20), pb.Size);

				// Zoom doubles the size: 50x20 becomes 100x40, and the menu then offers 縮小表示.
				item("menuItemZoom").PerformClick();
				Assert.Equal(1, main.cfgObj.UI_ZoomMode);
				Assert.Equal(new Size(100, 40), pb.Size);
				rightPress("縮小表示|TrueFalse|TrueTrue|False");

				// Back to base while zoomed gives 40x30 doubled, 80x60; turning zoom off returns
				// to 40x30.
				item("menuItemBaseImage").PerformClick();
				Assert.Equal(0, main.cfgObj.UI_AltMode);
				Assert.EndsWith("u0003.png", img.sImageFileName);
				Assert.Equal(new Size(80, 60), pb.Size);
				item("menuItemZoom").PerformClick();
				Assert.Equal(0, main.cfgObj.UI_ZoomMode);
				Assert.Equal(new Size(40, 30), pb.Size);
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		// 読むだけなので、他で開かれている頁画像も表示できる
		[Fact]
		public void Image_OpensWhileTheFileIsHeldElsewhere()
		{
			string dir = TestUtil.NewFolder();
			TestUtil.MakeDataset(dir, "t", Entries, 20, 3);
			MainForm main = TestUtil.StartMain(dir, "t");
			try
			{
				// Another handle holds the page open with FileShare.Read while the viewer opens
				// it.
				using(new FileStream(Path.Combine(dir, "Image", "u0003.png"), FileMode.Open, FileAccess.Read, FileShare.Read))
				{
					// An empty list of seen dialogs means no error message appeared.
					Assert.Empty(Modal.Answer(DialogResult.OK, () => OpenImage(main)));
				}
				// The 40x30 size shows the image was really loaded.
				Assert.Equal(new Size(40, 30), TestUtil.Get<PictureBox>(TestUtil.Get<ImageForm>(main, "imgForm"), "pictureBoxImage").Size);
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		[Fact]
		public void ImageLeftPress_SetsDragBox_AndReleaseClearsIt()
		{
			string dir = TestUtil.NewFolder();
			TestUtil.MakeDataset(dir, "t", Entries, 20, 3);
			MainForm main = TestUtil.StartMain(dir, "t");
			try
			{
				ImageForm img = OpenImage(main);
				// The box is DragSize centred on the press point: with a 4x4 drag size at (20,15)
				// it is (18,13,4,4).
				Size d = SystemInformation.DragSize;
				Press(img, "OnMouseDown", MouseButtons.Left, 20, 15);
				Rectangle box = TestUtil.Get<Rectangle>(img, "dragBoxFromMouseDown");
				Assert.Equal(new Rectangle(20 - d.Width / 2, 15 - d.Height / 2, d.Width, d.Height), box);
				Assert.True(box.Contains(20, 15));
				// A left press also moves focus to the panel.
				Assert.Same(TestUtil.Get<Panel>(img, "panelImage"), img.ActiveControl);
				Press(img, "OnMouseUp", MouseButtons.Left, 20, 15);
				Assert.Equal(Rectangle.Empty, TestUtil.Get<Rectangle>(img, "dragBoxFromMouseDown"));
			}
			finally
			{
				TestUtil.Close(main);
			}
		}
	}
}

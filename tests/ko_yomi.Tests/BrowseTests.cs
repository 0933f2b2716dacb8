/*
 * xUnit tests of the browse view over a dataset built in a fresh temporary folder. Start writes
 * the entries with TestUtil.MakeDataset and clears element 0's image bytes so it draws as solid
 * black. It then opens MainForm with Fore1 as the first text colour. Tests search through the
 * selection panel and send mouse and key events by calling the protected handlers. Drawing,
 * cancelling, drawing errors, context menus, hover titles, double-click modes, the info dialog,
 * mark counts, very tall lists and image export are covered. Modal scripts the answers to dialogs
 * and returns what they showed. Dispose closes the form and deletes the folder.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MyBrowseInfo;
using MyConfig;
using MyDATASet;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>一覧の描画、マウス操作、データ情報、処理済件数、画像の書き出し</summary>
	public class BrowseTests : IDisposable
	{
		/// <summary>
		/// A colour unlike the defaults, so a pixel of exactly this value proves black image pixels
		/// were drawn with Color_MojiFore1.
		/// </summary>
		static readonly Color Fore1 = Color.FromArgb(255, 200, 0, 0);
		readonly string folder = TestUtil.NewFolder();
		MainForm f;

		// 0..4: 関連番号 1 が 3 件（うち 1 件処理済）、2 が 2 件。要素 0 の画像は全部黒
		MainForm Start(int entries = 5, Action<ConfigSetting> adjust = null)
		{
			Entry[] es = new Entry[entries];
			for(int i = 0; i < entries; i++)
				es[i] = new Entry("よみ" + i, i % 2, i + 1, i < 3 ? 1 : 2, i == 2);
			TestUtil.MakeDataset(folder, "ds", es, 5, 1, 2);
			byte[] dat = File.ReadAllBytes(Path.Combine(folder, "ds.dat"));
			// Zeroes the first ImageHeight*ImageStride bytes of ds.dat, the image the tests treat
			// as element 0's, which the tests expect to render black.
			Array.Clear(dat, 0, TestUtil.ImageHeight * TestUtil.ImageStride);
			File.WriteAllBytes(Path.Combine(folder, "ds.dat"), dat);
			// The caller's adjust runs after Fore1 is set, so a test may still override any
			// setting, including that colour.
			f = TestUtil.StartMain(folder, "ds", c => { c.Color_MojiFore1 = Fore1.ToArgb(); if(adjust != null) adjust(c); });
			return f;
		}

		public void Dispose()
		{
			// Any dialog raised while closing is answered Cancel so teardown never blocks.
			if(f != null) Modal.Answer(DialogResult.Cancel, () => TestUtil.Close(f));
			Directory.Delete(folder, true);
		}

		BRInfo Info { get { return f.drwObj.infoBlock; } }
		PictureBox Box { get { return TestUtil.Get<PictureBox>(f, "pictureBoxBase"); } }
		string Status { get { return TestUtil.Get<Label>(f, "labelStatus").Text; } }
		ushort Mark(int i) { return ((DSElement)f.DataControlBlock.Elements[i]).Mark; }

		/// <summary>一覧の位置 index の要素の画像 (area 2) か種別 (area 1) の中央</summary>
		Point Cell(int index, int area)
		{
			// rects is indexed [row, column + 1]. With 2 columns, index 3 maps to rects[1, 2].
			// Area 1 points 15 px above the rectangle, where the kind label sits.
			Rectangle r = Info.rects[index / Info.cols, index % Info.cols + 1];
			return new Point(r.X + r.Width / 2, area == 2 ? r.Y + r.Height / 2 : r.Y - 15);
		}

		/// <summary>
		/// Calls the control's protected mouse handler by name with a single click count at point
		/// p.
		/// </summary>
		static void Mouse(Control c, string ev, MouseButtons b, Point p)
		{
			TestUtil.Call(c, ev, new MouseEventArgs(b, 1, p.X, p.Y, 0));
		}

		/// <summary>検索パネルで関連番号 utaNo を検索する</summary>
		void Search(string utaNo)
		{
			TestUtil.Get<CheckBox>(f, "checkBoxUtaNo").Checked = true;
			TestUtil.Get<TextBox>(f, "textBoxUtaNo").Text = utaNo;
			TestUtil.Click(f, "buttonSelectGo");
		}

		/// <summary>右クリックし、出たメニューを閉じる。出たら true</summary>
		bool RightClick(Control box, Point p)
		{
			// Mono のメニューは自分のループで待ち、Forms.Timer は回らないので、別スレッドから BeginInvoke で閉じる
			ContextMenu menu = TestUtil.Get<ContextMenu>(f, "contextMenuBrowse");
			bool shown = false;
			EventHandler h = (s, e) =>
			{
				shown = true;
				// The helper thread waits 100 ms and then hides the menu's "Wnd" window through
				// BeginInvoke on the form's UI thread.
				new System.Threading.Thread(() =>
				{
					System.Threading.Thread.Sleep(100);
					f.BeginInvoke((MethodInvoker)(() => TestUtil.Get<Control>(menu, "Wnd").Hide()));
				}).Start();
			};
			menu.Popup += h;
			Mouse(box, "OnMouseDown", MouseButtons.Right, p);
			// The handler is removed at once, so later right-clicks start with shown false again;
			// false means no menu appeared.
			menu.Popup -= h;
			return shown;
		}

		[Fact]
		public void Search_and_number_view_draw_the_entries()
		{
			Start(adjust: c => c.WindowSize = new Size(420, 600));
			Search("1");
			Assert.Equal(3, Info.elementCount);
			// Related number 1 has three entries, and element 2 is the processed one.
			Assert.Equal("3件 （未： 2 / 済： 1）", Status);
			Label colLine = TestUtil.Get<Label>(f, "labelColLine");
			Assert.True(colLine.Visible);
			Assert.Equal(Info.cols + "列 x " + Info.lines + "行", colLine.Text);
			// A 420 px wide window gives fewer than three columns, so three entries need more than
			// one row.
			Assert.True(Info.cols < 3 && Info.lines > 1);
			// 要素 0 は右上。黒い画素は文字色で描かれる
			Bitmap b = (Bitmap)Box.Image;
			Rectangle r = Info.rects[0, 1];
			Assert.Equal(Fore1.ToArgb(), b.GetPixel(r.X + 2 + 4, r.Y + 2 + 3).ToArgb());
			// The test expects a point lower in the same cell to keep the first background colour.
			Assert.Equal(Color.FromArgb(f.cfgObj.Color_MojiBack1).ToArgb(), b.GetPixel(r.X + 2 + 4, r.Y + 2 + 10).ToArgb());

			// 番号送り（関連番号 2）
			Modal.Answer(DialogResult.OK, () => TestUtil.Click(f, "buttonSeqNext"));
			Assert.Equal(2, Info.elementCount);
			Assert.Equal(3, Info.elements[0].elIndex);
			Assert.Equal("2件 （未： 2 / 済： 0）", Status);
		}

		[Fact]
		public void Escape_while_drawing_stops_it()
		{
			Start();
			Label status = TestUtil.Get<Label>(f, "labelStatus");
			// Escape is sent the first time the status ends with "%", i.e. while drawing is in
			// progress.
			EventHandler esc = (s, e) =>
			{
				if(status.Text.EndsWith("%"))
					TestUtil.Call(f, "MainForm_KeyDown", f, new KeyEventArgs(Keys.Escape));
			};
			status.TextChanged += esc;
			Search("1-2");
			// A cancelled drawing leaves no image, shows message 40, hides the column and row
			// label and disables Refresh.
			Assert.Null(Box.Image);
			Assert.Equal(f.msgObj.GetString(40), Status);
			Assert.False(TestUtil.Get<Label>(f, "labelColLine").Visible);
			Assert.False(TestUtil.Get<MenuItem>(f, "menuItemRefresh").Enabled);
			// 次の検索は描画される
			status.TextChanged -= esc;
			Search("1-2");
			Assert.NotNull(Box.Image);
		}

		[Fact]
		public void Drawing_stops_at_an_entry_whose_image_is_not_in_the_data()
		{
			Start(adjust: c => c.WindowSize = new Size(420, 600));
			Search("1-2");
			// Five entries at this width lay out as 2 columns by 3 rows.
			Assert.Equal(new[] { 2, 3 }, new[] { Info.cols, Info.lines });
			// 要素 2（2 行目の先頭）から先は画像データが無い
			f.Bmpset.SetLength(2 * TestUtil.ImageHeight * TestUtil.ImageStride);
			List<string> seen = Modal.Answer(DialogResult.OK, () => Search("1-2"));
			// 例外の文と描画失敗のエラーが一度ずつ（次の行で同じ要素をもう一度描かない）
			Assert.Equal(2, seen.Count);
		}

		[Fact]
		public void Right_click_on_an_entry_shows_the_menu_for_it()
		{
			Start();
			Search("1-2");
			// Point (2,2) lies outside every cell, so no menu appears.
			Assert.False(RightClick(Box, new Point(2, 2)));
			Assert.True(RightClick(Box, Cell(3, 2)));
			Assert.Equal(3, Info.currentIndex);
			Assert.Equal("処理済にする", TestUtil.Get<MenuItem>(f, "menuItemDone").Text);
			// 処理済にする: 件数、データの Mark、タイトルの *
			TestUtil.Click(f, "menuItemDone");
			Assert.Equal(1, Mark(3));
			Assert.True(Info.elements[3].bDone);
			Assert.Equal("5件 （未： 3 / 済： 2）", Status);
			Assert.EndsWith("ds*", f.Text);
			// Area 1 of element 2, which is processed, so the menu now offers to mark it
			// unprocessed.
			Assert.True(RightClick(Box, Cell(2, 1)));
			Assert.Equal("未処理にする", TestUtil.Get<MenuItem>(f, "menuItemDone").Text);
			TestUtil.Click(f, "menuItemDone");
			Assert.Equal(0, Mark(2));
			Assert.Equal("5件 （未： 4 / 済： 1）", Status);
		}

		[Fact]
		public void Marking_from_the_menu_redraws_the_clicked_cell_even_if_the_mouse_moves()
		{
			Start(adjust: c => c.Color_MojiFore2 = Color.Blue.ToArgb());
			Search("1-2");
			Assert.True(RightClick(Box, Cell(3, 2)));
			// メニューが閉じた後のマウス移動が、処理済の変更中（mChangeMark の DoEvents）に届く
			f.BeginInvoke((MethodInvoker)(() => Mouse(Box, "OnMouseMove", MouseButtons.None, Cell(1, 2))));
			TestUtil.Click(f, "menuItemDone");
			Rectangle r = Info.rects[3 / Info.cols, 3 % Info.cols + 1];
			// 処理済の文字色（青）で描き直されている（縮小で色は混ざる）
			int blue = 0;
			for(int x = r.Left; x < r.Right; x++)
				for(int y = r.Top; y < r.Bottom; y++)
				{
					Color c = ((Bitmap)Box.Image).GetPixel(x, y);
					// Counts pixels whose blue exceeds red by more than 50, allowing for colours
					// blended by scaling.
					if(c.B > c.R + 50) blue++;
				}
			Assert.True(blue > 0);
			// The clicked cell stays current even though the mouse moved over element 1 during the
			// change.
			Assert.Equal(3, Info.currentIndex);
		}

		[Fact]
		public void Hover_shows_the_entry_in_the_title()
		{
			Start();
			Search("1-2");
			Mouse(Box, "OnMouseMove", MouseButtons.None, Cell(1, 2));
			Assert.Equal("よみ1  ［漢字一文字］  付加番号： 2  関連番号： 1", f.Text);
			Mouse(Box, "OnMouseMove", MouseButtons.None, Cell(4, 1));
			Assert.StartsWith("よみ4  ［仮名一文字］", f.Text);
			// A point outside every cell restores the normal title, message 2 followed by the
			// dataset name.
			Mouse(Box, "OnMouseMove", MouseButtons.None, new Point(1, 1));
			Assert.Equal(f.msgObj.GetString(2) + "ds", f.Text);
		}

		[Theory]
		[InlineData(1, 0, 1, "mark")]
		[InlineData(2, 0, 1, "info")]
		[InlineData(2, 1, 2, "page")]
		public void Double_click_runs_the_action_of_its_area(int area, int mode1, int mode2, string action)
		{
			// Each row pairs an area with its mode: area 1 with DClickMode1 0 marks, area 2 with
			// DClickMode2 1 opens info, and area 2 with DClickMode2 2 moves the number view.
			Start(adjust: c => { c.DClickMode1 = mode1; c.DClickMode2 = mode2; });
			Search("1-2");
			Mouse(Box, "OnMouseMove", MouseButtons.None, Cell(4, area));
			using(Modal m = new Modal(x => DialogResult.Cancel))
			{
				TestUtil.Call(Box, "OnDoubleClick", EventArgs.Empty);
				// DoEvents lets queued work from the double-click run before the checks.
				Application.DoEvents();
				Assert.Equal(action == "mark" ? 1 : 0, Mark(4));
				Assert.Equal(action == "info" ? 1 : 0, m.Seen.FindAll(s => s.StartsWith("データ情報|")).Count);
				// The page action moves the direct number to element 4's related number 2.
				Assert.Equal(action == "page" ? "2" : "1", TestUtil.Get<TextBox>(f, "textBoxSeqDirect").Text);
			}
		}

		[Fact]
		public void Info_box_sets_the_mark_and_asks_for_the_page()
		{
			Start();
			Search("1-2");
			var shown = new System.Collections.Generic.List<string>();
			// Builds a dialog script that records the four text boxes and the checkbox, sets the
			// checkbox, then clicks the named button.
			Func<bool, string, Func<Form, DialogResult>> answer = (check, button) => x =>
			{
				CheckBox cb = TestUtil.Get<CheckBox>(x, "checkBoxDone");
				foreach(string n in new[] { "textBoxName", "textBoxType", "textBoxSeq", "textBoxUtaNo" })
					shown.Add(TestUtil.Get<TextBox>(x, n).Text);
				shown.Add(cb.Checked.ToString());
				cb.Checked = check;
				TestUtil.Get<Button>(x, button).PerformClick();
				return DialogResult.None;
			};
			Assert.True(RightClick(Box, Cell(3, 2)));
			using(new Modal(answer(true, "buttonCancel")))
				TestUtil.Click(f, "menuItemShowDataInfo");
			// Cancel discards the checkbox change, so the mark stays 0.
			Assert.Equal(0, Mark(3));
			using(new Modal(answer(true, "buttonOK")))
				TestUtil.Click(f, "menuItemShowDataInfo");
			Assert.Equal(1, Mark(3));
			Assert.Equal("5件 （未： 3 / 済： 2）", Status);
			// OK applies the mark but does not move the number view.
			Assert.Equal("1", TestUtil.Get<TextBox>(f, "textBoxSeqDirect").Text);
			using(new Modal(answer(false, "buttonShowUta")))
				TestUtil.Click(f, "menuItemShowDataInfo");
			Assert.Equal(0, Mark(3));
			// The show button applies the unchecked box, clearing the mark, and moves to related
			// number 2.
			Assert.Equal("2", TestUtil.Get<TextBox>(f, "textBoxSeqDirect").Text);
			Assert.False(f.bRequestFromInfo);
			// The third opening shows True because the second one set the mark.
			Assert.Equal("よみ3,漢字一文字,4,2,False,よみ3,漢字一文字,4,2,False,よみ3,漢字一文字,4,2,True", string.Join(",", shown));
		}

		[Fact]
		public void Mark_status_counts_the_whole_dataset()
		{
			Start();
			Search("2");
			string[] seen = null;
			using(new Modal(x =>
			{
				seen = new string[] { TestUtil.Get<TextBox>(x, "textBoxCount").Text,
					TestUtil.Get<TextBox>(x, "textBoxNoMark").Text, TestUtil.Get<TextBox>(x, "textBoxMark").Text };
				return DialogResult.OK;
			}))
				TestUtil.Click(f, "menuItemMarkStatus");
			// Although only related number 2 is listed, the counts cover all five entries: 4
			// unprocessed and 1 processed.
			Assert.Equal(new[] { "5件", "4件", "1件" }, seen);
		}

		[Fact]
		public void A_list_taller_than_32767_px_is_split_and_every_part_responds()
		{
			// At 300 px wide, 160 entries fall into one column whose canvas exceeds 32767 px, so
			// extra picture boxes are used.
			Start(160, c => c.WindowSize = new Size(300, 500));
			Search("1-2");
			Assert.Equal(1, Info.cols);
			Assert.True(f.drwObj.canvasHeight > 32767);
			PictureBox sub = (PictureBox)f.drwObj.subPictureBox[0];
			Assert.Equal(1, (int)sub.Tag);
			// 要素 150 はサブピクチャの中
			Point p = Cell(150, 2);
			// The first sub box starts 32767 px down the canvas, so points inside it are shifted
			// by that amount.
			p.Y -= 32767;
			Mouse(sub, "OnMouseMove", MouseButtons.None, p);
			Assert.StartsWith("よみ150  ", f.Text);
			Assert.True(RightClick(sub, p));
			Assert.Equal(150, Info.currentIndex);
			TestUtil.Call(sub, "OnDoubleClick", EventArgs.Empty);
			Assert.Equal(1, Mark(150));
		}

		[Fact]
		public void A_list_of_several_sub_boxes_scrolls_to_its_end_and_hides_far_boxes()
		{
			Start(320, c => c.WindowSize = new Size(300, 500));
			Search("1-2");
			Assert.True(f.drwObj.subPictureBox.Count >= 2);
			// End で最後まで: 隠れたピクチャがあってもスクロール範囲はキャンバス全体
			TestUtil.Call(f, "MainForm_KeyDown", f, new KeyEventArgs(Keys.End));
			Panel panel = TestUtil.Get<Panel>(f, "panelBrowse");
			// After End, the bottom of the visible area reaches the canvas height to within one
			// pixel.
			Assert.True(-panel.AutoScrollPosition.Y + panel.ClientSize.Height >= f.drwObj.canvasHeight - 1);
			// X11 の 16 ビット座標を超えて離れたピクチャは隠れ、近いピクチャは見えている
			Assert.False(Box.Visible);
			foreach(PictureBox pb in f.drwObj.subPictureBox)
				Assert.Equal(pb.Top > -32768 && pb.Top < 32768, pb.Visible);
			Assert.True(((PictureBox)f.drwObj.subPictureBox[f.drwObj.subPictureBox.Count - 1]).Visible);
			// 該当なしで空にすると、スクロール範囲も基本のピクチャも元に戻る
			Modal.Answer(DialogResult.OK, () => Search("5"));
			Assert.True(Box.Visible);
			Assert.True(panel.DisplayRectangle.Height < 32767);
		}

		[Fact]
		public void Export_writes_the_strokes_as_png_and_bmp()
		{
			Start();
			string png = Path.Combine(folder, "a.png"), bmp = Path.Combine(folder, "a.bmp");
			// 要素 0 の画像は全部黒、要素 1 は行 1 だけ黒
			Assert.True(MyImageProc.SaveToPng(f.DataControlBlock, 0, f.Bmpset, f.cfgObj, f.drwObj, png));
			using(Bitmap b = new Bitmap(png))
			{
				Assert.Equal(new Size(MyDrawing.AREA_WIDTH, MyDrawing.AREA_HEIGHT), b.Size);
				Assert.Equal(Fore1.ToArgb(), b.GetPixel(3, 3).ToArgb());
				Assert.Equal(f.cfgObj.Color_MojiBack1, b.GetPixel(3, 10).ToArgb());
			}
			Assert.True(MyImageProc.SaveToBmp(f.DataControlBlock, 1, f.Bmpset, bmp));
			using(Bitmap b = new Bitmap(bmp))
			{
				Assert.Equal(new Size(TestUtil.ImageWidth, TestUtil.ImageHeight), b.Size);
				// The BMP keeps the stored pixels at image size: row 1 of element 1 is black and
				// row 2 white.
				Assert.Equal(Color.Black.ToArgb(), b.GetPixel(5, 1).ToArgb());
				Assert.Equal(Color.White.ToArgb(), b.GetPixel(5, 2).ToArgb());
			}
		}

		[Fact]
		public void An_image_past_the_end_of_the_data_is_refused()
		{
			Start();
			DSElement el = (DSElement)f.DataControlBlock.Elements[4];
			// One more row makes element 4's image end past the data, so both exports refuse with
			// one message each and write no file.
			el.ImageHeight += 1;
			string png = Path.Combine(folder, "a.png"), bmp = Path.Combine(folder, "a.bmp");
			var seen = Modal.Answer(DialogResult.OK, () =>
			{
				Assert.False(MyImageProc.SaveToPng(f.DataControlBlock, 4, f.Bmpset, f.cfgObj, f.drwObj, png));
				Assert.False(MyImageProc.SaveToBmp(f.DataControlBlock, 4, f.Bmpset, bmp));
			});
			Assert.Equal(2, seen.Count);
			Assert.False(File.Exists(png) || File.Exists(bmp));
			// 一覧でも描かずにエラーを出す
			seen = Modal.Answer(DialogResult.OK, () => Search("2"));
			Assert.Equal(2, seen.Count);
			Assert.Null(Box.Image);
		}
	}
}

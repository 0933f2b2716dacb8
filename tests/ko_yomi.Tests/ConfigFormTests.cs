/*
 * Drives the environment settings dialog opened from the main window's menu and checks what
 * reaches main.cfgObj afterwards. Each modal window is answered in turn by the callbacks given to
 * Modal. Each test starts a main window on a fresh folder and closes it in finally, so a failed
 * assertion does not leave the form running. Validation tests set a bad value, press OK, record
 * whether the dialog stayed open and which tab and control were selected, then cancel. Colour
 * tests open the colour tab first and check both the stored colour and a pixel of the drawing
 * object's frame image.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using MyConfig;
using Xunit;

namespace ko_yomi.Tests
{
	/// <summary>環境設定 (ConfigForm): OK の入力チェック、表示色の反映、色設定ファイルの書き出しと読み込み</summary>
	public class ConfigFormTests
	{
		static T Ctl<T>(Form f, string name)
		{
			return TestUtil.Get<T>(f, name);
		}

		/// <summary>色のタブを開く（隠れたタブのボタンは PerformClick に応じない）</summary>
		static void ColorPage(Form f)
		{
			Ctl<TabControl>(f, "tabControlEnv").SelectedTab = Ctl<TabPage>(f, "tabPageColor");
			// Pumps pending messages so the tab switch is processed before any button on the page
			// is clicked.
			Application.DoEvents();
		}

		[Fact]
		public void EnvOk_StoresValues_AndSkipsChecksOfSwitchedOffBoxes()
		{
			string dir = TestUtil.NewFolder();
			MainForm main = TestUtil.StartMain(dir, null);
			try
			{
				using(Modal m = new Modal(Modal.Inside(f =>
				{
					Ctl<TextBox>(f, "textBoxSelectLimitCount").Text = "250";
					Ctl<TextBox>(f, "textBoxStartUpLimit").Text = "40";
					TestUtil.Click(f, "buttonOk");
				})))
				{
					TestUtil.Click(main, "menuItemEnv");
					// Only the settings form itself appeared, so the first OK raised no validation
					// message.
					Assert.Single(m.Seen);
				}
				// All values go into one array comparison so a failure shows all six together; the
				// data folder is still the test folder because nothing changed it.
				Assert.Equal(new object[] { 250, false, 40, false, false, dir },
					new object[] { main.cfgObj.Select_LimitCount, main.cfgObj.Select_NoLimitFlag, main.cfgObj.StartUpLimit,
						main.cfgObj.NoReOpen, main.cfgObj.NoReAct, main.cfgObj.DataFolders[0] });

				// 上限なし、前回のデータセットを開かない: 数値欄は見ない（状態復元もしないことになる）
				using(Modal m = new Modal(Modal.Inside(f =>
				{
					Ctl<CheckBox>(f, "checkBoxSelectNoLimit").Checked = true;
					Ctl<TextBox>(f, "textBoxSelectLimitCount").Text = "x";
					Ctl<CheckBox>(f, "checkBoxNoReOpen").Checked = true;
					Ctl<TextBox>(f, "textBoxStartUpLimit").Text = "x";
					TestUtil.Click(f, "buttonOk");
				})))
				{
					TestUtil.Click(main, "menuItemEnv");
					Assert.Single(m.Seen);
				}
				// Select_LimitCount drops to 0 rather than keeping 250, while StartUpLimit keeps
				// the 40 stored by the first OK; NoReAct follows NoReOpen to true.
				Assert.Equal(new object[] { 0, true, 40, true, true },
					new object[] { main.cfgObj.Select_LimitCount, main.cfgObj.Select_NoLimitFlag, main.cfgObj.StartUpLimit,
						main.cfgObj.NoReOpen, main.cfgObj.NoReAct });
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		/// <summary>OK の入力チェック: メッセージを出し、該当タブと欄を選んで開いたまま、設定は変えない</summary>
		[Theory]
		[InlineData("textBoxSelectLimitCount", "0", "数値", "tabPageSelect")]
		[InlineData("textBoxSelectLimitCount", "100001", "数値", "tabPageSelect")]
		[InlineData("textBoxSelectLimitCount", "x", "数値", "tabPageSelect")]
		[InlineData("textBoxStartUpLimit", "0", "数値", "tabPageStartUp")]
		[InlineData("textBoxStartUpLimit", "", "数値", "tabPageStartUp")]
		[InlineData("linkLabelDataFolder", "/nonexistent_ko_yomi", "ルートフォルダ", "tabPagePath")]
		public void EnvOk_Refuses(string box, string text, string message, string tab)
		{
			// 0 and 100001 are refused for the selection limit, "x" and "" are not numbers, and a
			// root folder that does not exist fails the path check; the last two parameters are
			// the expected message fragment and tab.
			string dir = TestUtil.NewFolder();
			MainForm main = TestUtil.StartMain(dir, null);
			try
			{
				string seenTab = null, focused = null;
				bool open = false;
				using(Modal m = new Modal(
					Modal.Inside(f =>
					{
						// The folder is not typed into a box: the bad path is inserted at the head
						// of the folder combo so it becomes the first data folder.
						if(box == "linkLabelDataFolder")
							Ctl<ComboBox>(f, "comboBoxDataFolder").Items.Insert(0, text);
						else
							Ctl<TextBox>(f, box).Text = text;
						TestUtil.Click(f, "buttonOk");
						// Read while the dialog is still up: visible with DialogResult None means
						// OK was refused instead of closing the form.
						open = f.Visible && f.DialogResult == DialogResult.None;
						seenTab = Ctl<TabControl>(f, "tabControlEnv").SelectedTab.Name;
						focused = f.ActiveControl == null ? null : f.ActiveControl.Name;
						// Cancel closes the dialog so the menu click returns; the second responder
						// has already answered the message box with OK.
						TestUtil.Click(f, "buttonCancel");
					}),
					f => DialogResult.OK))
				{
					TestUtil.Click(main, "menuItemEnv");
					// Two windows are expected: the settings form and the message raised by OK,
					// whose text must contain the fragment.
					Assert.Equal(2, m.Seen.Count);
					Assert.Contains(message, m.Seen[1]);
				}
				Assert.True(open);
				Assert.Equal(tab, seenTab);
				// Mono の LinkLabel は Select でフォーカスを取らないので、データフォルダはタブだけ見る
				if(box.StartsWith("textBox")) Assert.Equal(box, focused);
				// 500 and 100 are the defaults, so the refused OK left every setting untouched.
				Assert.Equal(new object[] { 500, 100, dir },
					new object[] { main.cfgObj.Select_LimitCount, main.cfgObj.StartUpLimit, main.cfgObj.DataFolders[0] });
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		/// <summary>色ボタンの ColorDialog に color で答える応答</summary>
		static Func<Form, DialogResult> PickColor(Func<Form> config, Color color)
		{
			// The ColorDialog belongs to the settings form, so the responder reaches it through
			// config() when the dialog shows; cfg is assigned by the settings responder, which
			// runs first.
			return f => { Ctl<ColorDialog>(config(), "colorDialog1").Color = color; return DialogResult.OK; };
		}

		[Fact]
		public void EnvColours_ReachTheDrawingOnlyOnOk()
		{
			string dir = TestUtil.NewFolder();
			TestUtil.MakeDataset(dir, "t", new[] { new Entry("あ", 1, 0, 3) }, 20, 3);
			MainForm main = TestUtil.StartMain(dir, "t");
			try
			{
				TestUtil.Call(main, "mSeqDirect", "3");
				int oldBack = main.cfgObj.Color_MojiBack1;
				Form cfg = null;
				// A function instead of a stored Bitmap, so each call reads whatever frameImage1
				// the drawing object holds at that moment.
				Func<Bitmap> frame = () => TestUtil.Get<Bitmap>(main.drwObj, "frameImage1");

				// キャンセルでは変わらない
				using(Modal m = new Modal(
					Modal.Inside(f => { cfg = f; ColorPage(f); TestUtil.Click(f, "buttonColorMojiBack1"); TestUtil.Click(f, "buttonCancel"); }),
					PickColor(() => cfg, Color.Red)))
				{
					TestUtil.Click(main, "menuItemEnv");
					Assert.Equal(2, m.Seen.Count);
				}
				// Cancel leaves the flag clear, and both the setting and pixel (10,10) of the
				// frame keep the old background, even though the colour dialog answered Red.
				Assert.False(main.bColorChanged);
				Assert.Equal(oldBack, main.cfgObj.Color_MojiBack1);
				Assert.Equal(oldBack, frame().GetPixel(10, 10).ToArgb());

				// OK で設定に入り、描画用の枠と文字色が作り直される
				using(Modal m = new Modal(
					Modal.Inside(f =>
					{
						cfg = f;
						ColorPage(f);
						TestUtil.Click(f, "buttonColorMojiBack1");
						TestUtil.Click(f, "buttonOk");
					}),
					PickColor(() => cfg, Color.Red)))
				{
					TestUtil.Click(main, "menuItemEnv");
					Assert.Equal(2, m.Seen.Count);
				}
				// After OK the flag is set and Red's ARGB appears both in Color_MojiBack1 and in
				// the redrawn frame.
				Assert.True(main.bColorChanged);
				Assert.Equal(Color.Red.ToArgb(), main.cfgObj.Color_MojiBack1);
				Assert.Equal(Color.Red.ToArgb(), frame().GetPixel(10, 10).ToArgb());
			}
			finally
			{
				TestUtil.Close(main);
			}
		}

		[Fact]
		public void EnvColourSet_WrittenAndReadBack()
		{
			string dir = TestUtil.NewFolder();
			string file = Path.Combine(dir, "Color", "set1.xml");
			// The colour set is saved into a Color subfolder, which must exist before the save
			// dialog is answered.
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			MainForm main = TestUtil.StartMain(dir, null);
			try
			{
				Form cfg = null;
				// ファイルダイアログには名前を入れて保存／開くボタンを押す（Mono の FileDialog は
				// フォームの DialogResult を直接決めても Cancel を返す）
				Func<string, Func<Form, DialogResult>> pickFile = name => Modal.Inside(f =>
				{
					// The file dialog is looked up on the settings form cfg, not on f, and its
					// name box and button are driven directly.
					FileDialog d = Ctl<FileDialog>(cfg, name);
					TestUtil.Get<ComboBox>(d, "fileNameComboBox").Text = file;
					TestUtil.Get<Button>(d, "openSaveButton").PerformClick();
				});
				string afterReset = null, afterLoad = null;
				// Fingerprint of the current colours: the ARGB of the TypeBack1 button face and
				// the quality combo index, joined by a comma.
				Func<string> colours = () => Ctl<Button>(cfg, "buttonColorTypeBack1").BackColor.ToArgb() + "," + Ctl<ComboBox>(cfg, "comboBoxQuality").SelectedIndex;
				using(Modal m = new Modal(
					Modal.Inside(f =>
					{
						cfg = f;
						ColorPage(f);
						// The order matters: choose Blue and quality 2, save, reset to defaults,
						// then load; the colour, save and open responders answer the three dialogs
						// in that order.
						TestUtil.Click(f, "buttonColorTypeBack1");
						Ctl<ComboBox>(f, "comboBoxQuality").SelectedIndex = 2;
						TestUtil.Click(f, "buttonSave");
						TestUtil.Click(f, "buttonColorReset");
						afterReset = colours();
						TestUtil.Click(f, "buttonLoad");
						afterLoad = colours();
						TestUtil.Click(f, "buttonOk");
					}),
					PickColor(() => cfg, Color.Blue), pickFile("saveFileDialog1"), pickFile("openFileDialog1")))
				{
					TestUtil.Click(main, "menuItemEnv");
					// Four windows: the settings form, the colour dialog, the save dialog and the
					// open dialog.
					Assert.Equal(4, m.Seen.Count);
				}
				ColorConfig def = new ColorConfig();
				def.SetDefault();
				// Reset shows ColorConfig's default TypeBack1 with quality index 0, and loading
				// brings back Blue and 2, so the file held both.
				Assert.Equal(def.TypeBack1 + ",0", afterReset);
				Assert.Equal(Color.Blue.ToArgb() + ",2", afterLoad);
				// OK copies the loaded values into the configuration and records the loaded file's
				// folder as ColorFolder.
				Assert.Equal(new object[] { Color.Blue.ToArgb(), 2, Path.GetDirectoryName(file) },
					new object[] { main.cfgObj.Color_TypeBack1, main.cfgObj.Quality, main.cfgObj.ColorFolder });
			}
			finally
			{
				TestUtil.Close(main);
			}
		}
	}
}

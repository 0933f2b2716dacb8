/*
 * Shows one image file in a scrollable window, with an optional double-size view and a choice
 * between a base image and two alternate images in subfolders. Load takes the message, config and
 * link objects from the owning MainForm, so myOwner must be set before the form is shown. Each
 * display goes from mShowImageNow through mChangeFileName, which builds the alternate paths with
 * mMakeAltFileName and falls back when a file is missing, to mShowImage, which decodes the file,
 * sizes the window and restores the scroll offset according to iSwitchMode. Move and Resize record
 * the normal-state bounds that SaveConfig writes back on close, and a left drag hands the shown
 * file to other programs as a file copy.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace ko_yomi
{
	public partial class ImageForm : System.Windows.Forms.Form
	{
		#region コンポーネント デザイナ変数
		/// <summary>
		/// Scrollable host for the picture box; keyboard scrolling only works while this panel is
		/// the active control.
		/// </summary>
		private System.Windows.Forms.Panel panelImage;
		private System.Windows.Forms.PictureBox pictureBoxImage;
		#endregion
		#region 変数

		/// <summary>
		/// Supplies msgObj, cfgObj and lnkObj in Load, and receives Space key presses, so it must
		/// be assigned before the form becomes visible.
		/// </summary>
		public MainForm myOwner;

		/// <summary>
		/// Path used when UI_AltMode is 0, or when the chosen alternate file is missing; it is set
		/// from outside this form.
		/// </summary>
		public string   sBaseFileName;
		/// <summary>
		/// Path actually loaded by mShowImage, chosen by mChangeFileName from the base path or one
		/// of the two alternate paths.
		/// </summary>
		public string   sImageFileName;

		/// <summary>
		/// Appended to the window title after the mode-dependent prefix.
		/// </summary>
		public int      iCurrentUtaNo;
		/// <summary>
		/// Placed between the prefix and the extension when the alternate file names are built.
		/// </summary>
		public string   sFileNameNo;

		/// <summary>
		/// One-shot flag: the next successful display scrolls to the top right, then clears it.
		/// </summary>
		public bool     bTopRightPos;

		/// <summary>
		/// Tells mShowImage how to carry the old scroll offset over: 0 keeps it, 1 maps it after
		/// zooming in, 2 maps it after zooming out; it is reset to 0 after each successful display.
		/// </summary>
		public int      iSwitchMode;


		#endregion

		#region インスタンス変数

		//メッセージクラスのインスタンスを宣言

		private MyMsg msgObj;
		/// <summary>
		/// Shared with the owner, so changes made here to UI_AltMode and UI_ZoomMode persist beyond
		/// this form.
		/// </summary>
		private MyConfig.ConfigSetting cfgObj;
		private MyConfig.ListConfig lnkObj;

		//表示する画像ファイル名
		private string   sAltFileName1;
		/// <summary>
		/// Both alternate names are empty when their subfolder setting is blank or the path cannot
		/// be resolved.
		/// </summary>
		private string   sAltFileName2;
		/// <summary>
		/// Set only when UI_ZoomMode is 1 and applied to the Graphics that draws the enlarged copy.
		/// </summary>
		private System.Drawing.Drawing2D.InterpolationMode InterpolationMode;
		private System.Drawing.Drawing2D.CompositingQuality CompositingQuality;
		/// <summary>
		/// Last location seen in the Normal window state; SaveConfig stores this rather than the
		/// current location, so a maximized or minimized position is never saved.
		/// </summary>
		private Point saveWindowLocation;
		/// <summary>
		/// Rectangle.Empty means no drag is pending; MouseDown sets it and MouseUp clears it.
		/// </summary>
		private Rectangle dragBoxFromMouseDown;
		private DataObject dragObj;

		private ContextMenu contextMenuImage;
		private MenuItem menuItemZoom;
		private MenuItem menuItemSepa01;
		private MenuItem menuItemBaseImage;
		/// <summary>
		/// The two alternate items share menuItemBaseImage_Click, which tells them apart by sender.
		/// </summary>
		private MenuItem menuItemAltImage1;
		private MenuItem menuItemAltImage2;

		/// <summary>
		/// Last size seen in the Normal state, kept for SaveConfig.
		/// </summary>
		private Size saveWindowSize;
		private System.ComponentModel.Container components = null;
		#endregion
		public ImageForm()
		{
			//
			// Windows フォーム デザイナ サポートに必要です。
			//
			InitializeComponent();
		}
		/// <summary>
		/// リソースの後始末をします。
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#region Windows フォーム デザイナで生成されたコード
		/// <summary>
		/// デザイナ サポートに必要なコードです。このメソッドの内容を
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent() {
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager( typeof( ImageForm ) );
			this.panelImage = new System.Windows.Forms.Panel();
			this.pictureBoxImage = new System.Windows.Forms.PictureBox();
			this.contextMenuImage = new System.Windows.Forms.ContextMenu();
			this.menuItemZoom = new System.Windows.Forms.MenuItem();
			this.menuItemSepa01 = new System.Windows.Forms.MenuItem();
			this.menuItemBaseImage = new System.Windows.Forms.MenuItem();
			this.menuItemAltImage1 = new System.Windows.Forms.MenuItem();
			this.menuItemAltImage2 = new System.Windows.Forms.MenuItem();
			this.panelImage.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelImage
			// 
			this.panelImage.AutoScroll = true;
			this.panelImage.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panelImage.Controls.Add( this.pictureBoxImage );
			this.panelImage.Dock = System.Windows.Forms.DockStyle.Fill;
			this.panelImage.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.panelImage.Location = new System.Drawing.Point( 0, 0 );
			this.panelImage.Name = "panelImage";
			this.panelImage.Size = new System.Drawing.Size( 208, 321 );
			this.panelImage.TabIndex = 1;
			this.panelImage.Click += new System.EventHandler( this.panelImage_Click );
			// 
			// pictureBoxImage
			// 
			this.pictureBoxImage.Location = new System.Drawing.Point( 0, 0 );
			this.pictureBoxImage.Name = "pictureBoxImage";
			this.pictureBoxImage.Size = new System.Drawing.Size( 72, 50 );
			this.pictureBoxImage.TabIndex = 0;
			this.pictureBoxImage.TabStop = false;
			this.pictureBoxImage.Click += new System.EventHandler( this.pictureBoxImage_Click );
			this.pictureBoxImage.MouseUp += new System.Windows.Forms.MouseEventHandler( this.pictureBoxImage_MouseUp );
			this.pictureBoxImage.DoubleClick += new System.EventHandler( this.pictureBoxImage_DoubleClick );
			this.pictureBoxImage.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxImage_MouseMove);
			this.pictureBoxImage.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxImage_MouseDown);
			// 
			// contextMenuImage
			// 
			this.contextMenuImage.MenuItems.AddRange( new System.Windows.Forms.MenuItem[] {
																							   this.menuItemZoom,
																							   this.menuItemSepa01,
																							   this.menuItemBaseImage,
																							   this.menuItemAltImage1,
																							   this.menuItemAltImage2} );
			this.contextMenuImage.Popup += new System.EventHandler( this.contextMenuImage_Popup );
			// 
			// menuItemZoom
			// 
			this.menuItemZoom.Index = 0;
			this.menuItemZoom.Text = "拡大表示";
			this.menuItemZoom.Click += new System.EventHandler( this.menuItemZoom_Click );
			// 
			// menuItemSepa01
			// 
			this.menuItemSepa01.Index = 1;
			this.menuItemSepa01.Text = "-";
			// 
			// menuItemBaseImage
			// 
			this.menuItemBaseImage.Index = 2;
			this.menuItemBaseImage.RadioCheck = true;
			this.menuItemBaseImage.Text = "基本画像";
			this.menuItemBaseImage.Click += new System.EventHandler( this.menuItemBaseImage_Click );
			// 
			// menuItemAltImage1
			// 
			this.menuItemAltImage1.Index = 3;
			this.menuItemAltImage1.RadioCheck = true;
			this.menuItemAltImage1.Text = "別画像・その１";
			this.menuItemAltImage1.Click += new System.EventHandler( this.menuItemBaseImage_Click );
			// 
			// menuItemAltImage2
			// 
			this.menuItemAltImage2.Index = 4;
			this.menuItemAltImage2.RadioCheck = true;
			this.menuItemAltImage2.Text = "別画像・その２";
			this.menuItemAltImage2.Click += new System.EventHandler( this.menuItemBaseImage_Click );
			// 
			// ImageForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size( 5, 12 );
			this.ClientSize = new System.Drawing.Size( 208, 321 );
			this.Controls.Add( this.panelImage );
			this.Icon = ((System.Drawing.Icon)(resources.GetObject( "$this.Icon" )));
			this.ImeMode = System.Windows.Forms.ImeMode.Disable;
			this.KeyPreview = true;
			this.MaximizeBox = false;
			this.Name = "ImageForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "画像";
			this.KeyDown += new System.Windows.Forms.KeyEventHandler( this.ImageForm_KeyDown );
			this.Resize += new System.EventHandler( this.ImageForm_Resize );
			this.Closing += new System.ComponentModel.CancelEventHandler( this.ImageForm_Closing );
			this.Load += new System.EventHandler( this.ImageForm_Load );
			this.Move += new System.EventHandler( this.ImageForm_Move );
			this.VisibleChanged += new System.EventHandler( this.ImageForm_VisibleChanged );
			this.panelImage.ResumeLayout( false );
			this.ResumeLayout( false );

		}
		#endregion

		#region プライベート関数

		// 画像を表示（画像の変更があった可能性も考慮）
		private void mShowImageNow() {

			// 表示する画像ファイル名の設定
			mChangeFileName();

			// カーソルを砂時計に
			Cursor saveCor = this.Cursor;
			// The finally block restores the cursor even when loading throws or returns early.
			try {
				this.Cursor = Cursors.WaitCursor;
				// On failure mShowImage has already shown its own error, so nothing more is done
				// here.
				if (!mShowImage()) return;

			} finally {
				// カーソルをもとに戻す
				this.Cursor = saveCor;
			}
		}


		//画像表示処理
		private bool mShowImage()
		{

			//ファイルの存在チェック
			if (!File.Exists(sImageFileName)) {
				// A missing file leaves the previous image and title in place and shows message 12
				// with the path.
				msgObj.ShowError(12, "\n\n" + sImageFileName);
				return false;
			}


			// タイトルのセット
			string sTitle;
			// Any mode other than 1 or 2 uses the base title string.
			if (cfgObj.UI_AltMode == 1) {
				sTitle = msgObj.GetString(49);
			} else if (cfgObj.UI_AltMode == 2) {
				sTitle = msgObj.GetString(50);
			} else {
				sTitle = msgObj.GetString(48);
			}

			this.Text = sTitle + iCurrentUtaNo.ToString();

			// ズームモードならば、高画質モードの設定実行
			if (cfgObj.UI_ZoomMode == 1) {
				// ZoomInQuality 1 uses default filtering, 2 uses nearest neighbour, and any other
				// value uses high-quality bicubic.
				switch (cfgObj.ZoomInQuality) {
					case 1:
						InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.Default;
						CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
						break;
					case 2:
						InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
						CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.Default;
						break;
					default:
						InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
						CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
						break;
				}
			}

			//現時点のスクロール位置
			Point saveScrollPos = panelImage.AutoScrollPosition;

			//画像表示
			FileStream fs = null;
			// Any exception while opening, decoding or sizing ends up in the catch below as
			// message 13.
			try {
				pictureBoxImage.Visible = false;


				// 読むだけなので Read で開く（読み取り専用や他で開かれているファイルも表示できる）
				fs = new System.IO.FileStream(sImageFileName, FileMode.Open, FileAccess.Read);

				// 前の画像を解放する
				if (pictureBoxImage.Image != null) {
					// Freeing the old bitmap before decoding the new one keeps two large images
					// from being held at once.
					pictureBoxImage.Image.Dispose();
					pictureBoxImage.Image = null;
				}

				// Only 0 shows the image at actual size; any other value takes the doubled path.
				if (cfgObj.UI_ZoomMode == 0) {

					//等倍ならば、ストリームから作ったビットマップを複製（ストリームは finally で閉じるため）
					Bitmap orgImage = new System.Drawing.Bitmap(fs);
					pictureBoxImage.Image = new System.Drawing.Bitmap(orgImage);
					orgImage.Dispose();
  
				} else {

					//拡大ならば、いったんビットマップを作って、縮小拡大コピー
					Bitmap orgImage = new System.Drawing.Bitmap(fs);
					// The zoomed bitmap is twice the source width and height, 32bpp ARGB.
					// （Mono の libgdiplus は 24bpp のビットマップを画面に描かないため）
					// A 300x400 source gives a 600x800 image.
					pictureBoxImage.Image = new System.Drawing.Bitmap(orgImage.Width * 2, orgImage.Height * 2, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
					// Draws the whole source stretched onto the doubled canvas, using the
					// filtering chosen above.
					Graphics gra = Graphics.FromImage(pictureBoxImage.Image);
					gra.InterpolationMode = this.InterpolationMode;
					gra.CompositingQuality = this.CompositingQuality;
					gra.DrawImage(orgImage, 0, 0, orgImage.Width * 2, orgImage.Height * 2);
					gra.Dispose();
					orgImage.Dispose();


				}

				//ピクチャボックスをパネルの上端と左端から、10ピクセル離して配置
				pictureBoxImage.Location = new Point(10, 10);
				// Sizing the box to the bitmap gives the panel's AutoScroll its scroll range.
				pictureBoxImage.Width  = pictureBoxImage.Image.Width;
				pictureBoxImage.Height = pictureBoxImage.Image.Height;

				pictureBoxImage.Visible = true;

				// Adds a 10 pixel scroll margin on the right and bottom to match the 10 pixel
				// offset at the top left.
				panelImage.SetAutoScrollMargin(10, 10);

				// 初めて表示したとき、ウインドウの大きさが宣言している大きさを越えているならば、適切な大きさに縮小する
				if (pictureBoxImage.Image.Width + 34 < this.Width) {
					// The window shrinks to the image width plus 34 pixels; a 300 pixel image in a
					// 500 pixel window gives 334.
					this.Width = pictureBoxImage.Image.Width + 34;  //横幅は大きくない
				} else {
					int iNewWidth;
					// A wider image is capped at half the working area: with a 1920 wide area and
					// a 1200 pixel image, 1234 exceeds 960, so the width is 960.
					if (pictureBoxImage.Image.Width + 34 >= Screen.PrimaryScreen.WorkingArea.Width / 2) {
						iNewWidth = Screen.PrimaryScreen.WorkingArea.Width / 2;
					} else {
						iNewWidth = pictureBoxImage.Image.Width + 34;
					}
					// The width is then trimmed so the right edge stays inside the working area:
					// at X 1200, 1200 + 960 exceeds 1920, so the width becomes 720.
					if (this.Location.X + iNewWidth > Screen.PrimaryScreen.WorkingArea.Width) {
						iNewWidth = Screen.PrimaryScreen.WorkingArea.Width - this.Location.X;
					}
					this.Width = iNewWidth;
				}

				// 表示位置の補正
				if (bTopRightPos) {
					//右上に移動
					panelImage.AutoScrollPosition = new Point(pictureBoxImage.Width, 0);
					// Clearing the flag makes the top-right jump happen only once.
					bTopRightPos = false;
				} else {
					int rightMargin = 0;
					// The AutoScrollPosition getter returns negative offsets while the setter
					// takes positive ones, so each case applies Math.Abs to the saved value.
					switch (iSwitchMode) {
						case 0:
							// 再描画前と同じ位置を保つ
							panelImage.AutoScrollPosition = new Point(Math.Abs(saveScrollPos.X), Math.Abs(saveScrollPos.Y));
							break;
						case 1:
						  // 拡大してピクチャーボックスの高さがパネルより大きい場合
							// 再調整する
							rightMargin = 0;
							// rightMargin is set only when the enlarged height overflows the
							// visible area and the old height did not, so only the newly shown
							// vertical scroll bar is accounted for.
							if (pictureBoxImage.Height > panelImage.ClientRectangle.Height - panelImage.AutoScrollMargin.Height * 2) {
								// もしもひとつしない場合、ダミースクロールバーのぶん調整する
								if (pictureBoxImage.Height / 2 <= panelImage.ClientRectangle.Height - panelImage.AutoScrollMargin.Height * 2) {
									rightMargin = SystemInformation.VerticalScrollBarWidth;
								}
							}
							// Maps the old offset through the doubling around the margin m; with m
							// 10, old X 110, client width 200 and no bar, X becomes 10 + 200 + 200
							// = 410, and an old Y of 60 becomes 10 + 100 = 110.
							panelImage.AutoScrollPosition = new Point(panelImage.AutoScrollMargin.Width + (Math.Abs(saveScrollPos.X) - panelImage.AutoScrollMargin.Width) * 2 + panelImage.ClientRectangle.Width + rightMargin * 2, panelImage.AutoScrollMargin.Height + (Math.Abs(saveScrollPos.Y) - panelImage.AutoScrollMargin.Height) * 2);
							break;
						// After zooming out the box already has its new half size, so Height * 2
						// is the previous height.
						case 2:
							// ピクチャーボックスの高さがパネルより大きい場合
							if (pictureBoxImage.Height * 2 > panelImage.ClientRectangle.Height - panelImage.AutoScrollMargin.Height * 2) {
								// もしも二倍すると、ダミースクロールバーのぶん調整する
								if (pictureBoxImage.Height <= panelImage.ClientRectangle.Height - panelImage.AutoScrollMargin.Height * 2) {
									rightMargin = SystemInformation.VerticalScrollBarWidth;
								}
							}
							// Inverse of case 1: (410 - 10 - 200 - 0) / 2 + 10 = 110 for X, and a
							// Y of 110 becomes 10 + 50 = 60, so zooming in and back out returns to
							// the same spot.
							panelImage.AutoScrollPosition = new Point((Math.Abs(saveScrollPos.X) - panelImage.AutoScrollMargin.Width - panelImage.ClientRectangle.Width - rightMargin) / 2 + panelImage.AutoScrollMargin.Width, panelImage.AutoScrollMargin.Height + (Math.Abs(saveScrollPos.Y) - panelImage.AutoScrollMargin.Height) / 2);
							break;
					}
				}
				// Reached only on success; after a failure the pending mode is kept.
				iSwitchMode = 0;

			} catch {
				// Catches every exception, including an unreadable image format, and reports it
				// together with the path.
				msgObj.ShowError(13, "\n\n" + sImageFileName);	//エラーメッセージ13
				return false;
			} finally {
				if (fs != null) {
                   // The stream is closed on every path, because both branches copied the pixels
                   // into a bitmap that does not depend on it.
                   fs.Close();
				}
			}

			// Focusing the panel lets ImageForm_KeyDown handle scrolling keys right away.
			panelImage.Select();
			// Handles pending window messages so the new image is painted before control returns.
			Application.DoEvents();

			return true;
		}

		/// <summary>
		/// Toggles between 0 and 1, and any other nonzero value becomes 0; iSwitchMode tells
		/// mShowImage to rescale the scroll offset. The file name is not rebuilt, so the current
		/// sImageFileName is shown again.
		/// </summary>
		private void mChangeZoom() {
			if (cfgObj.UI_ZoomMode == 0) {
				cfgObj.UI_ZoomMode = 1;
				this.iSwitchMode = 1;
			} else {
				cfgObj.UI_ZoomMode = 0;
				this.iSwitchMode = 2;
			}
			// カーソルを砂時計に
			Cursor saveCor = this.Cursor;
			try {
				this.Cursor = Cursors.WaitCursor;
				mShowImage();

			} finally {
				// カーソルをもとに戻す
				this.Cursor = saveCor;
			}
		}

		// 別画像ファイル名を得る
		private void mMakeAltFileName() {

			//エクセルファイルが格納されているフォルダ
			string sFolder = cfgObj.DataFolders[0];
			// A trailing separator makes the relative subfolder resolve inside the folder instead
			// of replacing its last segment.
			if (sFolder[sFolder.Length - 1] != '\\') sFolder += "\\";

			Uri uriBase;
			try {
				// An unparsable data folder clears both alternate names and shows message 1.
				uriBase = new Uri(sFolder);
			} catch {
				msgObj.ShowError(1);
				sAltFileName1 = string.Empty;
				sAltFileName2 = string.Empty;
				return;
			}


			//別画像１
			if (lnkObj.AltSubFolder1.Trim().Length != 0) {

  				string sSub1Folder;
				try {
					sSub1Folder = lnkObj.AltSubFolder1.Trim();
					// A subfolder starting with a backslash is rejected, clearing both names and
					// returning before the second alternate is processed.
					if (sSub1Folder[0] == '\\') {
						msgObj.ShowError(1);
						sAltFileName1 = string.Empty;
						sAltFileName2 = string.Empty;
						return;
					}
					// Resolves the subfolder against the data folder and turns it back into a file
					// path; with C:\data\ and img1 the result is C:\data\img1.
					sAltFileName1 = new Uri(uriBase, sSub1Folder).LocalPath;
				} catch {
					msgObj.ShowError(1);
					sAltFileName1 = string.Empty;
					sAltFileName2 = string.Empty;
					return;
				}

				//フォルダ名の最後にバックスラッシュをつける
				if (sAltFileName1[sAltFileName1.Length - 1] != '\\') sAltFileName1 += "\\";

				// For example, prefix a, number 001 and extension jpg give C:\data\img1\a001.jpg.
				this.sAltFileName1 = sAltFileName1 + lnkObj.AltPrefix1 + sFileNameNo + "." + lnkObj.AltExt1;

			} else {
				// An empty name counts as unavailable in mChangeFileName and in the popup menu.
				sAltFileName1 = string.Empty;
			}


			//別画像２
			if (lnkObj.AltSubFolder2.Trim().Length != 0) {

 				string sSub2Folder;
				try {
					sSub2Folder = lnkObj.AltSubFolder2.Trim();
					if (sSub2Folder[0] == '\\') {
						msgObj.ShowError(1);
						// A failure here also clears the first alternate name, even when it was
						// already built.
						sAltFileName1 = string.Empty;
						sAltFileName2 = string.Empty;
						return;
					}
					sAltFileName2 = new Uri(uriBase, sSub2Folder).LocalPath;
				} catch {
					msgObj.ShowError(1);
					sAltFileName1 = string.Empty;
					sAltFileName2 = string.Empty;
					return;
				}

				//フォルダ名の最後にバックスラッシュをつける
				if (sAltFileName2[sAltFileName2.Length - 1] != '\\') sAltFileName2 += "\\";

				this.sAltFileName2 = sAltFileName2 + lnkObj.AltPrefix2 + sFileNameNo + "." + lnkObj.AltExt2;

			} else {
				sAltFileName2 = string.Empty;
			}




		}



		//画像ファイルの設定
		private void mChangeFileName() {

			//別画像のファイル名を得る
			this.mMakeAltFileName();

			//指定された画像が存在しないときは、次へ
			switch (cfgObj.UI_AltMode) {
				// Mode 1 falls back to mode 2 when that file exists, otherwise to 0; the corrected
				// mode is stored in the shared config.
				case 1:
				  if (sAltFileName1.Length == 0 || !File.Exists(sAltFileName1)) {
					  if (sAltFileName2.Length != 0 && File.Exists(sAltFileName2)) {
						  cfgObj.UI_AltMode = 2;
					  } else {
                          cfgObj.UI_AltMode = 0;
					  }
				  }
				  break;
				// Mode 2 falls back straight to 0 without trying alternate 1.
				case 2:
				  if (sAltFileName2.Length == 0 || !File.Exists(sAltFileName2)) {
					  cfgObj.UI_AltMode = 0;
				  }
				  break;
			}

			//指定された画像ファイルを設定
			switch (cfgObj.UI_AltMode) {
				case 1:
				  sImageFileName = this.sAltFileName1;
				  break;
				case 2:
				  sImageFileName = this.sAltFileName2;
				  break;
				// The base path is not checked here; mShowImage reports it if it is missing.
				default:
				  sImageFileName = this.sBaseFileName;
				  break;
			}



		}
		#endregion

		#region パブリック関数

		// このフォームを構成する要因を保存する
		public void SaveConfig() {
			//共通設定クラスへ保存（ファイルへの保存は別のところで行う）
			cfgObj.UI_WindowLocation = this.saveWindowLocation;
			// Stores the last Normal-state bounds, so restoring a maximized window later still has
			// sensible Normal bounds.
			cfgObj.UI_WindowSize     = this.saveWindowSize;
			cfgObj.UI_WindowState    = (int)WindowState;

		}

		// パネルを選択する
		public void PanelSelect() {
			// Gives the panel keyboard focus, which the key handler requires.
			panelImage.Select();
		}

		#endregion

		#region イベント





		private void ImageForm_Load(object sender, System.EventArgs e) {

			//表示する位置と大きさを設定
			msgObj = myOwner.msgObj;
			// These objects are shared with the owner rather than created here.
			cfgObj = myOwner.cfgObj;
			lnkObj = myOwner.lnkObj;

			this.Location = cfgObj.UI_WindowLocation;
			this.Size = cfgObj.UI_WindowSize;

			// The saved int is cast back to FormWindowState, undoing the cast in SaveConfig.
			this.WindowState = (FormWindowState)cfgObj.UI_WindowState;

		}

		// 画像ウィンドウが閉じられるとき
		private void ImageForm_Closing(object sender, System.ComponentModel.CancelEventArgs e) {

			// Settings are saved only while the owner's flag is set, and the flag is then cleared.
			if (myOwner.bDispImageForm) {
				SaveConfig();
				myOwner.bDispImageForm = false;
			}
			
			// Closing is never cancelled.
			e.Cancel = false;
        }

		//画像画面のキー押下処理
		private void ImageForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e) {

			//ピクチャーボックスにフォーカスがないときは帰る
			if (this.ActiveControl != panelImage || pictureBoxImage.Image == null) {
				// With KeyPreview on, keys reach this handler first; they pass on untouched unless
				// the panel has focus and an image is loaded.
				e.Handled = false;
				return;
			}
			bool	bFlag = false;

			// ホーム
			if (e.KeyCode == Keys.Home) {
				// An X equal to the picture width scrolls to the right end, at the top.
				panelImage.AutoScrollPosition = new Point(pictureBoxImage.Width, 0);
				bFlag= true;

			// エンド
			}else if (e.KeyCode == Keys.End) {
				panelImage.AutoScrollPosition = new Point(0, 0);
				bFlag= true;

			// ページアップ
			}else if (e.KeyCode == Keys.PageUp) {
				// Page keys move 50 pixels and arrow keys 10; Math.Abs turns the negative getter
				// values into setter values.
				panelImage.AutoScrollPosition = new Point(Math.Abs(panelImage.AutoScrollPosition.X), Math.Abs(panelImage.AutoScrollPosition.Y) - 50);
				bFlag= true;

			// ページダウン
			}else if (e.KeyCode == Keys.PageDown) {
				panelImage.AutoScrollPosition = new Point(Math.Abs(panelImage.AutoScrollPosition.X), Math.Abs(panelImage.AutoScrollPosition.Y) + 50);
				bFlag= true;

			// ↑
			}else if (e.KeyCode == Keys.Up) {
				panelImage.AutoScrollPosition = new Point(Math.Abs(panelImage.AutoScrollPosition.X), Math.Abs(panelImage.AutoScrollPosition.Y) - 10);
				bFlag= true;

			// ↓
			}else if (e.KeyCode == Keys.Down) {
				panelImage.AutoScrollPosition = new Point(Math.Abs(panelImage.AutoScrollPosition.X), Math.Abs(panelImage.AutoScrollPosition.Y) + 10);
				bFlag= true;

			// →
			}else if (e.KeyCode == Keys.Right) {
				panelImage.AutoScrollPosition = new Point(Math.Abs(panelImage.AutoScrollPosition.X) + 10, Math.Abs(panelImage.AutoScrollPosition.Y ));
				bFlag= true;

			// ←
			}else if (e.KeyCode == Keys.Left) {
				panelImage.AutoScrollPosition = new Point(Math.Abs(panelImage.AutoScrollPosition.X) - 10, Math.Abs(panelImage.AutoScrollPosition.Y ));
				bFlag= true;

			// スペースキー
			} else if (e.KeyCode == Keys.Space) {
				// Space hands focus to the owner and sends the key, with Ctrl when it is held, so
				// the owner's panel handles it.
				myOwner.Activate();
				myOwner.PanelSelect();
				if (e.Control) {
					SendKeys.Send("^ ");
				} else {
					SendKeys.Send(" ");
				}

				bFlag= true;

			}

			// Only the keys recognized above are marked handled.
			e.Handled = bFlag;

		}

		// ウインドウが表示されたので再表示
		private void ImageForm_VisibleChanged(object sender, System.EventArgs e) {

			// The image is rebuilt each time the window becomes visible, not when it is hidden.
			if (!this.Visible) return;

			mShowImageNow();

  		}

		//ウィンドウ位置が変わった
		private void ImageForm_Move(object sender, System.EventArgs e) {
			// Minimized or maximized positions are ignored so they do not overwrite the saved
			// Normal bounds.
			if (this.WindowState == FormWindowState.Normal) {
				this.saveWindowLocation = this.Location;
			}
		}

		//ウィンドウのサイズが変わった
		private void ImageForm_Resize(object sender, System.EventArgs e) {
			if (this.WindowState == FormWindowState.Normal) {
				this.saveWindowLocation = this.Location;
				this.saveWindowSize = this.Size;
			}
		}



		//ピクチャーボックスが押されたとき
		private void pictureBoxImage_Click(object sender, System.EventArgs e) {
			// Clicking the picture or the panel gives the panel focus for keyboard scrolling.
			panelImage.Select();
		}

		//パネルが押されたとき
		private void panelImage_Click(object sender, System.EventArgs e) {
			panelImage.Select();
		}

		private void pictureBoxImage_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e) {
			// Clearing the box keeps later moves without a fresh press from starting a drag.
			dragBoxFromMouseDown = Rectangle.Empty;
		}

		//ポップアップメニューにチェックを入れる
		private void contextMenuImage_Popup(object sender, System.EventArgs e) {

			//メニューで使えるようにする名前をセット
			if (cfgObj.UI_ZoomMode == 1) {
				// The label follows the zoom mode, using strings from the message object.
				menuItemZoom.Text = msgObj.GetString(46);	//縮小表示
			} else {
				menuItemZoom.Text = msgObj.GetString(47);	//拡大表示
			}

			//基本画像がファイルに存在するときはメニューに使えるようにする
			if (File.Exists(sBaseFileName)) {
				menuItemBaseImage.Enabled = true;
				if (cfgObj.UI_AltMode == 0) {
					menuItemBaseImage.Checked = true;
					menuItemAltImage1.Checked = false;
					menuItemAltImage2.Checked = false;
				}
			} else {
				menuItemBaseImage.Enabled = false;
				menuItemBaseImage.Checked = false;
			}

			//別画像のファイル名を得る
			this.mMakeAltFileName();

			//別画像１がファイルに存在するときはメニューに使えるようにする
			if (File.Exists(sAltFileName1)) {
				menuItemAltImage1.Enabled = true;
				if (cfgObj.UI_AltMode == 1) {
					menuItemBaseImage.Checked = false;
					menuItemAltImage1.Checked = true;
					menuItemAltImage2.Checked = false;
				}
			} else {
				menuItemAltImage1.Enabled = false;
				menuItemAltImage1.Checked = false;
			}

			//別画像２がファイルに存在するときはメニューに使えるようにする
			if (File.Exists(sAltFileName2)) {
				menuItemAltImage2.Enabled = true;
				if (cfgObj.UI_AltMode == 2) {
					menuItemBaseImage.Checked = false;
					menuItemAltImage1.Checked = false;
					menuItemAltImage2.Checked = true;
				}
			} else {
				menuItemAltImage2.Enabled = false;
				menuItemAltImage2.Checked = false;
			}




		}

		//メニューの縮小拡大表示をクリック
		private void menuItemZoom_Click(object sender, System.EventArgs e) {
			//再表示
			mChangeZoom();
		}

		//ダブルクリックで画像切り替え
		private void pictureBoxImage_DoubleClick(object sender, System.EventArgs e) {
			//ダブルクリックの動作は設定で切替える
			if (cfgObj.UI_DoubleClick == 1) {

				//別ファイルが使用できないときは、基本画像を使用
				if (cfgObj.UI_AltMode >= 2) {
					// Cycles 0, 1, 2, 0; mChangeFileName then skips a missing file, so mode 1 with
					// only alternate 2 present jumps straight to 2.
					cfgObj.UI_AltMode = 0;
				} else {
					cfgObj.UI_AltMode++;
				}

				// 再表示
				mShowImageNow();

			} else {
				// 縦横拡大表示
				mChangeZoom();

			}

		}


		//基本クリックの処理
		private void menuItemBaseImage_Click(object sender, System.EventArgs e) {

			//メニューのクリック位置を調べて、表示モードを切り替え
			if (sender == menuItemBaseImage) {
				// One handler serves all three image items, and sender decides the mode.
				cfgObj.UI_AltMode = 0;
				menuItemBaseImage.Checked = true;
				menuItemAltImage1.Checked = false;
				menuItemAltImage2.Checked = false;
			} else if (sender == menuItemAltImage1) {
				cfgObj.UI_AltMode = 1;
				menuItemBaseImage.Checked = false;
				menuItemAltImage1.Checked = true;
				menuItemAltImage2.Checked = false;
			} else if (sender == menuItemAltImage2) {
				cfgObj.UI_AltMode = 2;
				menuItemBaseImage.Checked = false;
				menuItemAltImage1.Checked = false;
				menuItemAltImage2.Checked = true;
			} else {
				// Any other sender changes nothing.
				return;
			}



			//再表示
			mShowImageNow();

		}

		private void pictureBoxImage_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e) {

			if (e.Button == MouseButtons.Left) {

				// A drag starts once the pointer leaves the box set in MouseDown while the left
				// button is still held.
				if (dragBoxFromMouseDown != Rectangle.Empty &&  !dragBoxFromMouseDown.Contains(e.X, e.Y)) {

					//Ole用のデータオブジェクトを作成
					string[] sList = {sImageFileName};
					// Offers the current file path in FileDrop format, and only as a copy.
					dragObj = new DataObject(DataFormats.FileDrop, sList);

					//ファイルのコピーをドラッグアンドドロップ（画像の書き換え防止する）
					pictureBoxImage.DoDragDrop(dragObj, DragDropEffects.Copy);

				}

			}


		}

		#endregion

		// ピクチャーボックスでマウスが押されたとき
		private void pictureBoxImage_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			panelImage.Select();

			if (e.Button == MouseButtons.Left) {
				// 押した点を中心にドラッグ開始の判定範囲を作る（MouseMove でこの外に出たらドラッグ開始）
				Size dragSize = SystemInformation.DragSize;
				// With a 4 by 4 drag size, a press at (100, 50) gives the rectangle (98, 48, 4,
				// 4).
				dragBoxFromMouseDown = new Rectangle(new Point(e.X - (dragSize.Width / 2), e.Y - (dragSize.Height / 2)), dragSize);
			} else if (e.Button == MouseButtons.Right) {
				// 右ボタンはポップアップメニューを押した位置に表示
				contextMenuImage.Show(pictureBoxImage, new Point(e.X, e.Y));
			}
		}





	}
}

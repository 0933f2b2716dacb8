/*
 * Handles MainForm's startup and the drawing and mouse handling of the browse view. Main builds
 * the form, which loads the config, then shows the splash unless NoSplash is set, runs mMyInit,
 * and enters the message loop. mShowData has drwObj build and draw the canvas, then attaches the
 * base picture's mouse handlers to every sub picture and sets the scroll range and the status
 * text. The mouse handlers keep the last position, Tag id and screen point in fields for later
 * handlers. moveMousePos and moveMouseId skip title updates when the mouse has not moved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ko_yomi
{
	public partial class MainForm
	{
		/// <summary>
		/// アプリケーションのメイン エントリ ポイントです。
		/// </summary>
		[STAThread]
		static void Main()
		{
			// コンストラクタで実行ファイルのフォルダの ko_yomi.config を読む
			MainForm mainForm = new MainForm();
			// This runs after the constructor because the config it reads decides whether the
			// splash is shown.
			if(mainForm.cfgObj.NoSplash == false)
			{
				SplashForm.ShowSplash();
			}
			// The splash timer only ticks once Application.Run pumps messages, so the splash stays
			// up through all of mMyInit.
			mainForm.mMyInit();
			Application.Run(mainForm);
		}

		/// <summary>
		/// mMakeSelectedList(2) が drwObj に渡した一覧を描画する。描画中は bCreateData を立て、
		/// Escape (MainForm_KeyDown) で bStopCreateData が立つと中止して空の表示に戻す。
		/// </summary>
		private void mShowData()
		{
			bCreateData = true;
			// Clears any stop request left from an earlier Escape, so the new drawing does not
			// abort at once.
			bStopCreateData = false;
			bool bRet;
			try
			{
				drwObj.CreateCanvas(pictureBoxBase, panelBrowse);
				// The stop flag is passed by ref, so DrawCanvas reads the field that the Escape
				// key handler sets.
				bRet = drwObj.DrawCanvas(ref bStopCreateData, labelStatus, pictureBoxBase, panelBrowse);
			}
			finally
			{
				// The finally block clears the busy flag even if CreateCanvas or DrawCanvas
				// throws.
				bCreateData = false;
			}
			if(bRet == false)
			{
				// 中止またはエラー
				mShowEmptyPanel();
				labelStatus.Text = msgObj.GetString(40);
				return;
			}

			// 32767 を超える部分のサブピクチャにも同じマウス処理をつなぐ
			foreach(PictureBox pb in drwObj.subPictureBox)
			{
				pb.MouseUp += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBase_MouseUp);
				pb.DoubleClick += new System.EventHandler(this.pictureBoxBase_DoubleClick);
				pb.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBase_MouseMove);
				pb.MouseLeave += new System.EventHandler(this.pictureBoxBase_MouseLeave);
				pb.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pictureBoxBase_MouseDown);
				pb.LocationChanged += new System.EventHandler(this.pictureBoxBase_LocationChanged);
				// LocationChanged only fires on later moves, so this call hides any picture that
				// is already past the 16-bit range.
				pictureBoxBase_LocationChanged(pb, EventArgs.Empty);
			}
			// 隠したピクチャの分もスクロールできるよう、スクロール範囲はキャンバスの大きさにする
			panelBrowse.AutoScrollMinSize = new Size(drwObj.canvasWidth, drwObj.canvasHeight);
			// No Tag is -1, so the first mouse move after a redraw always refreshes the title.
			moveMouseId = -1;

			// 先頭の要素は右上にある
			panelBrowse.AutoScrollPosition = new Point(drwObj.canvasWidth, 0);

			labelStatus.Text = String.Format("{0:n0}件 （未： {1:n0} / 済： {2:n0}）", brwsCount, brwsNoMarkCount, brwsMarkCount);
			labelColLine.Text = String.Format("{0}列 x {1}行", drwObj.infoBlock.cols, drwObj.infoBlock.lines);
		}

		/// <summary>
		/// X11 の座標は 16 ビットなので、スクロールで位置が ±32767 を超えたピクチャは折り返して
		/// 表示中の位置に重なってしまう (Mono)。その間は隠しておく。
		/// </summary>
		private void pictureBoxBase_LocationChanged(object sender, System.EventArgs e)
		{
			PictureBox pb = (PictureBox)sender;
			// Top = 40000 gives false, and Top = -32768 also gives false. Only -32767 to 32767
			// stays visible.
			pb.Visible = (pb.Top > -32768 && pb.Top < 32768);
		}

		/// <summary>
		/// マウスの位置と画像の番号 (Tag) を記憶する（ダブルクリックで使う）。
		/// MouseInfo のときはマウスの下の要素の情報をタイトルに表示する。
		/// </summary>
		private void pictureBoxBase_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			saveLastMousePos = new Point(e.X, e.Y);
			// Every picture wired here must hold a boxed int in Tag, or this cast throws.
			saveLastId = (int)((Control)sender).Tag;

			// 右クリックメニューや情報画面での変更中は、現在の要素を動かさない
			if(cfgObj.MouseInfo == false || bOnRightClick)
				return;

			if(drwObj == null || drwObj.infoBlock == null)
				return;

			// 同じ位置なら何もしない
			if(moveMousePos == saveLastMousePos && moveMouseId == saveLastId)
				return;
			// Stored before the area check, so a point outside any element is still not processed
			// twice.
			moveMousePos = saveLastMousePos;
			moveMouseId = saveLastId;

			string s;
			// CheckArea returns 0 when no element is under the point. The title then shows the
			// dataset name, with an asterisk while bDirty is set.
			if(drwObj.CheckArea(saveLastId, saveLastMousePos) == 0)
			{
				s = msgObj.GetString(2) + cfgObj.LastDatasetName;
				if(bDirty == true)
					s += "*";
			}
			else
			{
				int iElIndex;
				// This is only read after CheckArea returned nonzero for this same point.
				iElIndex = drwObj.infoBlock.GetCurrentElIndex();
				s = String.Format("{0}  ［{1}］  付加番号： {2}  関連番号： {3}",
					DataControlBlock.GetName(iElIndex, this.Nameset),
					DataControlBlock.GetMojiTypeStringLong(iElIndex),
					DataControlBlock.GetNameSeq(iElIndex),
					DataControlBlock.GetUtaNo(iElIndex));
			}
			// The title is only assigned when its text changes, which avoids a repaint on every
			// move.
			if(this.Text != s)
				this.Text = s;
		}

		/// <summary>
		/// 情報画面を出す位置（画面座標）を記憶する。右ボタンのときは、要素の上なら
		/// その要素を現在の要素にして右クリックメニューを出す。
		/// </summary>
		private void pictureBoxBase_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			Control pb = (Control)sender;
			// The screen point is saved for every button, before the right-button filter.
			saveLastLocation = pb.PointToScreen(new Point(e.X, e.Y));

			if(e.Button != MouseButtons.Right)
				return;

			if(drwObj == null || drwObj.infoBlock == null)
				return;

			// A right click on an empty area shows no menu.
			if(drwObj.CheckArea((int)pb.Tag, new Point(e.X, e.Y)) == 0)
				return;

			contextMenuBrowse.Show(pb, new Point(e.X, e.Y));
		}
	}
}

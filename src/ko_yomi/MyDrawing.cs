/*
 * Renders a browse view of image elements as a grid of tiles. Each tile is a small label strip
 * above a bevelled frame that holds a half-size copy of an RGB565 image read from a shared memory
 * buffer. Callers first build the frame bitmaps, colour remaps and brushes (CreateFrameImage,
 * CreateSubFrameImage) and hand over the dataset and element list (SetDataset, SetBRInfoElements),
 * then call CreateCanvas and DrawCanvas. ChangeStatus and ChangeStatusAll later repaint tiles in
 * place. A canvas taller than 32767 pixels is cut into 32767-pixel bands: the first goes on the
 * base picture box and the rest on generated sub boxes stacked below it, and CheckArea maps clicks
 * on any band back to canvas coordinates.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Windows.Forms;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using MyConfig;
using MyDATASet;
using MyBrowseInfo;

namespace ko_yomi
{
    public class MyDrawing
    {
        private MyMsg msgObj;
        private ConfigSetting cfgObj;
        /// <summary>
        /// DataControlBlock supplies the shared image width, stride and type strings. Bmpset holds
        /// every element's RGB565 pixels at that element's imageOffset. Both are null after
        /// ReleaseDataset, and tile drawing reads both.
        /// </summary>
        private DSControl DataControlBlock;
        private MemoryStream Bmpset;
        public BRInfo infoBlock;
        public int canvasWidth;                 // キャンバスの幅
        public int canvasHeight;                // キャンバスの高さ
        /// <summary>
        /// The ...1 bitmaps are the backgrounds for tiles not yet done, and the ...2 bitmaps for
        /// done tiles.
        /// </summary>
        private Bitmap frameImage1;
        private Bitmap frameImage2;
        private Bitmap subframeImage1;
        private Bitmap subframeImage2;
        /// <summary>
        /// Holds only the first band of the canvas, at most 32766 rows; lower rows live in the
        /// bitmaps of subPictureBox.
        /// </summary>
        public Bitmap canvasImage;              // キャンバス用Bitmapイメージ
        private Bitmap srcImage;
        /// <summary>
        /// Sub boxes for bands 1 to n in order, so band n is subPictureBox[n - 1].
        /// </summary>
        public ArrayList subPictureBox;
        private Font typeFont;
        public SolidBrush typeBrush1;
        public SolidBrush typeBrush2;
        private ColorMap[] myColorMap1;             // 色情報
        private ColorMap[] myColorMap2;             // 色情報
        /// <summary>
        /// These recolour pure black source pixels to the configured foreground colour for not-done
        /// and done tiles. MyImageProc.SaveToPng also reads them.
        /// </summary>
        public ImageAttributes imageAttr1;
        public ImageAttributes imageAttr2;
        public InterpolationMode InterpolationMode;            // 補間方法
        public CompositingQuality CompositingQuality;          // 合成方法

        /// <summary>
        /// The frame is 4 px larger than the image area each way, which leaves a 2 px inset on
        /// every side. One grid column is W_MARGIN + FRAME_WIDTH = 62 px wide, and one row is
        /// H_MARGIN + FRAME_HEIGHT + SUB_H_MARGIN + SUBFRAME_HEIGHT = 219 px tall.
        /// </summary>
        public static readonly int FRAME_WIDTH = 52;
        public static readonly int FRAME_HEIGHT = 184;
        public static readonly int AREA_WIDTH = 48;
        public static readonly int AREA_HEIGHT = 180;
        public static readonly int SUBFRAME_HEIGHT = 20;
        public static readonly int W_MARGIN = 10;       // 各要素の横マージン
        public static readonly int H_MARGIN = 10;       // 各行の縦マージン
        public static readonly int SUB_H_MARGIN = 5;       // 各行の縦マージン

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public MyDrawing()
        {
        }
        /// <summary>
        /// Keeps a regular-style copy of the font for tile labels. Frames, brushes and attributes
        /// stay null until CreateFrameImage and CreateSubFrameImage run.
        /// </summary>
        public MyDrawing(MyMsg msg, ConfigSetting cfg, Font fnt)
        {
            msgObj = msg;
            cfgObj = cfg;
            typeFont = new Font(fnt, FontStyle.Regular);
            subPictureBox = new ArrayList();
        }
        public void SetDataset(DSControl ds, MemoryStream bs)
        {
            DataControlBlock = ds;
            Bmpset = bs;
        }
        public void ReleaseDataset()
        {
            DataControlBlock = null;
            Bmpset = null;
        }
        /// <summary>
        /// Drops the displayed bitmaps, sub boxes, canvas and layout, but keeps the frame images
        /// and colour attributes for the next canvas.
        /// </summary>
        public void Clear(PictureBox pictureBoxBase, Panel panelBrowse)
        {
            ClearPictureBox(pictureBoxBase, panelBrowse);
            if (canvasImage != null)
            {
                canvasImage.Dispose();
                canvasImage = null;
            }
            if (srcImage != null)
            {
                srcImage.Dispose();
                srcImage = null;
            }
            canvasWidth = 0;
            canvasHeight = 0;
            infoBlock = null;
        }
        /// <summary>
        /// Rebuilds both frame backgrounds and both colour remaps from the current configuration,
        /// so call it again after colours change. It must run before any tile is drawn, because
        /// mDrawFrame and mDrawOneData use its results.
        /// </summary>
        public void CreateFrameImage()
        {
            // フレーム画像を作成（前の画像は解放する）
            if (frameImage1 != null)
            {
                frameImage1.Dispose();
                frameImage2.Dispose();
            }
            frameImage1 = new Bitmap(FRAME_WIDTH, FRAME_HEIGHT, PixelFormat.Format32bppArgb);
            Graphics g;
            g = Graphics.FromImage(frameImage1);
            this.mCreateFrame(0, 0, FRAME_WIDTH, FRAME_HEIGHT, g, Color.FromArgb(cfgObj.Color_MojiBack1));
            g.Dispose();
            frameImage2 = new Bitmap(FRAME_WIDTH, FRAME_HEIGHT, PixelFormat.Format32bppArgb);
            g = Graphics.FromImage(frameImage2);
            this.mCreateFrame(0, 0, FRAME_WIDTH, FRAME_HEIGHT, g, Color.FromArgb(cfgObj.Color_MojiBack2));
            g.Dispose();
            // ImageAttributesのRemapTableを使用して、画像の表示色を変更する
            this.myColorMap1 = new ColorMap[1];
            // Only pure black is remapped and other shades keep their colour. Because white is
            // made transparent before drawing, black glyph pixels take the text colour and the
            // frame colour shows through elsewhere.
            this.myColorMap1[0] = new ColorMap();
            this.myColorMap1[0].OldColor = Color.Black;
            this.myColorMap1[0].NewColor = Color.FromArgb(cfgObj.Color_MojiFore1);
            if (imageAttr1 != null)
            {
                imageAttr1.Dispose();
                imageAttr1 = null;
            }
            this.imageAttr1 = new ImageAttributes();
            this.imageAttr1.SetRemapTable(this.myColorMap1);

            this.myColorMap2 = new ColorMap[1];
            this.myColorMap2[0] = new ColorMap();
            this.myColorMap2[0].OldColor = Color.Black;
            this.myColorMap2[0].NewColor = Color.FromArgb(cfgObj.Color_MojiFore2);
            if (imageAttr2 != null)
            {
                imageAttr2.Dispose();
                imageAttr2 = null;
            }
            this.imageAttr2 = new ImageAttributes();
            this.imageAttr2.SetRemapTable(this.myColorMap2);
        }
        /// <summary>
        /// Builds the two label strips and their text brushes, disposing earlier ones. Like
        /// CreateFrameImage, it must run before DrawCanvas.
        /// </summary>
        public void CreateSubFrameImage()
        {
            // サブフレーム画像を作成（前の画像は解放する）
            if (subframeImage1 != null)
            {
                subframeImage1.Dispose();
                subframeImage2.Dispose();
            }
            subframeImage1 = new Bitmap(FRAME_WIDTH, SUBFRAME_HEIGHT, PixelFormat.Format32bppArgb);
            Graphics g;
            g = Graphics.FromImage(subframeImage1);
            this.mCreateFrame(0, 0, FRAME_WIDTH, SUBFRAME_HEIGHT, g, Color.FromArgb(cfgObj.Color_TypeBack1));
            g.Dispose();
            subframeImage2 = new Bitmap(FRAME_WIDTH, SUBFRAME_HEIGHT, PixelFormat.Format32bppArgb);
            g = Graphics.FromImage(subframeImage2);
            this.mCreateFrame(0, 0, FRAME_WIDTH, SUBFRAME_HEIGHT, g, Color.FromArgb(cfgObj.Color_TypeBack2));
            g.Dispose();
            if (typeBrush1 != null)
            {
                typeBrush1.Dispose();
                typeBrush1 = null;
            }
            if (typeBrush2 != null)
            {
                typeBrush2.Dispose();
                typeBrush2 = null;
            }
            typeBrush1 = new SolidBrush(Color.FromArgb(cfgObj.Color_TypeFore1));
            typeBrush2 = new SolidBrush(Color.FromArgb(cfgObj.Color_TypeFore2));
        }
        /// <summary>
        /// Fills a w×h rectangle, then adds a two-pixel bevel that is dark along the top and left
        /// and light along the bottom and right, so the frame looks sunken. For 52×184, the outer
        /// dark line runs (50,0)–(0,0)–(0,182) and the outer light line runs
        /// (51,0)–(51,183)–(0,183). The transform is reset afterwards so the caller's Graphics is
        /// left untranslated.
        /// </summary>
        private void mCreateFrame(int x, int y, int w, int h, Graphics g, Color colour)
        {
            // 枠の描画位置を調整
            g.TranslateTransform(x, y);
            g.FillRectangle(new SolidBrush(colour), 0, 0, w, h);

            Point[] ptsLT = { new Point(w - 3, 1),new Point(1, 1), new Point(1, h - 3) };
            Point[] ptsLT2 = { new Point(w - 2, 0),new Point(0, 0), new Point(0, h - 2) };
            Point[] ptsRB = { new Point(w - 1, 0),new Point(w - 1, h - 1), new Point(0, h - 1) };
            Point[] ptsRB2 = { new Point(w - 2, 1), new Point(w - 2, h - 2), new Point(1, h - 2) };
            g.DrawLines(new Pen(SystemColors.ControlDarkDark), ptsLT);
            g.DrawLines(new Pen(SystemColors.ControlDark), ptsLT2);
            g.DrawLines(new Pen(SystemColors.ControlLightLight), ptsRB);
            g.DrawLines(new Pen(SystemColors.ControlLight), ptsRB2);
            g.ResetTransform();
        }
        /// <summary>
        /// Copies the list into a new BRInfo sized to it. Every entry must be a BRIelement or the
        /// cast throws.
        /// </summary>
        public void SetBRInfoElements(ArrayList bel)
        {
            // 該当リストを設定
            int count = bel.Count;
            this.infoBlock = new BRInfo(0, 0, count);
            for (int i = 0; i < count; i++)
            {
                this.infoBlock.elements[i] = (BRIelement)bel[i];
            }
        }
        /// <summary>
        /// 列数を決定する
        /// </summary>
        private void SetColCount(int width)
        {
            // Fits as many 62 px columns as the width allows after a half margin, then derives the
            // row count and canvas size. Example: width 500 gives (500 - 5) / 62 = 7 columns; 20
            // elements need 2 full rows plus a partial one, so 3 rows, canvasWidth 7 × 62 + 5 =
            // 439 and canvasHeight 3 × 219 + 10 = 667. A panel narrower than one column still gets
            // one column.
            if (infoBlock == null)
                return;

            // 列数を決定
            infoBlock.cols = (width - W_MARGIN / 2) / (W_MARGIN + FRAME_WIDTH);
            // 列数が0ならマージンを考慮しない列数を1に
            if (infoBlock.cols == 0) infoBlock.cols = 1;

            // 行数を算出
            infoBlock.lines = infoBlock.elementCount / infoBlock.cols;
            // 余剰があったら行数を１追加
            if ((infoBlock.elementCount % infoBlock.cols) != 0)
                infoBlock.lines++;

            // 各要素の表示座標
            infoBlock.rects = new Rectangle[infoBlock.lines, infoBlock.cols + 1];

            // キャンバスの大きさを算出
            canvasWidth = infoBlock.cols * (W_MARGIN + FRAME_WIDTH) + W_MARGIN / 2;
            canvasHeight = infoBlock.lines * (H_MARGIN + FRAME_HEIGHT + SUB_H_MARGIN + SUBFRAME_HEIGHT) + H_MARGIN;
        }

        // ビットマップ保存場所を確保
        public void CreateCanvas(PictureBox pictureBoxBase, Panel panelBrowse)
        {
            // The previous display and sub boxes are released before the layout is recomputed for
            // the panel's current width.
            ClearPictureBox(pictureBoxBase, panelBrowse);

            // 列数を決定
            SetColCount(panelBrowse.Width);

            // 保存場所を確保
            // libgdiplus は高さ 32767 以上の Bitmap を描けない（Clone も落ちる）ので、
            // canvasImage は先頭の 32766 までとし、その先はサブピクチャごとの Bitmap に直接描く
            canvasImage = new Bitmap(canvasWidth, Math.Min(canvasHeight, 32766), PixelFormat.Format32bppArgb);

            // 背景色で塗りつぶす
            Graphics g = Graphics.FromImage(canvasImage);
            g.FillRectangle(new SolidBrush(SystemColors.Control), 0, 0, canvasImage.Width, canvasImage.Height);
            g.Dispose();
            // A split canvas has its base box and sub boxes sized and given bitmaps here, so
            // DrawCanvas can paint every band. An unsplit canvas is attached only after DrawCanvas
            // finishes without error or stop.
            if (canvasHeight > 32767)
            {
                pictureBoxBase.Width = canvasWidth;
                // 各ピクチャの Bitmap も 32766 まで（32767 ごとの最後の 1 行は表示しない）
                pictureBoxBase.Height = 32766;
                pictureBoxBase.Image = canvasImage;
                this.mCreateSubPictureBox(panelBrowse);
            }
        }
        /// <summary>
        /// キャンバスを描く
        /// </summary>
        /// <returns>true:正常終了, false:異常終了</returns>
        public bool DrawCanvas(ref bool bStopCreateData, Label labelStatus, PictureBox pictureBoxBase, Panel panelBrowse)
        {
            // 中止する？
            if (bStopCreateData)
            {
                return false;
            }
            // isError ends the row loop at the first tile that cannot be drawn. The result is true
            // only when no error occurred and no stop was requested.
            bool isError = false;

            // 描画モードを決定
            switch (cfgObj.Quality)
            {
                case 1:	// 画質優先
                    InterpolationMode = InterpolationMode.HighQualityBilinear;
                    CompositingQuality = CompositingQuality.HighQuality;
                    break;
                case 2:	// 速度優先
                    InterpolationMode = InterpolationMode.Default;
                    CompositingQuality = CompositingQuality.Default;
                    break;
                default:// 標準
                    InterpolationMode = InterpolationMode.HighQualityBilinear;
                    CompositingQuality = CompositingQuality.Default;
                    break;
            }

            // 描画先: 0 は canvasImage、n はサブピクチャ n の Bitmap（それぞれ 32767 ずつ）
            Graphics[] gs = new Graphics[subPictureBox.Count + 1];
            gs[0] = Graphics.FromImage(canvasImage);
            for (int k = 1; k < gs.Length; k++)
            {
                gs[k] = Graphics.FromImage(((PictureBox)subPictureBox[k - 1]).Image);
            }
            Point curPos;
            int num = 0;
            // Both margins are 2, which centres the 48×180 area in the 52×184 frame.
            int marginX = (FRAME_WIDTH - AREA_WIDTH) / 2;
            int marginY = (FRAME_HEIGHT - AREA_HEIGHT) / 2;

            // Tiles run right to left, then top to bottom. With canvasWidth 439, the seven columns
            // sit at x = 382, 320, … 10, and row r starts at y = 10 + 219r.
            curPos = new Point(canvasWidth - (FRAME_WIDTH + W_MARGIN / 2), H_MARGIN);
            // 描けない要素があれば、次の行に進まずに止める
            for (int i = 0; i < infoBlock.lines && !isError; i++)
            {
                // 行エリアを設定
                infoBlock.SetLineArea(i,
                    new Rectangle(
                        0 + W_MARGIN,
                        curPos.Y + (SUBFRAME_HEIGHT + SUB_H_MARGIN),
                        canvasImage.Width - W_MARGIN / 2,
                        FRAME_HEIGHT
                    ));

                for (int j = 0; j < infoBlock.cols; j++)
                {
                    // Every 100 tiles the status shows the percentage done and pending UI events
                    // run. bStopCreateData is passed by ref, so it is re-read after DoEvents and a
                    // handler can request a stop.
                    if ((num % 100) == 0)
                    {
                        labelStatus.Text = string.Format("処理中．．．{0}%", num * 100 / infoBlock.elementCount);
                        Application.DoEvents();
                        if (bStopCreateData)
                        {
                            break;
                        }
                    }
                    // 子供のエリアを設定
                    infoBlock.SetOneArea(i, j,
                        new Rectangle(
                            curPos.X,
                            curPos.Y + (SUBFRAME_HEIGHT + SUB_H_MARGIN),
                            FRAME_WIDTH,
                            FRAME_HEIGHT
                        ));
                    // 枠とデータを描画（境目にかかる要素は両方の Bitmap に描く）
                    bool bDrawn = true;
                    // Draws the tile into every band it overlaps, from the band holding its top to
                    // the band holding its bottom 209 px lower. Example: a tile at y 32700 goes
                    // into band 0 at y 32700 and into band 1 at y -67. The k < gs.Length test
                    // keeps it from addressing a band that has no bitmap.
                    for (int k = curPos.Y / 32767; bDrawn && k < gs.Length && k * 32767 < curPos.Y + SUBFRAME_HEIGHT + SUB_H_MARGIN + FRAME_HEIGHT; k++)
                    {
                        Point pos = new Point(curPos.X, curPos.Y - k * 32767);
                        this.mDrawFrame(num, pos, gs[k]);
                        bDrawn = this.mDrawOneData(num, gs[k],
                            pos.X + marginX,
                            pos.Y + (SUBFRAME_HEIGHT + SUB_H_MARGIN) + marginY);
                    }
                    if (!bDrawn)
                    {
                        msgObj.ShowError(2);
                        isError = true;
                        break;
                    }
                    num++;
                    // The last row may be partly empty, so the loop stops once elementCount tiles
                    // are drawn rather than reading past the element list.
                    if (num >= infoBlock.elementCount)
                    {
                        labelStatus.Text = msgObj.GetString(43);	// ブラウザを作成しました．．．
                        panelBrowse.Refresh();
                        Application.DoEvents();
                        break;
                    }
                    curPos.X -= FRAME_WIDTH + W_MARGIN;

                }
                curPos.X = canvasWidth - (FRAME_WIDTH + W_MARGIN / 2);
                curPos.Y += SUBFRAME_HEIGHT + SUB_H_MARGIN + FRAME_HEIGHT + H_MARGIN;
            }
            foreach (Graphics g in gs)
            {
                g.Dispose();
            }

            // エラーやキャンセルされていなければ描画を確定
            if (!isError && !bStopCreateData)
            {
                // A canvas taller than 32767 px is split. The base box shows rows 0 to 32766, and
                // sub boxes (made in CreateCanvas) show the rest.
                if (canvasHeight > 32767)
                {
                    // キャンバスの高さが32767以上なので分割が必要
                    panelBrowse.Refresh();
                    Application.DoEvents();
                }
                else
                {
                    pictureBoxBase.Width = canvasWidth;
                    pictureBoxBase.Height = canvasHeight;
                    pictureBoxBase.Image = canvasImage;
                }
            }
            if (isError || bStopCreateData)
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// 枠とサブフレームを描画する
        /// </summary>
        private void mDrawFrame(int index, Point pos, Graphics g)
        {
            // Tiles not yet done show their type string from the dataset in the first colours, and
            // done tiles show a fixed mark in the second colours. The text starts 18 px in and 4
            // px down from the strip, and the frame sits 25 px below pos.
            if (!infoBlock.elements[index].bDone)
            {
                g.DrawImageUnscaled(subframeImage1, pos.X, pos.Y);
                g.DrawString(DataControlBlock.GetMojiTypeString(infoBlock.elements[index].elIndex),
                    typeFont, typeBrush1, pos.X + FRAME_WIDTH / 2 - 8, pos.Y + 4);
            }
            else
            {
                g.DrawImageUnscaled(subframeImage2, pos.X, pos.Y);
                g.DrawString("済",
                    typeFont, typeBrush2, pos.X + FRAME_WIDTH / 2 - 8, pos.Y + 4);
            }
            g.InterpolationMode = InterpolationMode.Default;
            if (!infoBlock.elements[index].bDone)
            {
                g.DrawImageUnscaled(frameImage1, pos.X, pos.Y + SUBFRAME_HEIGHT + SUB_H_MARGIN);
            }
            else
            {
                g.DrawImageUnscaled(frameImage2, pos.X, pos.Y + SUBFRAME_HEIGHT + SUB_H_MARGIN);
            }
        }
        /// <summary>
        /// データを描画する
        /// </summary>
        private bool mDrawOneData(int index, Graphics g, int x, int y)
        {
            // Decodes one element and draws it at half size at (x, y) with its colour remap. On
            // out-of-range data or a drawing failure it shows the exception message and returns
            // false. finally always unpins the buffer and clears srcImage.
            GCHandle handle = default(GCHandle);
            try
            {
                // GetBuffer returns the whole backing array, which can be longer than the data, so
                // the range check uses Bmpset.Length.
                byte[] buffer = Bmpset.GetBuffer();
                long offset = (long)infoBlock.elements[index].imageOffset;
                int width = (int)DataControlBlock.dsh.ImageWidth;
                int height = infoBlock.elements[index].imageHeight;
                int stride = (int)DataControlBlock.dsh.ImageStride;
                if (!mIsImageInBuffer(offset, width, height, stride, Bmpset.Length))
                {
                    throw new ArgumentOutOfRangeException("imageOffset");
                }
                // Pinning keeps the array from moving while FromRgb565 reads it through a raw
                // pointer.
                handle = GCHandle.Alloc(buffer, GCHandleType.Pinned);
                IntPtr ip = handle.AddrOfPinnedObject() + (int)offset;
                srcImage = MyImageProc.FromRgb565(ip, width, height, stride);

                ImageAttributes ia;
                if (!infoBlock.elements[index].bDone)
                {
                    ia = this.imageAttr1;
                }
                else
                {
                    ia = this.imageAttr2;
                }

                srcImage.MakeTransparent(Color.White);
                // Below y 32767 the source is scaled straight onto the target. Farther down, it is
                // first scaled into its own bitmap filled with the element's background colour,
                // then copied unscaled.
                if (y > 32767)
                {
                    // ページ送りされる場合は生成サイズを半分に縮めないと描画に失敗する
                    Bitmap wImage = new Bitmap(srcImage.Width / 2, srcImage.Height / 2, PixelFormat.Format32bppArgb);
                    Graphics wG = Graphics.FromImage(wImage);
                    if (!infoBlock.elements[index].bDone)
                    {
                        wG.FillRectangle(new SolidBrush(Color.FromArgb(cfgObj.Color_MojiBack1)), 0, 0, wImage.Width, wImage.Height);
                    }
                    else
                    {
                        wG.FillRectangle(new SolidBrush(Color.FromArgb(cfgObj.Color_MojiBack2)), 0, 0, wImage.Width, wImage.Height);
                    }

                    wG.InterpolationMode = this.InterpolationMode;
                    wG.CompositingQuality = this.CompositingQuality;
                    wG.DrawImage(srcImage,
                                new Rectangle(0, 0, srcImage.Width / 2, srcImage.Height / 2),   // 描画する場所とサイズ
                                0, 0,	// 元画像の描画開始座標
                                srcImage.Width, srcImage.Height,	// 元画像の描画サイズ
                                GraphicsUnit.Pixel,
                                ia);
                    g.InterpolationMode = this.InterpolationMode;
                    g.CompositingQuality = this.CompositingQuality;
                    g.DrawImageUnscaled(wImage, x, y, wImage.Width, wImage.Height);
                    wG.Dispose();
                    wImage.Dispose();
                }
                else
                {
                    g.InterpolationMode = this.InterpolationMode;
                    g.CompositingQuality = this.CompositingQuality;
                    g.DrawImage(srcImage,
                        new Rectangle(x, y, srcImage.Width / 2, srcImage.Height / 2),   // 描画する場所とサイズ
                        0, 0,	// 元画像の描画開始座標
                        srcImage.Width, srcImage.Height,	// 元画像の描画サイズ
                        GraphicsUnit.Pixel,
                        ia);
                }
                srcImage.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return (false);
            }
            finally
            {
                // 描画に失敗した時も作った Bitmap を解放する
                if (srcImage != null)
                {
                    srcImage.Dispose();
                    srcImage = null;
                }
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
            return (true);
        }
        /// <summary>
        /// 画像データがバッファ内に収まっているか？
        /// </summary>
        private static bool mIsImageInBuffer(long offset, int width, int height, int stride, long length)
        {
            // The last row starts at offset + stride × (height - 1) and needs width × 2 bytes,
            // which must not pass length. Example: offset 100, width 96, stride 192 and height 360
            // end at 100 + 192 × 359 + 192 = 69220. Long arithmetic keeps this sum from
            // overflowing.
            if (offset < 0 || width <= 0 || height <= 0 || stride < width * 2L)
            {
                return false;
            }
            return offset + (long)stride * (height - 1) + width * 2L <= length;
        }
        /// <summary>
        /// サブピクチャを作る
        /// </summary>
        private void mCreateSubPictureBox(Panel panelBrowse)
        {
            // Adds one box per band after the first. Example: canvasHeight 70000 gives max 2 and
            // mod 4466, so box 1 sits at y 32767 with 32766 rows and box 2 at y 65534 with 4466
            // rows. An exact multiple of 32767 drops one box, and every remaining box gets 32766
            // rows.
            int max = canvasHeight / 32767;
            int mod = canvasHeight % 32767;

            if (mod == 0)
            {
                max--;
            }
            for (int i = 0; i < max; i++)
            {
                subPictureBox.Add(new PictureBox());
                int num = i + 1;
                PictureBox pb = (PictureBox)subPictureBox[i];
                pb.Name = string.Format("pictureBoxSub{0}", num);
                // Tag holds the band number n; CheckArea adds n × 32767 to a click's y when given
                // that id.
                pb.Tag = num;
                // Box n starts at 32767 * n in panel coordinates and holds the canvas from that
                // row down.
                pb.Location = new Point(0, 32767 * num);
                pb.TabStop = false;
                pb.Width = canvasWidth;
                if (i == (max - 1) && (mod != 0))
                {
                    pb.Height = mod;
                }
                else
                {
                    pb.Height = 32766;
                }
                pb.Image = new Bitmap(pb.Width, pb.Height, PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(pb.Image);
                g.FillRectangle(new SolidBrush(SystemColors.Control), 0, 0, pb.Width, pb.Height);
                g.Dispose();
                panelBrowse.Controls.Add(pb);
            }
        }
        /// <summary>
        /// 該当要素の描画を更新
        /// </summary>
        public bool ChangeStatus(PictureBox pictureBoxBase)
        {
            // Repaints the current tile in place. It reads rects[currentLine, currentCol + 1],
            // moves up 25 px to the label strip, and repaints only the band holding that top edge.
            // Example: pos.Y 40000 is band 1, so drawing happens at y 7233 in subPictureBox[0].
            int index = infoBlock.currentIndex;
            Point pos;
            PictureBox target;

            // ここのrectは観覧用エリア
            pos = new Point(
                infoBlock.rects[infoBlock.currentLine, infoBlock.currentCol + 1].X,
                infoBlock.rects[infoBlock.currentLine, infoBlock.currentCol + 1].Y);
            // 観覧用エリアの上にサブフレームがあるので調整する
            pos.Y -= SUBFRAME_HEIGHT + SUB_H_MARGIN;
            int marginX = (FRAME_WIDTH - AREA_WIDTH) / 2;
            int marginY = (FRAME_HEIGHT - AREA_HEIGHT) / 2;
            Point target_pos = pos;
            // 縦の長さが32767を超えているか？
            if (canvasHeight > 32767)
            {
                int divCount = target_pos.Y / 32767;
                if (divCount == 0)
                {
                    // ベースの32767
                    target = pictureBoxBase;
                }
                else
                {
                    // もう１枚追加
                    target = (PictureBox)subPictureBox[divCount - 1];
                    target_pos = new Point(pos.X, pos.Y - (32767 * divCount));
                }
            }
            else
            {
                target = pictureBoxBase;
            }
            Graphics g = Graphics.FromImage(target.Image);
            this.mDrawFrame(index, target_pos, g);
            if (!this.mDrawOneData(index, g,
                target_pos.X + marginX,
                target_pos.Y + (SUBFRAME_HEIGHT + SUB_H_MARGIN) + marginY))
            {
                g.Dispose();
                msgObj.ShowError(2);	// ガイドを表示できません．
                return (false);
            }
            g.Dispose();
            target.Refresh();
            return (true);
        }
        /// <summary>
        /// 全体の描画を更新
        /// </summary>
        public bool ChangeStatusAll(PictureBox pictureBoxBase)
        {
            // Repaints every tile with the same band choice as ChangeStatus. index = i × cols + j
            // matches the order in which DrawCanvas counted num, so each rectangle pairs with its
            // element. The first failure shows error 2 and returns false without refreshing the
            // boxes.
            int num = 0;
            int marginX = (FRAME_WIDTH - AREA_WIDTH) / 2;
            int marginY = (FRAME_HEIGHT - AREA_HEIGHT) / 2;

            for (int i = 0; i < infoBlock.lines; i++)
            {
                for (int j = 0; j < infoBlock.cols; j++)
                {
                    int index = i * infoBlock.cols + j;
                    PictureBox target;
                    Point pos = new Point(
                        infoBlock.rects[i, j + 1].X,
                        infoBlock.rects[i, j + 1].Y);
                    // 観覧用エリアの上にサブフレームがあるので調整する
                    pos.Y -= SUBFRAME_HEIGHT + SUB_H_MARGIN;

                    // 縦の長さが32767を超えているか？
                    Point target_pos = pos;
                    if (canvasHeight > 32767)
                    {
                        int divCount = target_pos.Y / 32767;
                        if (divCount == 0)
                        {
                            // ベースの32767
                            target = pictureBoxBase;
                        }
                        else
                        {
                            // もう１枚追加
                            target = (PictureBox)subPictureBox[divCount - 1];
                            target_pos = new Point(pos.X, pos.Y - (32767 * divCount));
                        }
                    }
                    else
                    {
                        target = pictureBoxBase;
                    }
                    Graphics g = Graphics.FromImage(target.Image);
                    this.mDrawFrame(index, target_pos, g);
                    if (!this.mDrawOneData(index, g,
                        target_pos.X + marginX,
                        target_pos.Y + (SUBFRAME_HEIGHT + SUB_H_MARGIN) + marginY))
                    {
                        g.Dispose();
                        msgObj.ShowError(2);	// ガイドを表示できません．
                        return (false);
                    }
                    g.Dispose();

                    num++;
                    if (num >= infoBlock.elementCount)
                    {
                        break;
                    }
                }
                if (num >= infoBlock.elementCount)
                {
                    break;
                }

                Application.DoEvents();
            }
            pictureBoxBase.Refresh();
            foreach (PictureBox item in subPictureBox)
            {
                item.Refresh();
            }
            return (true);
        }
        /// <summary>
        /// 保存場所を解放
        /// </summary>
        public void ClearPictureBox(PictureBox pictureBoxBase, Panel panelBrowse)
        {
            // Sub boxes are released only when the base box has an image, since CreateCanvas
            // creates them only after attaching one. Clearing AutoScrollMinSize removes any stale
            // scroll range.
            if (pictureBoxBase.Image != null)
            {
                this.mReleaseSubPictureBox(panelBrowse);
                pictureBoxBase.Image.Dispose();
                pictureBoxBase.Image = null;
            }
            pictureBoxBase.Width = 10;
            pictureBoxBase.Height = 10;
            panelBrowse.AutoScrollMinSize = Size.Empty;
        }
        /// <summary>
        /// サブピクチャを解放
        /// </summary>
        private void mReleaseSubPictureBox(Panel panelBrowse)
        {
            // Each box is detached from the panel before its bitmap and the box itself are
            // disposed, and the emptied list lets new bands start at index 0.
            foreach (PictureBox obj in this.subPictureBox)
            {
                panelBrowse.Controls.Remove(obj);
                if (obj.Image != null)
                {
                    obj.Image.Dispose();
                    obj.Image = null;
                }
                obj.Dispose();
            }
            subPictureBox.Clear();
        }
        /// <summary>
        /// OnClickで座標がどのエリアに含まれるか？
        /// </summary>
        public int CheckArea(int id, Point pos)
        {
            // id is the band of the clicked box: 0 for the base box and n for subPictureBox[n -
            // 1]. Ids outside that range return 0. Example: id 2 and y 100 become canvas y 65634.
            // The strip height plus its margin is passed on for the hit test.
            if (id < 0)
            {
                return (0);
            }
            if (id != 0 && id > subPictureBox.Count)
            {
                return (0);
            }
            Point checkPos = new Point(pos.X, (id * 32767 + pos.Y));
            return infoBlock.CheckArea(checkPos, SUBFRAME_HEIGHT + SUB_H_MARGIN, SUBFRAME_HEIGHT);
        }
    }
}

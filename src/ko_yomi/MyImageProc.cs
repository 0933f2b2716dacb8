using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using MyConfig;
using MyDATASet;

namespace ko_yomi
{
	/// <summary>
	/// Exports one element's image from the shared data buffer to a file.
	/// </summary>
	public class MyImageProc
	{
		/// <summary>
		/// コンストラクタ
		/// </summary>
		public MyImageProc()
		{
		}
        // Bitmapファイルに保存する
        public static bool SaveToBmp(DSControl cb, int elIndex, MemoryStream bitImage, string filename)
        {
            // An element index outside 0 to Elements - 1, null inputs or an empty name all return
            // false before any file is touched.
            if (cb == null || elIndex < 0 || elIndex >= cb.dsh.Elements || bitImage == null || filename.Length == 0)
            {
                return (false);
            }

            DSElement el = (DSElement)cb.Elements[elIndex];
            GCHandle handle = default(GCHandle);
            try
            {
                IntPtr ip = PinImage(cb, el, bitImage, ref handle);
                Bitmap srcImage = new Bitmap(
                                        (int)cb.dsh.ImageWidth,
                                        el.ImageHeight,
                                        (int)cb.dsh.ImageStride,
                                        PixelFormat.Format16bppRgb565 ,
                                        ip);
                // The 16-bit source is written as is, with no colour remap or scaling.
                FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                srcImage.SetResolution(96, 96);
                srcImage.Save(fs, ImageFormat.Bmp);
                fs.Close();
                srcImage.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return (false);
            }
            finally
            {
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
            return (true);
        }

        // 画像データの範囲を確認してバッファを固定する
        private static IntPtr PinImage(DSControl cb, DSElement el, MemoryStream bitImage, ref GCHandle handle)
        {
            long offset = (long)el.ImageOffset;
            int width = (int)cb.dsh.ImageWidth;
            int height = el.ImageHeight;
            int stride = (int)cb.dsh.ImageStride;
            // The same bounds rule as MyDrawing.mIsImageInBuffer. Throwing happens before pinning,
            // so the caller's handle stays unallocated.
            if (offset < 0 || width <= 0 || height <= 0 || stride < width * 2L ||
                offset + (long)stride * (height - 1) + width * 2L > bitImage.Length)
            {
                throw new ArgumentOutOfRangeException("ImageOffset");
            }
            // The pin is released by the caller's finally block after the Bitmap using this
            // pointer is disposed.
            handle = GCHandle.Alloc(bitImage.GetBuffer(), GCHandleType.Pinned);
            return handle.AddrOfPinnedObject() + (int)offset;
        }

        // PNGファイルに保存する
        public static bool SaveToPng(DSControl cb, int elIndex, MemoryStream bitImage, ConfigSetting cfgObj, MyDrawing drwObj, string filename)
        {
            if (cb == null || elIndex < 0 || elIndex >= cb.dsh.Elements || bitImage == null || filename.Length == 0)
            {
                return (false);
            }

            DSElement el = (DSElement)cb.Elements[elIndex];
            GCHandle handle = default(GCHandle);
            try
            {
                IntPtr ip = PinImage(cb, el, bitImage, ref handle);
                Bitmap srcImage = new Bitmap(
                                        (int)cb.dsh.ImageWidth,
                                        el.ImageHeight,
                                        (int)cb.dsh.ImageStride,
                                        PixelFormat.Format16bppRgb565,
                                        ip);
                srcImage.MakeTransparent(Color.White);

                // The output is one 48 x 180 cell image: the background colour, with the half-size
                // image drawn over it.
                Bitmap targetImage = new Bitmap(
                                        MyDrawing.AREA_WIDTH,
                                        MyDrawing.AREA_HEIGHT,
                                        PixelFormat.Format32bppArgb);
                Graphics g = Graphics.FromImage(targetImage);
                ImageAttributes ia;
                // Mark 0 uses the not-done colours. Any other mark uses the done colours.
                if (el.Mark == 0)
                {
                    g.FillRectangle(
                        new SolidBrush(Color.FromArgb(cfgObj.Color_MojiBack1)),
                        0, 0, targetImage.Width, targetImage.Height);
                    ia = drwObj.imageAttr1;
                }
                else
                {
                    g.FillRectangle(
                        new SolidBrush(Color.FromArgb(cfgObj.Color_MojiBack2)),
                        0, 0, targetImage.Width, targetImage.Height);
                    ia = drwObj.imageAttr2;
                }
                g.InterpolationMode = drwObj.InterpolationMode;
                g.CompositingQuality = drwObj.CompositingQuality;
                g.DrawImage(srcImage,
                    new Rectangle(
                    0, 0, 
                    srcImage.Width / 2, srcImage.Height / 2),   // 描画する場所とサイズ
                    0, 0,	// 元画像の描画開始座標
                    srcImage.Width, srcImage.Height,	// 元画像の描画サイズ
                    GraphicsUnit.Pixel,
                    ia);
                srcImage.Dispose();
                FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                targetImage.SetResolution(96, 96);
                targetImage.Save(fs, ImageFormat.Png);
                fs.Close();
                g.Dispose();
                targetImage.Dispose();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return (false);
            }
            finally
            {
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
            return (true);
        }
    }
}

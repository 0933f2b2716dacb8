/*
 * Decodes an element's RGB565 pixels from the shared memory buffer into a 32-bit bitmap and saves
 * it, either unchanged as a BMP or as a recoloured, half-size PNG tile. Each save checks the
 * element index, then PinImage range-checks the pixel block and pins the buffer, FromRgb565
 * converts it, and finally releases the pin. SaveToPng relies on a MyDrawing whose
 * CreateFrameImage has run, because it reuses that object's colour remaps and scaling modes.
 */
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
            // A missing dataset or buffer, a bad index or an empty file name returns false before
            // anything is opened. Later failures show the exception message and also return false.
            if (cb == null || elIndex < 0 || elIndex >= cb.dsh.Elements || bitImage == null || filename.Length == 0)
            {
                return (false);
            }

            DSElement el = (DSElement)cb.Elements[elIndex];
            GCHandle handle = default(GCHandle);
            try
            {
                // PinImage fills handle, so finally can unpin the buffer even when decoding or
                // writing fails.
                IntPtr ip = PinImage(cb, el, bitImage, ref handle);
                // The source is written as is, with no colour remap or scaling.
                // 保存に失敗した時もファイルと Bitmap を閉じる
                using (Bitmap srcImage = FromRgb565(ip, (int)cb.dsh.ImageWidth, el.ImageHeight, (int)cb.dsh.ImageStride))
                using (FileStream fs = new FileStream(filename, FileMode.Create, FileAccess.Write))
                {
                    srcImage.SetResolution(96, 96);
                    srcImage.Save(fs, ImageFormat.Bmp);
                }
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

        // RGB565 の画像データから Format32bppArgb の Bitmap を作る。
        // libgdiplus (Mono) は Format16bppRgb565 の Bitmap を描画・変換・BMP 保存できないため、
        // 32 bpp に写してから使う。範囲の確認 (mIsImageInBuffer / PinImage) は呼び出し側で済んでいること。
        public static Bitmap FromRgb565(IntPtr ip, int width, int height, int stride)
        {
            // Pixel i is at row i / width and column i % width, rows are stride bytes apart and
            // each pixel takes 2 bytes. Each field is scaled to 0–255 with integer division.
            // Example: 0x8410 has red 16, green 32 and blue 16, and becomes (131, 129, 131) with
            // alpha 255.
            int[] argb = new int[width * height];
            for (int i = 0; i < argb.Length; i++)
            {
                // The ushort cast stops the top bit from sign-extending, so the red shift gives 0
                // to 31.
                int c = (ushort)Marshal.ReadInt16(ip, i / width * stride + i % width * 2);
                argb[i] = Color.FromArgb((c >> 11) * 255 / 31, (c >> 5 & 63) * 255 / 63, (c & 31) * 255 / 31).ToArgb();
            }
            Bitmap bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
            BitmapData bd = bmp.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
            Marshal.Copy(argb, 0, bd.Scan0, argb.Length);   // 32 bpp なので 1 行は width * 4 バイトで詰まっている
            bmp.UnlockBits(bd);
            return bmp;
        }

        // 画像データの範囲を確認してバッファを固定する
        private static IntPtr PinImage(DSControl cb, DSElement el, MemoryStream bitImage, ref GCHandle handle)
        {
            // Applies the same range rule as MyDrawing.mIsImageInBuffer. It throws before pinning,
            // so on failure the caller's handle stays unallocated.
            long offset = (long)el.ImageOffset;
            int width = (int)cb.dsh.ImageWidth;
            int height = el.ImageHeight;
            int stride = (int)cb.dsh.ImageStride;
            if (offset < 0 || width <= 0 || height <= 0 || stride < width * 2L ||
                offset + (long)stride * (height - 1) + width * 2L > bitImage.Length)
            {
                throw new ArgumentOutOfRangeException("ImageOffset");
            }
            // The caller owns the handle and must free it. The returned pointer is usable only
            // while the buffer stays pinned.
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
            // 成功した時も途中で失敗した時も finally で閉じる
            Bitmap srcImage = null;
            Bitmap targetImage = null;
            Graphics g = null;
            FileStream fs = null;
            try
            {
                IntPtr ip = PinImage(cb, el, bitImage, ref handle);
                srcImage = FromRgb565(ip, (int)cb.dsh.ImageWidth, el.ImageHeight, (int)cb.dsh.ImageStride);
                srcImage.MakeTransparent(Color.White);

                // The output is the 48×180 image area, with the source drawn at half size from its
                // top-left. Anything beyond the area is cut off, and uncovered pixels keep the
                // background colour.
                targetImage = new Bitmap(
                                        MyDrawing.AREA_WIDTH,
                                        MyDrawing.AREA_HEIGHT,
                                        PixelFormat.Format32bppArgb);
                g = Graphics.FromImage(targetImage);
                ImageAttributes ia;
                // Mark 0 selects the not-done colours and remap, and any other value selects the
                // done ones.
                if (el.Mark == 0)
                {
                    using (SolidBrush br = new SolidBrush(Color.FromArgb(cfgObj.Color_MojiBack1)))
                        g.FillRectangle(br, 0, 0, targetImage.Width, targetImage.Height);
                    ia = drwObj.imageAttr1;
                }
                else
                {
                    using (SolidBrush br = new SolidBrush(Color.FromArgb(cfgObj.Color_MojiBack2)))
                        g.FillRectangle(br, 0, 0, targetImage.Width, targetImage.Height);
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
                fs = new FileStream(filename, FileMode.Create, FileAccess.Write);
                targetImage.SetResolution(96, 96);
                targetImage.Save(fs, ImageFormat.Png);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                return (false);
            }
            finally
            {
                // Resources are closed in reverse order of creation, whether or not the save
                // succeeded.
                if (fs != null) fs.Close();
                if (g != null) g.Dispose();
                if (targetImage != null) targetImage.Dispose();
                if (srcImage != null) srcImage.Dispose();
                if (handle.IsAllocated)
                {
                    handle.Free();
                }
            }
            return (true);
        }
    }
}

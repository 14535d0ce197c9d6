/*
 * Resizes bitmaps in three ways. StretchBitmap scales through GDI+ drawing, FastShrinkBitmap picks
 * one source pixel per target pixel, and ShrinkBitmap averages a block of source pixels and
 * outputs gray. Each returns a new bitmap that the caller disposes, and the file overload loads,
 * stretches and saves in one step.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace Quavazo.Service
{
    public class ImageUtilities
    {
        public static Bitmap StretchBitmap(Bitmap bm, int width, int height)
        {
            Bitmap retbm = new Bitmap(width, height);
            using (Graphics g = Graphics.FromImage(retbm))
            {
                g.DrawImage(bm, 0, 0, width, height);
            }
            return retbm;
        }

        /// <summary>
        /// Any exception, from a missing file to a failed save, is swallowed into false; the output
        /// is JPEG whatever extension destFile has.
        /// </summary>
        public static bool StretchBitmap(string srcFile, string destFile, int width, int height)
        {
            try
            {
                using (Image image = Image.FromFile(srcFile))
                using (Bitmap bm = new Bitmap(image))
                using (Bitmap newbm = StretchBitmap(bm, width, height))
                    newbm.Save(destFile, ImageFormat.Jpeg);
            }
            catch
            {
                return false;
            }

            return true;
        }

        public static Bitmap FastShrinkBitmap(Bitmap bm, int width, int height)
        {
            int sw = bm.Width;
            int sh = bm.Height;
            Bitmap retbm = new Bitmap(width, height);
            for (int x = width - 1;x >= 0;x--)
            {
                for (int y = height - 1;y >= 0;y--)
                {
                    // Picks the nearest source pixel by integer division; with sw 100 and width
                    // 40, x 39 reads column 97.
                    retbm.SetPixel(x, y, bm.GetPixel(x * sw / width, y * sh / height));
                }
            }
            return retbm;
        }

        public static Bitmap ShrinkBitmap(Bitmap bm, int width, int height)
        {
            int sw = bm.Width;
            int sh = bm.Height;
            Bitmap retbm = new Bitmap(width, height);
            for (int x = width - 1; x >= 0; x--)
            {
                for (int y = height - 1; y >= 0; y--)
                {
                    int r = 0, g = 0, b = 0, counter = 0;
                    // The block for x spans source columns from x*sw/width up to but not including
                    // (x+1)*sw/width; with sw 100 and width 40, x 0 covers columns 0 to 1 and x 1
                    // covers 2 to 4. If width exceeds sw a block can be empty, leaving counter 0,
                    // and the later division throws.
                    for (int dx = x * sw / width; dx < (x + 1) * sw / width; dx ++)
                    {
                        for (int dy = y * sh / height; dy < (y + 1) * sh / height; dy ++)
                        {
                            counter ++;
                            Color c = bm.GetPixel(dx, dy);
                            r += c.R;
                            g += c.G;
                            b += c.B;
                        }
                    }
                    // Weights the channel sums 3:6:1 and divides by the pixel count, reusing
                    // counter as the gray level; one pure red pixel gives 765 / 10 = 76.
                    counter = (r * 3 + g * 6 + b) / 10 / counter;
                    retbm.SetPixel(x, y, Color.FromArgb(counter, counter, counter));
                }
            }
            return retbm;
        }
    }
}

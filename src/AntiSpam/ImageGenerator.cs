/*
 * Renders a string as a distorted black-on-white bitmap. Each character is drawn alone on a
 * scratch bitmap, then copied onto its own equal-width column of the output through a random
 * three-point mapping that skews it. Short random strokes are then scattered over the image. The
 * font is built in the constructor and freed by Dispose. CharLean scales the skew and NoiseLineLen
 * the stroke size.
 */
using System;
using System.Drawing;

namespace Quavazo.AntiSpam
{
    public class ImageGenerator:IDisposable
    {
        private Font font;
        private Size imageSize;
        private float height;
        private float lean=1.0f;
        private int len=6;
        public ImageGenerator(Size imageSize)
        {
            this.imageSize = imageSize;
            height = this.imageSize.Height;

            FontFamily ff = new FontFamily(System.Drawing.Text.GenericFontFamilies.Monospace);
            // Scales the size by em height over line spacing, so the font's line spacing, rather
            // than its em, tracks the image height.
            font = new Font(ff, height * ff.GetEmHeight(FontStyle.Bold) / ff.GetLineSpacing(FontStyle.Bold), FontStyle.Bold);
        }

        public float CharLean
        {
            get { return lean; }
            set { lean = value; }
        }

        public int NoiseLineLen
        {
            get { return len; }
            set { len = value; }
        }


        public Size ImageSize
        {
            get { return imageSize; }
        }

        public Image Generate(string text)
        {
            Random rnd = new Random();
            System.Drawing.Bitmap img = new Bitmap(imageSize.Width, imageSize.Height);
            Bitmap src = new Bitmap(imageSize.Width, imageSize.Height);
            Graphics gImg = Graphics.FromImage(img);
            Graphics gSrc = Graphics.FromImage(src);
            gImg.Clear(Color.White);
            // Columns are equal, so width 120 and six characters give stepx 20. Empty text gives
            // float infinity here, the loop never runs, and only noise is drawn.
            float stepx = (float)imageSize.Width / text.Length;
            
            for (int i = 0; i < text.Length; i++)
            {

                float x1 = i * stepx;
                // With stepx 20, x2 falls in [x1, x1+4) and x3 in (x1+16, x1+20], while y1 and y2
                // keep to the top and bottom fifths of the height.
                float x2 = (float)(x1 + rnd.NextDouble() * stepx / 5);
                float x3 = (float)(x1 + stepx - rnd.NextDouble() * stepx / 5);
                float y1 = (float)(rnd.NextDouble() * height / 5);
                float y2 = (float)(height - rnd.NextDouble() * height / 5);
                float wave=(float)rnd.NextDouble();
                PointF[] pa;
                // The points are the upper-left, upper-right and lower-left destination corners,
                // and each branch shifts corners by a fraction of the span times lean; for example
                // lean 1, wave 0.7 and x3-x2 of 14 move the upper-left corner 2.8 px right.
                if (wave > 0.5)
                {
                    float wave2 = (y2 - y1) * (wave - 0.5f) * lean;
                    wave = (x3 - x2) * (wave - 0.5f) * lean;
                    pa = new PointF[] { 
                        new PointF(x2+wave,y1),
                        new PointF(x3,y1+wave2),
                        new PointF(x2,y2-wave2)};
                }
                else
                {
                    float wave2 = (y2 - y1) *  wave * lean;
                    wave = (x3 - x2) * wave * lean;
                    pa = new PointF[] { 
                        new PointF(x2,y1+wave2),
                        new PointF(x3-wave,y1),
                        new PointF(x2+wave,y2)};
                }
                gSrc.Clear(Color.White);
                string sChar = text.Substring(i, 1);
                // The typographic format gives a tight box, which serves as the source rectangle
                // at the origin where the glyph is drawn.
                SizeF sf = gSrc.MeasureString(sChar, font,int.MaxValue,StringFormat.GenericTypographic);
                gSrc.DrawString(sChar, font, Brushes.Black, 0, 0, StringFormat.GenericTypographic);
                gImg.DrawImage(src, pa, new RectangleF(new PointF(0, 0), sf), GraphicsUnit.Pixel);
            }

            int width = imageSize.Width;
            int max = width * imageSize.Height;
            // One stroke is drawn per 32 pixels, so 120 by 40 gives 4800 pixels and 150 strokes.
            for (int i = max>>5; i > 0; i--)
            {
                int val=rnd.Next(max);
                Point p=new Point(val%width,val/width);
                // val splits into column and row offsets starting at -len/2, so len 6 gives
                // offsets from -3 to 2. A len of 0 makes val%len throw DivideByZeroException.
                val=rnd.Next(len*len);
                Point p2=new Point(p.X+val%len-len/2,p.Y+val/len-len/2);
                gImg.DrawLine(Pens.Black,p,p2);
            }

            // The returned bitmap stays undisposed and belongs to the caller.
            gImg.Dispose(); 
            src.Dispose();
            gSrc.Dispose();
            return img;
        }

        #region IDisposable 成员

        public void Dispose()
        {
            font.Dispose();
        }

        #endregion
    }
}

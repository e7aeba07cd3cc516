/*
 * Scales a bitmap to a requested size by drawing the whole source onto a new 24-bit RGB bitmap.
 */
using System.Drawing;
using System.Drawing.Imaging;

namespace EditStyleLib
{
    class ImageUtil{
        
        public static  Bitmap imageResize(Bitmap srcImage, int width, int height)
        {
            Bitmap destImage = new Bitmap(width, height,PixelFormat.Format24bppRgb);
            destImage.MakeTransparent();
            Graphics g = Graphics.FromImage(destImage);
            Rectangle destRect = new Rectangle(0, 0, width, height);
            Rectangle srcRect = new Rectangle(0, 0, srcImage.Width, srcImage.Height);
            // Maps the full source onto the full target, so the aspect ratio changes unless the
            // caller's width and height keep it.
            g.DrawImage(srcImage, destRect, srcRect, GraphicsUnit.Pixel);
            g.Dispose();
            return destImage;

        }
    }
}

/*
 * Copies the keyboard control's drawn pixels into a bitmap and crops it to the candidate and key
 * panel area. It also zips or extracts whole directories with SharpZipLib's FastZip and resizes
 * images. The Win32 functions are imported through P/Invoke, and CaptureScreen calls BitBlt
 * directly on device contexts taken from GDI+ Graphics objects.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Runtime.InteropServices;
using ICSharpCode.SharpZipLib.Zip;

namespace BiSkinTool
{ 
    internal class BackEdit
    {

        [DllImport("gdi32.dll")]
        static extern bool BitBlt(IntPtr hdcDest, int nXDest, int nYDest, int nWidth, int nHeight, IntPtr hdcSrc, int nXSrc, int nYSrc, int dwRop);
        [DllImport("User32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hwnd);
        [DllImport("gdi32.dll")]
        static extern IntPtr CreateCompatibleDC(IntPtr hdc);
        [DllImport("gdi32.dll")]
        static extern IntPtr CreateCompatibleBitmap(IntPtr hdc, int nWidth, int nHeight);
        [DllImport("gdi32.dll")]
        static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgdiobj);
        [DllImport("gdi32.dll")]
        static extern bool DeleteObject(IntPtr hObject);
        [DllImport("User32.dll")]
        private static extern bool PrintWindow(IntPtr hwnd, IntPtr hdcBlt, int nFlags);

        [DllImport("User32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("User32.dll")]
        static extern bool ScreenToClient(IntPtr hWnd, ref LPPOINT lpPoint);

        [DllImport("User32.dll")]
        static extern bool ClientToScreen(IntPtr hWnd, ref LPPOINT lpPoint);

        /// <summary>
        /// Mirrors the Win32 POINT layout, with x before y, so it can be passed by ref to
        /// ScreenToClient and ClientToScreen.
        /// </summary>
        public struct LPPOINT
        {
            public int x;
            public int y;
        }

        public static Image CaptureScreen(BiIniOPProxy proxy)
        {
            proxy.BiKeyboardControl.InitKeyboard(false);
            Image img = null;
            Graphics g1 = proxy.BiKeyboardControl.CreateGraphics();
            Rectangle rectScreen = new Rectangle(0, 0, proxy.BiKeyboardControl.Width,proxy.BiKeyboardControl.Height);
            // The bitmap takes the control's full size and the resolution of the control's
            // Graphics, so the blit below fills it exactly.
            img = new Bitmap(rectScreen.Width, rectScreen.Height, g1);
            Graphics g2 = Graphics.FromImage(img);//from bitmap建立对应于bmp的graph对象
            IntPtr dc1 = g1.GetHdc();
            IntPtr dc2 = g2.GetHdc();
            // Both HDCs must be released before either Graphics object is used again or disposed,
            // which is why the release calls follow straight after the copy.
            BitBlt(dc2, 0, 0, rectScreen.Width, rectScreen.Height, dc1, 0, 0, (int)CopyPixelOperation.SourceCopy);
            g1.ReleaseHdc(dc1);
            g2.ReleaseHdc(dc2);

            BiKeyBoardCantainer container = proxy.BiKeyboardControl.BiKeyBoardCantainer;
            int x, y, width, height;
            Bitmap bitmap;
            x = container.CandPan.Bounds.X;
            y = container.CandPan.Bounds.Y;
            width = container.CandPan.Width;
            // The crop starts at the candidate panel's top-left and adds the key panel's height to
            // its own, e.g. 40 + 200 gives 240.
            height = container.CandPan.Height + container.keyPan.Height;
            bitmap = BiUtil.GetPart(img, 0, 0, width, height, x, y);
            // The temporary Graphics objects and the full capture are disposed here, and only the
            // cropped bitmap is returned.
            g1.Dispose();
            g2.Dispose();
            img.Dispose();

            return bitmap;
        }


        /// <summary>
        /// Recursively packs everything under src into the archive at dest, keeps empty folders,
        /// and applies no file filter.
        /// </summary>
        public static void ZipDir(string src, string dest)
        {
            FastZip fastZip = new FastZip();
            fastZip.CreateEmptyDirectories = true;
            fastZip.CreateZip(dest, src, true, "");
        }

        /// <summary>
        /// Unpacks every entry into targetDirectory and recreates empty folders.
        /// </summary>
        public static void ExtractZip(string zipFileName, string targetDirectory)
        {
            FastZip fastZip = new FastZip();
            fastZip.CreateEmptyDirectories = true;
            fastZip.ExtractZip(zipFileName, targetDirectory, "");
        }

        public static Image ImgResize(Image iImage, Size size)
        {
            try
            {
                // The scaled copy is copied again into a second Bitmap, so the returned image does
                // not depend on the first one, which is then disposed.
                Image image = new Bitmap(iImage, size.Width, size.Height);
                Image image1 = new Bitmap(image);
                image.Dispose();
                return image1;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}

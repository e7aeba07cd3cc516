/*
 * Drives the picture packer form through its private fields and its merge handler, then reads the
 * written .til file back to see where each input picture was placed and how large the merged
 * picture is.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BiSkinTool;
using Xunit;

namespace BiSkinTool.Tests
{
    public class DialogTests
    {
        [Fact]
        public void MergedPicturesAreReadBackAtTheirRectangles()
        {
            string dir = Path.GetTempPath() + "biskin-merge-" + System.Guid.NewGuid().ToString("N");
            Directory.CreateDirectory(dir);
            ImgPackerForm form = new ImgPackerForm();
            // The three pictures are stacked top to bottom at x=0, at y offsets 0, 20 and 30. The
            // merged picture is as wide as the widest one (30) and as tall as their sum
            // (20+10+5=35).
            foreach (Size size in new[] { new Size(10, 20), new Size(30, 10), new Size(5, 5) })
            {
                string file = dir + "/" + size.Width + "x" + size.Height + ".png";
                using (FileStream fs = new FileStream(file, FileMode.Create))
                {
                    new Bitmap(size.Width, size.Height).Save(fs, ImageFormat.Png);
                }
                Skin.Get<ListBox>(form, "_files").Items.Add(file);
            }
            Skin.Get<TextBox>(form, "_folder").Text = dir + "\\out";
            Skin.Get<TextBox>(form, "_name").Text = "merged";
            // The timer closes the modal window shown after the merge so that the handler call can
            // return.
            Skin.PressOkOnNextMessageBox();
            Skin.Call(form, "OnMergeClick", form, System.EventArgs.Empty);

            int alpha;
            string name;
            Image image;
            List<BiImgSlice> read = BiImgSlice.LoadSlices(dir + "\\out\\merged.til", true, out alpha, out name, out image);
            Assert.Equal(new Size(30, 35), image.Size);
            Assert.Equal(new[] { new Rectangle(0, 0, 10, 20), new Rectangle(0, 20, 30, 10), new Rectangle(0, 30, 5, 5) },
                read.ConvertAll(s => s.srcRect).ToArray());
        }
    }
}

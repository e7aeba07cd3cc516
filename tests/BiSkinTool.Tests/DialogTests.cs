using System.Collections.Generic;
using System.Drawing;
using System.IO;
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
            List<ImgSliceInfo> slices = new List<ImgSliceInfo>();
            foreach (Size size in new[] { new Size(10, 20), new Size(30, 10), new Size(5, 5) })
            {
                ImgSliceInfo slice = new ImgSliceInfo();
                slice.img = new Bitmap(size.Width, size.Height);
                slice.imgIndex = slices.Count;
                slices.Add(slice);
            }
            new ImgPacker(null).ImportImgInfoList(slices, dir, "merged");

            int alpha;
            string name;
            Image image;
            List<BiImgSlice> read = BiImgSlice.LoadSlices(dir + "\\merged.til", true, out alpha, out name, out image);
            Assert.Equal(new Size(30, 35), image.Size);
            Assert.Equal(new[] { new Rectangle(0, 0, 10, 20), new Rectangle(0, 20, 30, 10), new Rectangle(0, 30, 5, 5) },
                read.ConvertAll(s => s.srcRect).ToArray());
        }
    }
}

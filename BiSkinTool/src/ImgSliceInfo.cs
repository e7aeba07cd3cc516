/*
 * Holds one slice's image and its packing data: its size as a PngRect, its place on the sheet, the
 * inner and source rectangles used for INNER_RECT, and five scale factors written to the .til.
 */
using System;
using System.Drawing;
using BiSkinTool.PackingRect;

namespace BiSkinTool
{
    public class ImgSliceInfo
    {        
        //rect大小、图片宽、高相同
        public PngRect rect;
        //生成的包含所有Rect的图片上的位置,以左上角为坐标零点
        public PackPoint startPoint;
        //rect_inner
        public Rectangle innerRect;
        //如果Image的size和rect不同，计算填充图片
        public Rectangle srcRect;
        //名字
        public String name;


        public int imgIndex;


        public String refSliceNameNormal;
        public BiImgSlice sliceNormal;

        public Image img;

        public bool determined;

        //控件绑定的唯一ID
        public int item_id;  

        public double[] ScaleFactor;

        public ImgSliceInfo()
        {
            // All five scale factors start at 1.
            ScaleFactor = new double[] { 1, 1, 1, 1, 1};
        }
    }
}

/*
 * Records a slice's width and height and, once placed, its start and stop points, where stop is
 * start plus the size. setStartP must run before getStopP or contains return anything useful;
 * until then both points are null and contains returns false. sortPngRects orders a list with the
 * tallest first.
 */
using System.Collections.Generic;
using System.Drawing;

namespace BiSkinTool.PackingRect
{
    public class PngRect
    {

        //高度
        private int mHeight;
        //宽度
        private int mWidth;
        //起始位置坐标点
        private PackPoint mStartP;
        //终点位置 
        private PackPoint mStopP;
        //图片
        private Image mBitmap;

        //构造方法,根据一个图片创建一个矩形
        public PngRect(int width, int height, Image bitmap)
        {
            // The width and height are fixed here and are not read from the bitmap, which may be
            // null.
            mWidth = width;
            mHeight = height;
            mBitmap = bitmap;
        }

        //获取图片宽度
        public int getWidth()
        {
            return mWidth;
        }

        //获取图片高度
        public int getHeight()
        {
            return mHeight;
        }

        //设置起始坐标
        public void setStartP(PackPoint p)
        {
            mStartP = p;
            // The stop point is exclusive: a 10x20 rect started at (5,5) stops at (15,25).
            mStopP = new PackPoint(p.getX() + mWidth, p.getY() + mHeight);
        }

        //获取起始坐标点
        public PackPoint getStartP()
        {
            return mStartP;
        }

        //获取结束坐标点
        public PackPoint getStopP()
        {
            return mStopP;
        }

        //获取该矩形包含的图片
        public Image getBitmap()
        {
            return mBitmap;
        }

        //判断一个点是否在该矩形内
        public bool contains(PackPoint p)
        {
            if (mStartP == null)
            {
                return false;
            }

            int x = p.getX();
            int y = p.getY();
            // Start is inclusive and stop exclusive, so the start corner and the left and top
            // edges are inside.
            if (x >= mStartP.getX() && x < mStopP.getX() && y >= mStartP.getY() && y < mStopP.getY())
            {
                return true;
            }
            return false;
        }

        //对矩形从大到小进行排序
        public static void sortPngRects(List<PngRect> pngs)
        {
            // Selection sort by height alone, tallest first, with no width tie-break. Equal
            // heights can swap order: heights 5, 5, 9 become 9, 5, 5 with the two 5s exchanged.
            for (int i = 0; i < pngs.Count; i++)
            {
                PngRect maxPng = pngs[i];
                PngRect temp = pngs[i];
                PngRect rect;
                int index = i;
                for (int j = i + 1; j < pngs.Count; j++)
                {
                    rect = pngs[j];

                    if (rect.getHeight() > maxPng.getHeight())
                    {
                        maxPng = rect;
                        index = j;
                    }
                }

                if (index != i)
                {
                    pngs[i] = maxPng;
                    pngs[index] = temp;
                }
            }
        }
    }
}

/*
 * Places slices in a width by height area using a corner-based first fit. The three-argument
 * constructor places them in list order, each at the first corner where it stays inside the bounds
 * and overlaps no placed slice. Each placement replaces its corner with new ones at the slice's
 * right and bottom edges, and sortCorners then prunes the corners and orders them by X. If any
 * slice fails, width and height become 0, so getArea is 0; otherwise they shrink to the furthest
 * stop point. Each slice's rect start point is set in place.
 */
using System.Collections.Generic;
using System.Drawing;

namespace BiSkinTool.PackingRect
{
    public class PackingRect
    {

        //记录矩形块的宽度和高度
        private int mWidth;
        private int mHeight;
        /// <summary>
        /// Candidate top-left positions for the next slice, kept ordered by X by sortCorners.
        /// </summary>
        public List<Corner> corners = new List<Corner>();
        /// <summary>
        /// Stays null until the first slice is placed; putIn uses that null to choose the
        /// first-slice path.
        /// </summary>
        public List<ImgSliceInfo> pngs;

        //记录碰撞中的矩形
        public List<ImgSliceInfo> mPngs;

        //构造函数
        public PackingRect(int height)
        {
            // The width is left at int.MaxValue, so this area has no horizontal limit.
            mHeight = height;
            mWidth = int.MaxValue;
        }

        public PackingRect(int width, int height)
        {
            mHeight = height;
            mWidth = width;
        }

        //创建矩形，并碰撞获取resultPngs
        public PackingRect(int width, int height, List<ImgSliceInfo> prs)
        {

            mWidth = width;
            mHeight = height;
            mPngs = prs;
            //碰撞
            ImgSliceInfo png;
            bool success = true;
            // Stops at the first slice that does not fit. Slices placed before it keep the start
            // points set here.
            for (int i = 0; i < mPngs.Count && success != false; i++)
            {
                png = mPngs[i];
                success = success && putIn(png);
            }

            if (!success)
            {
                // A zero size marks failure to callers that test getArea() > 0.
                mWidth = 0;
                mHeight = 0;
                return;
            }

            //碰撞完成，去掉多余的空白，缩减为最小矩形
            int tempWidth = 0;
            int tempHeight = 0;
            // With an empty slice list no slice is placed and pngs stays null, so this loop
            // throws.
            for (int i = 0; i < pngs.Count; i++)
            {
                png = pngs[i];
                // Shrinks the area to the bounding box measured from the origin. Slices stopping
                // at x = 40 and x = 25 give a width of 40.
                tempWidth = (tempWidth < png.rect.getStopP().getX()) ? png.rect.getStopP().getX() : tempWidth;
                tempHeight = (tempHeight < png.rect.getStopP().getY()) ? png.rect.getStopP().getY() : tempHeight;
            }

            mWidth = tempWidth;
            mHeight = tempHeight;
        }

        //获得矩形面积
        public int getArea()
        {
            return mWidth * mHeight;
        }

        //获得宽度值
        public int getWidth()
        {
            return mWidth;
        }

        //设置宽度值
        public void setWidth(int width)
        {
            this.mWidth = width;
        }

        //获得高度值
        public int getHeight()
        {
            return this.mHeight;
        }

        //设置高度值
        public void setHeight(int height)
        {
            this.mHeight = height;
        }

        //碰撞方法
        private bool putIn(ImgSliceInfo png)
        {
            //如果没有pngs，将png存入pngs中，并计算更新角落列表
            if (pngs == null)
            {
                pngs = new List<ImgSliceInfo>();
                pngs.Add(png);
                png.rect.setStartP(new PackPoint(0, 0));

                // A bottom corner at (0, height) and a right corner at (width, 0) are added only
                // when the slice leaves room in that direction. A 10x20 slice in a 30x20 area adds
                // only the right corner at (10,0). Each corner's rectangle is mWidth by mHeight
                // from the corner, so its Right and Bottom lie past the area.
                if (png.rect.getHeight() < mHeight)
                {
                    Rectangle r1 = new Rectangle(0, png.rect.getStopP().getY(), this.mWidth, this.mHeight);
                    Corner c1 = new Corner(new PackPoint(0, png.rect.getHeight()), r1);
                    corners.Add(c1);
                }

                if (png.rect.getWidth() < mWidth)
                {
                    Rectangle r2 = new Rectangle(png.rect.getStopP().getX(), 0, mWidth, mHeight);
                    Corner c2 = new Corner(new PackPoint(png.rect.getWidth(), 0), r2);
                    corners.Add(c2);
                }

                return true;
            }

            //记录角落位置
            Corner corner = null;
            //依次添加图片进角落位置，第一个可以添加进的角落位置为添加角落位置
            for (int i = 0; i < corners.Count; i++)
            {
                corner = corners[i];
                //记录角落的X，Y坐标点
                int cornerX = corner.getPoint().getX();
                int cornerY = corner.getPoint().getY();
                //获得角落矩形
                Rectangle cornerRect = corner.getRect();
                PackPoint cornerPoint = corner.getPoint();
                int cornerRectRight = cornerRect.Right;
                int cornerRectBottom = cornerRect.Bottom;
                //判断图片是否能放置在角落矩形中
                if (cornerX + png.rect.getWidth() <= mWidth && cornerY + png.rect.getHeight() <= mHeight)
                {
                    PackPoint p1 = (cornerPoint);
                    PackPoint p2 = (new PackPoint(cornerPoint.getX() + png.rect.getWidth(), cornerPoint.getY()));
                    PackPoint p3 = (new PackPoint(cornerPoint.getX(), cornerPoint.getY() + png.rect.getHeight()));
                    PackPoint p4 = (new PackPoint(cornerPoint.getX() + png.rect.getWidth(), cornerPoint.getY() + png.rect.getHeight()));
                    PackPoint pc = (new PackPoint(cornerPoint.getX() + png.rect.getWidth() / 2, cornerPoint.getY() + png.rect.getHeight() / 2));

                    //判断矩形是否有交集点
                    if (!isCross(p1, p4))
                    {
                        Rectangle right;
                        Rectangle bottom;
                        //在添加图片的右边缘生成角落矩形区域，并将该区域添加到角落矩形列表中
                        if (cornerX + png.rect.getWidth() < cornerRectRight)
                        {
                            right = new Rectangle(cornerX + png.rect.getWidth(), cornerY, mWidth, mHeight);
                            corners.Insert(i + 1, new Corner(new PackPoint(cornerX + png.rect.getWidth(), cornerY), right));
                        }
                        //在添加图片的下边缘生成角落矩形区域，并将该区域添加到角落矩形列表中
                        if (cornerY + png.rect.getHeight() < cornerRectBottom)
                        {
                            bottom = new Rectangle(cornerX, cornerY + png.rect.getHeight(), mWidth, mHeight);
                            corners.Insert(i + 1, new Corner(new PackPoint(cornerX, cornerY + png.rect.getHeight()), bottom));
                        }

                        //移除已使用的角落
                        corners.Remove(corner);
                        //对角落进行排序
                        sortCorners();
                        //设置图片在大矩形内的相对位置
                        png.rect.setStartP(corner.getPoint());
                        pngs.Add(png);
                        return true;
                    }
                }
            }
            // False when no corner can hold the slice inside the bounds without overlap.
            return false;
        }

        /// <summary>
        /// True when p lies inside any placed slice, its start inclusive and its stop exclusive.
        /// </summary>
        private bool contains(PackPoint p)
        {
            for (int i = pngs.Count - 1; i >= 0; i--)
            {
                PngRect png = pngs[i].rect;
                if (png.contains(p))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when any point on a segment along one axis, with both ends included, lies inside a
        /// placed slice. The other coordinate comes from start. A horizontal segment from (2,5) to
        /// (4,5) tests (2,5), (3,5) and (4,5).
        /// </summary>
        private bool contains(PackPoint start, PackPoint stop, bool isHorizontal)
        {

            int startPR;
            int stopPR;
            int other;

            if (isHorizontal)
            {
                startPR = start.getX();
                stopPR = stop.getX();
                other = start.getY();
            }
            else
            {
                startPR = start.getY();
                stopPR = stop.getY();
                other = start.getX();
            }

            for (int i = pngs.Count - 1; i >= 0; i--)
            {
                PngRect r = pngs[i].rect;
                for (int j = startPR; j <= stopPR; j++)
                {
                    PackPoint rp;
                    if (isHorizontal)
                    {
                        rp = new PackPoint(j, other);
                    }
                    else
                    {
                        rp = new PackPoint(other, j);
                    }
                    if (r.contains(rp))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Tests the box from startP to stopP against each placed slice by intersecting their
        /// spans. Boxes that meet only at an edge give x1 == x2 or y1 == y2, which is not a cross.
        /// A box spanning x 10 to 20 beside a slice ending at x 10 gives x1 = x2 = 10.
        /// </summary>
        private bool isCross(PackPoint startP, PackPoint stopP)
        {
            for (int i = pngs.Count - 1; i >= 0; i--)
            {
                PngRect png = pngs[i].rect;

                int x1 = System.Math.Max(startP.getX(), png.getStartP().getX());
                int x2 = System.Math.Min(stopP.getX(), png.getStopP().getX());
                int y1 = System.Math.Max(startP.getY(), png.getStartP().getY());
                int y2 = System.Math.Min(stopP.getY(), png.getStopP().getY());

                if (x1 < x2 && y1 < y2)
                {
                    return true;
                }
            }
            return false;
        }

        //更新角落列表
        private void sortCorners()
        {
            //去掉共为一个点的点，只保留离原点最近的点

            Corner c1, c2;
            // Corners that share an X or a Y with another corner are pruned, keeping the one
            // nearer the origin on the other axis. After a removal the scan goes on from the
            // corner that moved into the removed one's place.
            for (int i = 0; i < corners.Count - 1; i++)
            {
                c1 = corners[i];

                for (int j = i + 1; j < corners.Count; j++)
                {
                    c2 = corners[j];
                    // Corners (0,20) and (0,30) share X, so (0,30) is dropped. When both
                    // coordinates match, c1 is the one removed.
                    if (c1.getPoint().getX() == c2.getPoint().getX())
                    {
                        if (c1.getPoint().getY() < c2.getPoint().getY())
                        {
                            corners.Remove(c2);
                            j--;
                            continue;
                        }
                        else
                        {
                            corners.Remove(c1);
                            i--;
                            break;
                        }
                    }

                    // Corners (10,0) and (40,0) share Y, so (40,0) is dropped.
                    if (c1.getPoint().getY() == c2.getPoint().getY())
                    {
                        if (c1.getPoint().getX() < c2.getPoint().getX())
                        {
                            corners.Remove(c2);
                            j--;
                            continue;
                        }
                        else
                        {
                            corners.Remove(c1);
                            i--;
                            break;
                        }
                    }
                }
            }

            //按X坐标从小到大排序
            int value;
            int minValue;
            int minIndex;
            Corner temp;
            // Selection sort by ascending X, so putIn tries the remaining corners from left to
            // right.
            for (int i = 0; i < corners.Count - 1; i++)
            {
                temp = corners[i];
                minValue = temp.getPoint().getX();
                minIndex = i;
                for (int j = i + 1; j < corners.Count; j++)
                {
                    c1 = corners[j];
                    value = c1.getPoint().getX();
                    if (minValue > value)
                    {
                        minValue = value;
                        minIndex = j;
                    }
                }

                if (minIndex != i)
                {
                    corners[i] = corners[minIndex];
                    corners[minIndex] = temp;
                }
            }
        }
    }
}

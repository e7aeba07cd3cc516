using System.Drawing;

namespace BiSkinTool.PackingRect
{
    public class PackPoint
    {
        private int mX;
        private int mY;

        public PackPoint(int x, int y)
        {
            mX = x;
            mY = y;
        }

        public int getX()
        {
            return mX;
        }

        public int getY()
        {
            return mY;
        }
    }

    /// <summary>
    /// A free corner of the packing area and the free region that starts at it.
    /// </summary>
    public class Corner
    {
        private PackPoint mPoint;
        private Rectangle mRect;

        public Corner(PackPoint point, Rectangle rect)
        {
            mPoint = point;
            mRect = rect;
        }

        public PackPoint getPoint()
        {
            return mPoint;
        }

        public Rectangle getRect()
        {
            return mRect;
        }
    }
}

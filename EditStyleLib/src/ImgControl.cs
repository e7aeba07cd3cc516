using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace EditStyleLib
{
    /// <summary>
    ///  class for image control
    /// </summary>
    public class ImgControl : PictureBox
    {
        private System.ComponentModel.IContainer components;    // necessary for Dispose method
        //source src image
        private Bitmap srcImg;
        //result img
        private Bitmap resultImg;
        //changeble copy src-img ,and this copy will b setted to background image; 
        private Bitmap bgImage;
        //blur image
        private Bitmap blurImage;
        //parentform width
        private int parentWidth;
        //parentform height
        private int parentHeight;
        //srcimg width
        private int imgWidth;
        //srcimg height
        private int imgHeight;
        //start point
        private Point p1;
        //current point
        private Point p2;
        //point to fix control
        private Point p3;
        //image scale
        private float imageScale;
        //rectagle to remeain    
        private Rectangle displayRect;
        //blur background or not
        private bool blurBackgroud = true;
        
        #region Dispose Method
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing); 
        }
        #endregion
        #region init PictureBox Component
        /// <summary>
        /// This method is necessary for UserControl
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        /// <summary>
        /// get result image
        /// </summary>
        public Bitmap ResultImg {
            get { return resultImg; }
            set { resultImg = value; }
        }

        public bool BlurBackgroud {
            get { return blurBackgroud; }
            set { blurBackgroud = value; }
        }

        public ImgControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="img">src img</param>
        /// <param name="w">parentform width</param>
        /// <param name="h">parentform height</param>
        public ImgControl(Bitmap img,int w,int h)
        {
            // Keeps the caller's bitmap instead of a copy, so srcImg and resultImg are the same
            // object until changeOpacity replaces resultImg.
            srcImg = img;
            resultImg = img;
            parentWidth = w;
            parentHeight = h;
            imgWidth = img.Width;
            imgHeight = img.Height;
            // Must run before bgImage is built, because the resize below reads this.Width and
            // this.Height that sizeAdjust sets.
            sizeAdjust();
            if (imageScale == 1)
                bgImage = srcImg;
            else
                bgImage = ImageUtil.imageResize(srcImg, this.Width, this.Height);
            
            this.BackgroundImage = bgImage;
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.cut_MouseDown);
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.cut_MouseMove);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.cut_MouseUp);
            initBlurImage();
        }

        private void initBlurImage() {
            // Built from bgImage, not srcImg, so it has the displayed size and displayRect can be
            // used on it without scaling.
            blurImage = new Bitmap(bgImage);
            for (int i = 0; i < blurImage.Width; i++) {
                for (int j = 0; j < blurImage.Height; j++) {
                    Color pixel = blurImage.GetPixel(i, j);
                    byte alpha = pixel.A;
                    byte R = pixel.R;
                    byte G = pixel.G;
                    byte B = pixel.B;
                    // Only alpha is halved, e.g. 255 becomes 127, so the image looks faded, not
                    // blurred; a pixel with alpha 1 becomes fully transparent.
                    pixel = Color.FromArgb(alpha / 2, R, G, B);
                    blurImage.SetPixel(i, j, pixel);
                }
            }

        }

        /// <summary>
        /// Sets the control size and imageScale so the image fits inside the parent area and keeps
        /// its proportions; imageScale is 1 only when both sides are smaller than the parent.
        /// </summary>
        private void sizeAdjust()
        {
            //寬高都小于父窗体，返回原尺寸
            
            if (imgHeight < parentHeight) {  //image h<form height
                if (imgWidth < parentWidth) {  //image w<form width
                    this.Size = new Size(imgWidth, imgHeight);
                    this.imageScale = 1;
                }
                else {
                    adjustHeight();
                }
            }
             else {  //image h >=form h
                if (imgWidth >= parentWidth) {  //image w>=form w
                    // When both sides are too big, the side that overflows by the larger ratio is
                    // fitted, e.g. 900x820 in 400x320 fits the height.
                    if (imgHeight * parentWidth >= imgWidth * parentHeight) {
                        adjustWidth();
                    }
                    else {
                        adjustHeight();
                    }
                }
                else {
                    adjustWidth();
                }
            }
        }

        private void adjustWidth() {
            this.Height = parentHeight;
            imageScale = (float)parentHeight / imgHeight;
            // Integer division truncates, e.g. 1000 wide, 2000 high into height 600 gives width
            // 300; multiplying first keeps the precision.
            int newWidth = imgWidth * parentHeight / imgHeight;
            this.Width = newWidth;
        }

        private void adjustHeight()
        {
            this.Width = parentWidth;
            imageScale = (float)parentWidth / imgWidth;
            int newHeight = parentWidth * imgHeight / imgWidth;
            this.Height = newHeight;
        }

        private void cut_MouseDown(Object sender, MouseEventArgs e) {
            p1 = e.Location;
            p2 = p1;
            p3 = p1;
        }

        private void cut_MouseMove(Object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Left)  //mouse left button pressed
            {
                p2 = e.Location;
                //deal with mouse gone outsiger control
                Console.WriteLine("p2:" + p2.X + "," + p2.Y);
                Console.WriteLine("control size:" + this.Width + "," + this.Height);
                // Clamps the point to the control, so the selection never reaches past the image
                // edge.
                if (p2.X < 0)
                    p2.X = 0;
                else if (p2.X >= this.Width)
                    p2.X = this.Width;
                if (p2.Y < 0)
                    p2.Y = 0;
                else if (p2.Y >= this.Height)
                    p2.Y = this.Height;
                // p3 is the top-left corner whatever way the drag goes; with zero movement on one
                // axis none of these match and p3 keeps its last value.
                if (p2.X - p1.X > 0 && p2.Y - p1.Y > 0)
                    p3 = new Point(p1.X, p1.Y);
                if (p2.X - p1.X < 0 && p2.Y - p1.Y > 0)
                    p3 = new Point(p2.X, p1.Y);
                if (p2.X - p1.X > 0 && p2.Y - p1.Y < 0)
                    p3 = new Point(p1.X, p2.Y);
                if (p2.X - p1.X < 0 && p2.Y - p1.Y < 0)
                    p3 = new Point(p2.X, p2.Y);
                this.Invalidate();
            }
        }

        private void cut_MouseUp(Object sender, MouseEventArgs e) {
            // Uses the last clamped p2 from MouseMove; a click with no drag gives an empty
            // selection at the click.
            displayRect = new Rectangle(p3, new Size(Math.Abs(p2.X - p1.X), Math.Abs(p2.Y - p1.Y)));
            if (blurBackgroud) {
                Bitmap newBackground = new Bitmap(blurImage);
                Graphics g = Graphics.FromImage(newBackground);             
                // Same rectangle for source and destination, so the selected part is copied
                // unfaded onto the faded copy at the same place.
                g.DrawImage(bgImage, displayRect,displayRect, GraphicsUnit.Pixel);
                g.Dispose();
                if (this.BackgroundImage != bgImage)
                    this.BackgroundImage.Dispose();
                this.BackgroundImage = newBackground;
                newBackground = null;
            }
        }

        //here , i use the method of drawRectagle to implement the seleted effect 
        private void drawRectangle(Graphics g) {
            Pen p = new Pen(Color.Black, 1);
            p.DashStyle = DashStyle.Dash;  //virtual line
            Console.WriteLine("p3:" + p3.X + "," + p3.Y);
            // The width and height are reduced by 1 because DrawRectangle draws one pixel wider
            // and higher than the given size.
            Rectangle rec = new Rectangle(p3, new Size(Math.Abs(p2.X - p1.X) - 1, Math.Abs(p2.Y - p1.Y) - 1));
            g.DrawRectangle(p, rec);
            p.Dispose();
        }

        /// <summary>
        /// draw selected image area
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            drawRectangle(e.Graphics);
        }
        /// <summary>
        ///  get cutted Image
        /// </summary>
        /// <returns>cutted image</returns>
        public Bitmap getCuttedImage()
        {
            Rectangle r = getSeletedRectangle();
            // An empty selection gives null instead of a bitmap of zero size, which Bitmap would
            // reject.
            if (r.Width == 0 || r.Height == 0)
                return null;
            Bitmap newImg = new Bitmap(r.Width, r.Height);
            Graphics g = Graphics.FromImage(newImg);
            // Cuts from srcImg at full resolution, not from the scaled image shown.
            g.DrawImage(srcImg, new Rectangle(0, 0, r.Width, r.Height), r, GraphicsUnit.Pixel);
            g.Dispose();
            return newImg;

        }
        /// <summary>
        /// get selected area's Rectangle
        /// </summary>
        /// <returns>selected image Rectangle</returns>
        public Rectangle getSeletedRectangle()
        {
            // Turns display coordinates back into source pixels, e.g. scale 0.5 makes X 40 into
            // 80; the int casts round down.
            Rectangle r = new Rectangle((int)(displayRect.X / imageScale), (int)(displayRect.Y / imageScale),
                (int)(displayRect.Width / imageScale), (int)(displayRect.Height / imageScale));
            return r;
        }

        /// <summary>
        /// change the dengrees of transparency of the image
        /// </summary>
        /// <param name="opacityvalue">transparended value|0.1f-0.9f</param>
        public void changeOpacity(float opacityvalue)
        {
            Bitmap transImg = changeOpacity(srcImg, opacityvalue);
            // Only resultImg and the background are faded; srcImg stays as it is, so cuts still
            // come from the unfaded image.
            resultImg = transImg;
            transImg = null;
            transImg = changeOpacity(bgImage, opacityvalue);
            this.BackgroundImage = transImg;
            transImg = null;
        }
        /// <summary>
        /// change opacity of img
        /// </summary>
        /// <param name="img">image instance</param>
        /// <param name="opacityvalue">transparended value|0.1f-0.9f</param>
        /// <returns>image after changing opacity</returns>
        private Bitmap changeOpacity(Image img, float opacityvalue)
        {
            Bitmap bmp = new Bitmap(img.Width, img.Height); //创建位图  
            Graphics g = Graphics.FromImage(bmp); //从位图创建GDI+绘图图面  
            ColorMatrix cmatrix = new ColorMatrix(); //创建颜色矩阵  
            // Matrix33 scales alpha, so 0.5 halves each pixel's opacity and leaves colour
            // unchanged.
            cmatrix.Matrix33 = opacityvalue; //利用颜色矩阵定义透明度  

            ImageAttributes imgAttributes = new ImageAttributes();
            imgAttributes.SetColorMatrix(cmatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);
            g.DrawImage(img, new Rectangle(0, 0, bmp.Width, bmp.Height), 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, imgAttributes);
            g.Dispose();
            return bmp;
        }
    }
}

/*
 * Represents one keyboard key as a transparent label whose Tag is the key's configuration
 * category, and paints keys from the styles of a shared stylesheet. Every constructor call stores
 * its BiKeyboardControl in a static field, and the static DrawStyle overloads reach the
 * stylesheet, slices and images through it, so a label must be built before any of them runs.
 * InitEventHandlers then wires mouse, size and location events, and it needs Parent to be a
 * BiKeyboardPanel to reach the proxy. Moving or resizing a wired label writes its bounds into
 * VIEW_RECT and TOUCH_RECT and notifies the proxy. A style draws either a cropped image slice,
 * stretched in nine parts, or a solid color.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinTool
{
    public class BiKeyLable : Label
    {
        /// <summary>
        /// OFFSET is prefixed to each POS_TYPE entry to name a gen.ini category, and POS names that
        /// category's x,y shift attribute; GEN_INI is the file name asked of the configuration
        /// manager.
        /// </summary>
        public static String OFFSET = "OFFSET";
        public static String POS = "POS";
        public static String GEN_INI = "gen.ini";
        protected static Dictionary<string, System.Drawing.Image> _dictImages;
        protected static Dictionary<string, List<BiImgSlice>> _dictImgSlices;
        protected static List<BiCssStyle> _listStyles;

        /// <summary>
        /// Set on hover and cleared on leave; only the back style switches to its highlight
        /// variant.
        /// </summary>
        private bool _showHightLight = false;
        private BiBoundControl _boundCtrl;
        /// <summary>
        /// Static, so all labels share the control from the most recent constructor call.
        /// </summary>
        private static BiKeyboardControl _biKeyboardControl;

        public Dictionary<string, List<BiImgSlice>> dictImgSlices
        {
            get
            {
                return _dictImgSlices;
            }
        }

        public Dictionary<string, System.Drawing.Image> dictImages
        {
            get
            {
                return _dictImages;
            }
        }

        private Boolean _showNum = true;

        /// <summary>
        /// Setting Parent adds the label to the parent's Controls; the label starts hidden.
        /// </summary>
        public BiKeyLable(System.Windows.Forms.Control parent, BiConfCategoryItem catItem, BiKeyboardControl biKeyboardControl, Boolean showNum)
        {
            this.Parent = parent;
            this.Tag = catItem;

            _biKeyboardControl = biKeyboardControl;

            this.BackColor = Color.Transparent;
            _showNum = showNum;

            this.Hide();
        }

        private void OnMouseHover(Object sender, EventArgs arg)
        {
            _showHightLight = true;
            this.Refresh();
        }

        private void OnMouseLeave(Object sender, EventArgs arg)
        {
            _showHightLight = false;
            this.Refresh();
        }

        public void ShowHandles(Boolean bShow)
        {
            // _boundCtrl is null until InitEventHandlers or a later parent change creates it, so
            // calling this earlier throws NullReferenceException.
            _boundCtrl.ShowHandles(bShow);
        }

        /// <summary>
        /// Once InitEventHandlers has run, a changed Bounds raises SizeChanged or LocationChanged,
        /// so UpdateRow writes the same rectangle back and notifies the proxy.
        /// </summary>
        internal void UpdateRect()
        {
            BiConfCategoryItem catItem = this.Tag as BiConfCategoryItem;
            BiAttrRect pt = (BiAttrRect)(catItem.attrList["VIEW_RECT"]);
            this.Bounds = pt.ToRect();
        }

        /// <summary>
        /// Each call subscribes the handlers again, so call it once per label. Creating the bound
        /// control reads proxy, which needs Parent to be a BiKeyboardPanel.
        /// </summary>
        public void InitEventHandlers()
        {
            this.ParentChanged += new EventHandler(OnParentChanged);
            this.SizeChanged += new EventHandler(OnSizeChanged);
            this.LocationChanged += new EventHandler(OnLocationChanged);
            this.MouseClick += new MouseEventHandler(OnMouseClick);
            
            this.MouseHover += new System.EventHandler(OnMouseHover);
            this.MouseLeave += new System.EventHandler(OnMouseLeave);

            if (_boundCtrl == null)
            {
                _boundCtrl = new BiBoundControl(this, proxy);
                this.BorderStyle = BorderStyle.FixedSingle;
                this.AutoSize = false;
            }
        }

        /// <summary>
        /// A missing Parent, or one of another type, makes the cast null and the member access
        /// throw NullReferenceException. UpdateRow's null check only covers a panel whose proxy is
        /// null.
        /// </summary>
        private BiIniOPProxy proxy
        {
            get
            {
                return (this.Parent as BiKeyboardPanel).proxy;    
            }
        }
       

        public void DrawStyles(Graphics g)
        {
      
            BiConfCategoryItem catItem = this.Tag as BiConfCategoryItem;


            // The back style is drawn first, over Bounds in the parent's coordinates, and it is
            // the only style that uses the highlight state.
            String strStyleName = catItem.attrList["BACK_STYLE"].ToRawString();
            BiKeyLable.DrawStyle(this.Bounds, g, strStyleName, true, _showHightLight);

            strStyleName = catItem.attrList["FORE_STYLE"].ToRawString();

            String strPosType = catItem.attrList["POS_TYPE"].ToRawString();
            Log.d("posType:" + strPosType);
            
            // FORE_STYLE and POS_TYPE are parallel comma lists: entry i of POS_TYPE picks the
            // offset for foreground style i.
            String[] stylesForeNames = strStyleName.Split(",".ToCharArray());
            Log.d(catItem.ToString());
            Log.d(stylesForeNames.Length);

            Log.d(this.Bounds.ToString());
            
            BiConfFileItem refFileItem = _biKeyboardControl.confMgr.GetConfFile(GEN_INI);
            // gen.ini is loaded on every paint, before the loop reads its offset categories. A
            // folder without gen.ini has no offsets.
            if (refFileItem != null)
            {
                refFileItem.LoadConfFile();
            }

            for (int i = 0; i < stylesForeNames.Length; i++)
            {
                Rectangle rectPos = this.Bounds;
                // The offset step is skipped only when POS_TYPE equals the invalid marker exactly.
                // Example: FORE_STYLE "A,B", POS_TYPE "1" and OFFSET1 POS "3,-2" draw A at X+3,
                // Y-2, and B, which has no entry, at the unshifted Bounds.
                if (strPosType != BiAttrType.s_strINVALID)
                {
                    String[] arrayPosType = strPosType.Split(",".ToCharArray());
                    if (i < arrayPosType.Length)
                    {
                        // Any failure here, such as a null file, a missing category or a bad
                        // number, is logged and the style is still drawn. If only the Y value
                        // fails to parse, the X shift already applied stays.
                        try
                        {
                            String strPos = refFileItem.categoryList[OFFSET + arrayPosType[i]].attrList[POS].ToRawString();
                            String[] xyPos = strPos.Split(",".ToCharArray());
                            rectPos.X += int.Parse(xyPos[0]);
                            rectPos.Y += int.Parse(xyPos[1]);
                            Log.d("pos:" + strPos);
                        }
                        catch (System.Exception e)
                        {
                            Log.d(e.Message);
                        }
                    }
                }
                BiKeyLable.DrawStyle(rectPos, g, stylesForeNames[i], true);
            }
            
            // The number drawn is the category name without its first three characters, in red, 2
            // pixels inside the label's top-left corner; a name shorter than three characters
            // makes Substring throw.
            if (_showNum)
            {
                g.DrawString(catItem.categoryName.Substring(3),
                             this.Font,
                             Brushes.Red,
                             this.Location.X + 2, this.Location.Y + 2);
            }
            
        }

        /// <summary>
        /// Runs its setup only while no bound control exists; the setup matches InitEventHandlers
        /// and also turns the text red.
        /// </summary>
        private void OnParentChanged(Object sender, EventArgs e)
        {
            if (_boundCtrl == null)
            {
                _boundCtrl = new BiBoundControl(this, proxy);
                this.BorderStyle = BorderStyle.FixedSingle;
                this.AutoSize = false;
                this.ForeColor = Color.Red;
            }
        }

        private void OnSizeChanged(Object sender, EventArgs e)
        {
            UpdateRow();
        }

        private void OnLocationChanged(Object sender, EventArgs e)
        {
            UpdateRow();
        }

        /// <summary>
        /// Example: Bounds (10,20,40,30) become "10,20,40,30" in both VIEW_RECT and TOUCH_RECT
        /// before the proxy is notified.
        /// </summary>
        private void UpdateRow()
        {
            if (proxy == null)
            {
                return;
            }

            BiConfCategoryItem catItem = this.Tag as BiConfCategoryItem;
            
            String rectRow = String.Format("{0},{1},{2},{3}", this.Bounds.X, this.Bounds.Y, this.Bounds.Width, this.Bounds.Height);
            catItem.attrList["VIEW_RECT"].Value = rectRow;
            catItem.attrList["TOUCH_RECT"].Value = rectRow;
            
            this.proxy.OnKeyViewRectChanged(catItem);
        }

        private void OnMouseClick(Object sender, MouseEventArgs arg)
        {
            BiConfCategoryItem catItem = this.Tag as BiConfCategoryItem;
            this.proxy.OnSelectKey(catItem);
        }


        /// <summary>
        /// Draws at the control's size from (0,0), in the control's client coordinates, and never
        /// uses the highlight variant.
        /// </summary>
        public static void DrawStyle(Control ctrl, Graphics g, String styleName, bool bDrawColor)
        {
            Rectangle rect = ctrl.Bounds;
            rect.X = rect.Y = 0;
            BiKeyLable.DrawStyle(rect, g, styleName, bDrawColor);
        }

        public static void DrawStyle(Rectangle destRect, Graphics g, String styleName, bool bDrawColor, bool showHighLight)
        {
            // Linear search that takes the first entry whose name, after the 5-character prefix,
            // equals styleName. No match leaves resStyle null, and the drawing overloads then draw
            // nothing; an entry name shorter than 5 characters makes Substring throw.
            BiCssStyle resStyle = null;
            String strStyleName;
            foreach(BiCssStyle curStyle in _biKeyboardControl.BiCss.GetCssStyle())
            {
                strStyleName = curStyle.styleName.Substring(5); //去掉前面的"Style"
                if (strStyleName == styleName)
                {
                    resStyle = curStyle;
                    break;
                }
            }
            
            if(showHighLight)
            {
                BiKeyLable.DrawHLStyle(destRect, g, resStyle, bDrawColor);   
            }
            else
            {
                BiKeyLable.DrawStyle(destRect, g, resStyle, bDrawColor);
            }
        }

        public static void DrawStyle(Rectangle destRect, Graphics g, String styleName, bool bDrawColor)
        {
            BiCssStyle resStyle = null;
            String strStyleName;
            foreach(BiCssStyle curStyle in _biKeyboardControl.BiCss.GetCssStyle())
            {
                strStyleName = curStyle.styleName.Substring(5); //去掉前面的"Style"
                if (strStyleName == styleName)
                {
                    resStyle = curStyle;
                    break;
                }
            }

            BiKeyLable.DrawStyle(destRect, g, resStyle, bDrawColor);
        }

         public static void DrawHLStyle(Rectangle destRect, Graphics g, BiCssStyle style, bool bDrawColor)
        {
            // Mirrors the normal DrawStyle but uses the highlight slice name, index and color.
            if(style != null && style.refSliceNameHighLight != null && style.imgIndexHighLight != -1)
            {
                Rectangle rectSrc  = _biKeyboardControl.BiCss.GetSlice()[style.refSliceNameHighLight][style.imgIndexHighLight-1].srcRect;
                Rectangle innerRect = _biKeyboardControl.BiCss.GetSlice()[style.refSliceNameHighLight][style.imgIndexHighLight-1].innerRect;
                
                Bitmap srcBitmap = BiKeyLable.GetPart(_biKeyboardControl.BiCss.GetImage()[style.refSliceNameHighLight],
                    0, 0, rectSrc.Width, rectSrc.Height, rectSrc.X, rectSrc.Y);

                if(innerRect.Width != 0)
                {
                    innerRect.X -= rectSrc.X;
                    innerRect.Y -= rectSrc.Y;
                }
                
                rectSrc.X = 0;
                rectSrc.Y = 0;
                
                BiKeyLable.DrawStretchedImage(destRect, g, rectSrc, innerRect, srcBitmap);
                srcBitmap.Dispose();
            }
            else if(bDrawColor && style != null && style.colorHighLight != Color.Empty)
            {
                Color colorValue = style.colorHighLight;
                Brush cb = new SolidBrush(colorValue);
                g.FillRectangle(cb, destRect);
                cb.Dispose();
            } 
        }


        public static void DrawStyle(Rectangle destRect, Graphics g, BiCssStyle style, bool bDrawColor)
        {
            // The slice list and the image share the key refSliceNameNormal. imgIndexNormal is
            // 1-based, hence the -1; an index of -1 or a null slice name falls through to the
            // color fill.
            if(style != null && style.refSliceNameNormal != null && style.imgIndexNormal != -1)
            {
                Rectangle rectSrc  = _biKeyboardControl.BiCss.GetSlice()[style.refSliceNameNormal][style.imgIndexNormal-1].srcRect;
                Rectangle innerRect = _biKeyboardControl.BiCss.GetSlice()[style.refSliceNameNormal][style.imgIndexNormal-1].innerRect;
                
                // The slice is cropped into its own bitmap so every later rectangle is relative to
                // the slice; the bitmap is disposed after drawing.
                Bitmap srcBitmap = BiKeyLable.GetPart(_biKeyboardControl.BiCss.GetImage()[style.refSliceNameNormal],
                    0, 0, rectSrc.Width, rectSrc.Height, rectSrc.X, rectSrc.Y);

                // innerRect moves into the crop's coordinates unless its width is 0, which marks a
                // slice with no stretchable center. Example: srcRect (100,50,40,30) and innerRect
                // (110,60,20,10) give innerRect (10,10,20,10) and srcRect (0,0,40,30).
                if(innerRect.Width != 0)
                {
                    innerRect.X -= rectSrc.X;
                    innerRect.Y -= rectSrc.Y;
                }
                
                rectSrc.X = 0;
                rectSrc.Y = 0;
                
                BiKeyLable.DrawStretchedImage(destRect, g, rectSrc, innerRect, srcBitmap);
                srcBitmap.Dispose();
            }
            else if(bDrawColor && style != null && style.colorNormal != Color.Empty)
            {
                Color colorValue = style.colorNormal;
                Brush cb = new SolidBrush(colorValue);
                g.FillRectangle(cb, destRect);
                cb.Dispose();
            } 
        }

        /// <summary>
        /// srcRect and innerRect are expected relative to img, as the DrawStyle overloads prepare
        /// them.
        /// </summary>
        protected static void DrawStretchedImage(Rectangle destRect, Graphics g, Rectangle srcRect, Rectangle innerRect, Image img)
        {

            if (img == null || g == null)
            {
                return;
            }

            // A zero inner width draws the image unscaled and centered. Example: destRect
            // (0,0,60,40) with a 40x30 source draws at (10,5,40,30).
            if(innerRect.Width == 0)
            {
                Log.d("innerRect.Width == 0");
                innerRect = srcRect;
                innerRect.X = destRect.X + (destRect.Width - srcRect.Width) / 2;
                innerRect.Y = destRect.Y + (destRect.Height - srcRect.Height) / 2;
                Log.d(innerRect.ToString());
                g.DrawImage(img, innerRect);
                return;
            }
            
            // An inner area that covers the whole source stretches the entire image to fill
            // destRect.
            if (innerRect == srcRect)
            {
                g.DrawImage(img, destRect);
                return;
            }
            
            Pen pen = new Pen(Color.Red);

            //绘制图像计算用变量
            Rectangle partRectSrc = new Rectangle();
            Rectangle partRectDest = new Rectangle();

            //图像的九个部分，水平方向的三个尺寸
            int partWidthLeft = innerRect.X;
            // The nine parts: corners keep their size, top and bottom edges stretch horizontally,
            // side edges stretch vertically, and the center stretches both ways. Example: a 40x30
            // source with inner (10,10,20,10) has borders of 10 on every side; drawn into 100x50,
            // the center column is 80 wide and the middle row 30 high.
            int partWidthRight = srcRect.Right - innerRect.Right;
            int partWidthCenter = innerRect.Width;
                
            //图像的九个部分，垂直方向的三个尺寸
            int partHeightTop = innerRect.Y;
            int partHeightBottom = srcRect.Bottom - innerRect.Bottom;
            int partHeightCenter = innerRect.Height;
                
            // Part 0 starts at source (0,0) with the top-left border size; later parts reuse these
            // rectangles and set only what changes, row by row, left to right.
            partRectSrc.Width = partWidthLeft;
            partRectSrc.Height = partHeightTop;
                
            //0.
            partRectDest = partRectSrc;
            partRectDest.X = destRect.X;
            partRectDest.Y = destRect.Y;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);

            //1.
            partRectSrc.X = partWidthLeft;
            // The middle column takes the source and destination width that the two side borders
            // leave.
            partRectSrc.Width = srcRect.Width - partWidthLeft - partWidthRight; 
            partRectDest.X = destRect.X + partWidthLeft;
            partRectDest.Width = destRect.Width - partWidthLeft - partWidthRight;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);

            //2.
            partRectSrc.X = srcRect.Right - partWidthRight;
            partRectSrc.Width = partWidthRight;
            partRectDest.X = destRect.Right - partWidthRight;
            partRectDest.Width = partWidthRight;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);
                
            //3.
            partRectSrc.X = 0;
            // Middle row: its heights are what the top and bottom borders leave; otherwise parts 3
            // to 5 follow parts 0 to 2.
            partRectSrc.Y = partHeightTop;
            partRectSrc.Width = partWidthLeft;
            partRectSrc.Height = srcRect.Height - partHeightTop - partHeightBottom; 
            partRectDest.X = destRect.X;
            partRectDest.Y = destRect.Y + partHeightTop;
            partRectDest.Width = partWidthLeft;
            partRectDest.Height = destRect.Height - partHeightTop - partHeightBottom;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);

            //4.
            partRectSrc.X = partWidthLeft;
            partRectSrc.Width = srcRect.Width - partWidthLeft - partWidthRight; 
            partRectDest.X = destRect.X + partWidthLeft;
            partRectDest.Width = destRect.Width - partWidthLeft - partWidthRight;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);

            //5.
            partRectSrc.X = srcRect.Width- partWidthRight;
            partRectSrc.Width = partWidthRight;
            partRectDest.X = destRect.Right - partWidthRight;
            partRectDest.Width = partWidthRight;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);
                
            //6.
            partRectSrc.X = 0;
            // The bottom row keeps its source height and is anchored to destRect's bottom edge.
            partRectSrc.Y = srcRect.Height - partHeightBottom;
            partRectSrc.Width = partWidthLeft;
            partRectSrc.Height = partHeightBottom;
            partRectDest.X = destRect.X;
            partRectDest.Y = destRect.Bottom - partHeightBottom;
            partRectDest.Width = partWidthLeft;
            partRectDest.Height = partHeightBottom;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);

            //7.
            partRectSrc.X = partWidthLeft;
            partRectSrc.Width = srcRect.Width - partWidthLeft - partWidthRight; 
            partRectDest.X = destRect.X + partWidthLeft;
            partRectDest.Width = destRect.Width - partWidthLeft - partWidthRight;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);
                
            //8.
            partRectSrc.X = srcRect.Width - partWidthRight;
            partRectSrc.Width = partWidthRight;
            partRectDest.X = destRect.Right - partWidthRight;
            partRectDest.Width = partWidthRight;
            g.DrawImage(img, partRectDest, partRectSrc, GraphicsUnit.Pixel);
            pen.Dispose();
        }

        //本方法用于从图片中截取指定部分
        //originalImg : 原始的图片.
        //pPartStartPointX : 需要截取部分的开始点的X轴坐标
        //pPartStartPointY : 需要截取部分的开始点的Y轴坐标
        //pPartWidth : 需要截取部分的宽度
        //pPartHeight : 需要截取部分的高度
        internal static Bitmap GetPart(
            Image originalImg, 
            int pPartStartPointX, 
            int pPartStartPointY, 
            int pPartWidth, 
            int pPartHeight,
            int pOrigStartPointX,
            int pOrigStartPointY
            )
        {

            // The caller owns the returned bitmap and must dispose it; the Graphics is disposed
            // here. A zero width or height makes the Bitmap constructor throw ArgumentException.
            Bitmap partPicture = new Bitmap(pPartWidth, pPartHeight);
            Graphics graphicsObj = Graphics.FromImage(partPicture);
            Rectangle partRect = new Rectangle(new Point(pPartStartPointX, pPartStartPointY),
                new Size(pPartWidth, pPartHeight));

            Rectangle origRect = new Rectangle(new Point(pOrigStartPointX, pOrigStartPointY),
                new Size(pPartWidth, pPartHeight));

            // partRect is where the part goes inside the new bitmap, origRect the area read from
            // originalImg.
            graphicsObj.DrawImage(originalImg, partRect, origRect, GraphicsUnit.Pixel);
            graphicsObj.Dispose();
            return partPicture;
        }


        /// <summary>
        /// Null until InitEventHandlers or OnParentChanged creates it.
        /// </summary>
        internal BiBoundControl boundCtrl
        {
            get
            {
                return _boundCtrl;
            }
        }
    }
}

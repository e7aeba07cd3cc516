/*
 * Packs a list of slice images into one PNG sheet and writes a matching .til text file giving each
 * slice's place on it. ImportImgInfoList drops slices whose pixel format is undefined, gives the
 * rest a PngRect of their size, and calls PackImgs. PackImgs sets the .til path and runs
 * ComputePoint, which stacks the slices in a single column and passes the sheet size to
 * drawImage(w, h). That method draws the sheet, saves the PNG, reorders the slices by imgIndex and
 * writes the .til. A second route, compute, searches sizes with PackingRect and renders through
 * the parameterless drawImage; it shares the pr, results and isComputing fields with it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using ICSharpCode.SharpZipLib.Zip;
using BiSkinTool.PackingRect;

namespace BiSkinTool
{
    public class ImgPacker
    {
        //图片精灵信息数组
        private List<ImgSliceInfo> imgSliceInfoArray;
        //输出图片的矩形边框
        private Rectangle imgBound;
        //输出的图片，生成图片后保存在该参数中
        private Bitmap packedImg;
        //alpha程度
        private int alphaLevel;
        //高亮显示的索引值
        private int highLightItemIndex;
        //用来存放碰撞后剩余的矩形块
        private List<PackingRect.PackingRect> results=new List<PackingRect.PackingRect>();                          
        //算法类
        private PackingRect.PackingRect pr;                       
        //计算中
        private Boolean isComputing;     
        //til文件保存位置
        private string _strFile;								 
        //图片保存的目录             
        private string OutputPath;    
        //图片保存的文件名
        private string OutputFileName;
        //缓存目录
        private string TempImgFolder;

        /// <summary>
        /// Only read, as the bitmap handed to each new PngRect in ImportImgInfoList.
        /// </summary>
        private Image img;

        private BiIniOPProxy _proxy;
        /**构造函数**/
        public ImgPacker(BiIniOPProxy proxy)
        {          
            // The slice list is created once and cleared on each import, so it holds only the
            // latest batch.
            this.imgSliceInfoArray = new List<ImgSliceInfo>();
            this._proxy = proxy;
        }

        //导入欲操作的数据
        public void ImportImgInfoList(List<ImgSliceInfo> InputPatch, String ResultPath, String resultName)
        {
            this.imgSliceInfoArray.Clear();
            this.OutputPath = ResultPath;
            // Creates the output folder when it is missing, since both the PNG and the .til are
            // written into it.
            if (!Directory.Exists(ResultPath))
            {
                Directory.CreateDirectory(ResultPath);
            }
            this.TempImgFolder = ResultPath + "\\temp";
            this.OutputFileName = resultName;
            foreach (ImgSliceInfo o in InputPatch)
            {
                // Slices with an undefined pixel format are disposed and skipped, so they get no
                // rect and never count toward the sheet or TILE_NUM.
                if (o.img.PixelFormat == PixelFormat.Undefined)
                {
                    o.img.Dispose();
                    continue;
                }
                // isi is the same object as o, because ImgSliceInfo is a class. The caller's items
                // therefore receive the rect and, later, the start points.
                ImgSliceInfo isi = o;
                isi.rect = new PngRect(isi.img.Width, isi.img.Height, img);
                this.imgSliceInfoArray.Add(isi);
            }
            // Packing runs synchronously from here, so the PNG and .til exist once this method
            // returns.
            packedImg = null;
            PackImgs();
        }

        //按图片面积排序
        private static int CompareSliceByMetrics(ImgSliceInfo slice1, ImgSliceInfo slice2)
        {
            // Sorts by area, largest first. A 10x20 slice (200) goes before a 5x5 one (25),
            // because 25 - 200 is negative.
            int metric1 = ((slice1.rect.getWidth()) * (slice1.rect.getHeight()));
            int metric2 = ((slice2.rect.getWidth()) * (slice2.rect.getHeight()));
            return (metric2 - metric1);
        }

        //按图片名排序
        private static int CompareSliceByName(ImgSliceInfo slice1, ImgSliceInfo slice2)
        {
            // Ordinal-or-culture comparison is left to String.Compare, which sorts a null name
            // first.
            return String.Compare(slice1.name, slice2.name);
        }

        //按像素矩形面积排序
        private static int CompareRectByMetrics(Rectangle rect1, Rectangle rect2)
        {
            // Same descending-area order as CompareSliceByMetrics, applied to plain rectangles.
            return rect2.Width * rect2.Height - rect1.Width * rect1.Height;
        }

        // 按ID排序
        private static int CompareSliceByID(ImgSliceInfo slice1, ImgSliceInfo slice2)
        {
            // Ascending item_id.
            return slice1.item_id - slice2.item_id;
        }

        //按图像原本的顺序排序
        private static int CompareImgIndex(ImgSliceInfo slice1, ImgSliceInfo slice2)
        {
            // Ascending imgIndex. drawImage sorts with this so that the .til sections follow the
            // slices' original order.
            return slice1.imgIndex - slice2.imgIndex;
        }

        //按图像的长度排序
        private static int CompareSliceByHeight(ImgSliceInfo slice1, ImgSliceInfo slice2)
        {
            // Tallest slice first.
            return (slice2.rect.getHeight()) - (slice1.rect.getHeight());
        }   

        //判断一个字符串是否全为英文
        private Boolean IsEnString(String text)
        {
            // True only for non-empty text made of ASCII letters, digits and underscores. "img_01"
            // is true, while "img-01" and "" are false.
            if (text == null||text=="")
            {
                return false;
            }
            for (int i = 0; i < text.Length; i++)
            {
                if ((text[i] < 'a' || text[i] > 'z') &&
                    (text[i] < 'A' || text[i] > 'Z') &&
                    (text[i] < '0' || text[i] > '9') &&
                    text[i] != '_')
                    return false;
            }
            return true;
        }

        //打包图片方法
        private void PackImgs()
        {
            // The .til goes next to the PNG and has the same base name.
            _strFile = OutputPath + "\\" + this.OutputFileName + ".til";
            //开始计算
            ComputePoint();
        }

        //平铺地绘制图片，用于hunammap图片绘制
        private void DrawTiledImage(Graphics g, Rectangle destRect, Image img)
        {
            // Counts whole tiles per row and column plus the leftover width. With a 100x50 area
            // and a 30x20 image this gives 3 tiles per row, a leftover of 10 pixels, and rows at y
            // = 0, 20 and 40, because the row loop includes distHeightTimes. Tile positions are
            // measured from the graphics origin, not from destRect's location.
            int distWidthTimes = destRect.Width / img.Width;
            int distHeightTimes = destRect.Height / img.Height;

            int lastTileImgWidth = destRect.Width % img.Width;
            int lastTileImgHeight = destRect.Height % img.Height;
            Rectangle copyRect = new Rectangle();

            for (int y = 0; y <= distHeightTimes; y++)
            {
                for (int x = 0; x < distWidthTimes; x++)
                {
                    g.DrawImage(img, img.Width * x, img.Height * y);
                }
                // When the width does not divide evenly, each row ends with a strip cut from the
                // image's left edge. In the example above that strip is 10 pixels wide, drawn at x
                // = 90.
                if (lastTileImgWidth > 0)
                {
                        copyRect.X = 0;
                        copyRect.Y = 0;
                        copyRect.Width = lastTileImgWidth;
                        copyRect.Height = img.Height;
                        g.DrawImage(img, distWidthTimes * img.Width, img.Height * y, copyRect, GraphicsUnit.Pixel);
                }

            }
        }
        /// <summary>
        /// Selection sort that puts the tallest slice first and breaks height ties by the greater
        /// width. Slices of width x height 5x10, 8x30 and 12x30 end up as 12x30, 8x30, 5x10.
        /// </summary>
        private void sortPngRects()
        {
            for (int i = 0; i < imgSliceInfoArray.Count; i++)
            {
                ImgSliceInfo maxPng = imgSliceInfoArray[i];
                ImgSliceInfo temp = imgSliceInfoArray[i];
                ImgSliceInfo rect;
                int index = i;
                for (int j = i + 1; j < imgSliceInfoArray.Count; j++)
                {
                    rect = imgSliceInfoArray[j];

                    if (rect.rect.getHeight() > maxPng.rect.getHeight())
                    {
                        maxPng = rect;
                        index = j;
                    }
                    else if (rect.rect.getHeight() == maxPng.rect.getHeight()
                            && rect.rect.getWidth() > maxPng.rect.getWidth())
                    {
                        maxPng = rect;
                        index = j;
                    }
                }

                if (index != i)
                {
                    imgSliceInfoArray[i] = maxPng;
                    imgSliceInfoArray[index] = temp;
                }
            }
        }

        /**生成结果图片**/
        private void drawImage(int w, int h)
        {
            PixelFormat imgFormat = PixelFormat.Format32bppArgb;

            // An alphaLevel of 0 becomes 2, which is the value written as USE_ALPHA.
            if (alphaLevel == 0) { alphaLevel = 2; }
            // When called from ComputePoint, the sheet is as wide as the widest slice and as tall
            // as the sum of all heights. An empty slice list gives 0 by 0, which the Bitmap
            // constructor rejects.
            Bitmap bmp = new Bitmap(w, h, imgFormat);
            bmp.MakeTransparent(Color.White);

            // packedImg keeps the sheet after the local bmp reference is cleared below.
            packedImg = bmp;

            //设置背景透明       
            bmp.MakeTransparent(Color.White);

            //获得要输入的图片序列
            List<ImgSliceInfo> pngArray = imgSliceInfoArray;

            //循环绘制图片
            ImgSliceInfo tempPic;
            Image image;
            Rectangle destRect;
            Graphics g = Graphics.FromImage(bmp);
            for (int i = 0; i < pngArray.Count; i++)
            {
                tempPic = pngArray[i];
                image = tempPic.img;

                // Each slice is drawn at its startPoint, at its image's own width and height.
                destRect = new Rectangle(tempPic.startPoint.getX(), tempPic.startPoint.getY(), tempPic.img.Width, tempPic.img.Height);
                //绘制图片
                g.DrawImage(image, destRect);
            }
            // The Graphics object is flushed and released before the bitmap is saved.
            g.Flush();
            g.Dispose();
            //绘制完成，生成图片
            using (FileStream fs = new FileStream(this.OutputPath + "\\" + this.OutputFileName + ".png", FileMode.Create))
            {
                bmp.Save(fs, ImageFormat.Png);
            }
            bmp = null;

            // pngArray is the same list as imgSliceInfoArray, so this sorts the shared list in
            // place. The [IMGn] sections follow imgIndex, and the list stays in that order
            // afterwards.
            pngArray.Sort(CompareImgIndex);

            using (StreamWriter sw = new StreamWriter(new FileStream(_strFile, FileMode.Create), Encoding.UTF8))
            {
                // Lines end in CR LF whatever the platform.
                sw.NewLine = "\r\n";
                sw.WriteLine("[GLOBAL]");
                sw.WriteLine("USE_ALPHA={0}", alphaLevel);
                sw.WriteLine("TILE_NUM={0}", this.imgSliceInfoArray.Count);

                ImgSliceInfo tmp;

                for (int i = 0; i < this.imgSliceInfoArray.Count; i++)
                {
                    tmp = this.imgSliceInfoArray[i];
                    sw.WriteLine();
                    // Sections are numbered from 1, so the first slice after sorting is [IMG1].
                    sw.WriteLine("[IMG{0}]", i + 1);

                    // SOURCE_RECT is the slice's x, y, width and height on the sheet.
                    sw.WriteLine("SOURCE_RECT={0},{1},{2},{3}", tmp.startPoint.getX(), tmp.startPoint.getY(), tmp.img.Width, tmp.img.Height);

                    // INNER_RECT and SCALE are written only when innerRect is not all zeros. The
                    // inner rect is moved onto the sheet by adding its offset from srcRect to the
                    // start point. With a start of (0,40), innerRect at (5,6) and srcRect at
                    // (2,2), INNER_RECT begins at 3,44.
                    if (tmp.innerRect.X != 0 ||
                        tmp.innerRect.Y != 0 ||
                        tmp.innerRect.Width != 0 ||
                        tmp.innerRect.Height != 0)
                    {
                        sw.WriteLine("INNER_RECT={0},{1},{2},{3}",
                                tmp.startPoint.getX() + (tmp.innerRect.X - tmp.srcRect.X),
                                tmp.startPoint.getY() + (tmp.innerRect.Y - tmp.srcRect.Y),
                                tmp.innerRect.Width,
                                tmp.innerRect.Height);

                        sw.WriteLine("SCALE={0},{1},{2},{3},{4}",
                                tmp.ScaleFactor[0],
                                tmp.ScaleFactor[1],
                                tmp.ScaleFactor[2],
                                tmp.ScaleFactor[3],
                                tmp.ScaleFactor[4]);
                    }
                }
            }

            highLightItemIndex = -1;
        }
        //绘制图片
        private void drawImage()
        {
            // Does nothing unless compute has left a chosen layout in pr.
            if (pr == null)
            {
                return;
            }
            isComputing = true;

            // Builds a fresh PackingRect at pr's shrunk size instead of reusing pr. Its
            // constructor places the slices again and shrinks the size to the area actually used.
            PackingRect.PackingRect newRect = new PackingRect.PackingRect(pr.getWidth(), pr.getHeight(), imgSliceInfoArray);

            // From here the slice list is the packed list, in placement order, and the sheet
            // bounds follow the new layout.
            imgSliceInfoArray = newRect.pngs;
            imgBound.Width = newRect.getWidth();
            imgBound.Height = newRect.getHeight();

            PixelFormat imgFormat = PixelFormat.Format32bppArgb;

            if (alphaLevel == 0) { alphaLevel = 2; }


            Bitmap bmp = new Bitmap(newRect.getWidth(), newRect.getHeight(), imgFormat);
            bmp.MakeTransparent(Color.White);

            packedImg = bmp;
            //设置背景透明
            bmp.MakeTransparent(Color.White);

            //获得要输入的图片序列
            List<ImgSliceInfo> pngArray = newRect.pngs;

            //循环绘制图片
            ImgSliceInfo tempPic;
            Image image;
            Rectangle destRect;
            Graphics g = Graphics.FromImage(bmp);
            for (int i = 0; i < pngArray.Count; i++)
            {
                tempPic = pngArray[i];
                image = tempPic.img;

                // Positions and sizes come from each slice's rect start point here, not from
                // startPoint as in drawImage(w, h).
                destRect = new Rectangle(tempPic.rect.getStartP().getX(), tempPic.rect.getStartP().getY(), tempPic.rect.getWidth(), tempPic.rect.getHeight());
                //绘制图片
                g.DrawImage(image, destRect);
            }
            g.Flush();
            g.Dispose();
            //绘制完成，生成图片
            bmp.Save(this.OutputPath + "\\" + this.OutputFileName + ".png", ImageFormat.Png);
            bmp = null;

            pngArray.Sort(CompareImgIndex);

            using (StreamWriter sw = new StreamWriter(new FileStream(_strFile, FileMode.Create), Encoding.UTF8))
            {
                sw.NewLine = "\r\n";
                sw.WriteLine("[GLOBAL]");
                sw.WriteLine("USE_ALPHA={0}", alphaLevel);
                sw.WriteLine("TILE_NUM={0}", this.imgSliceInfoArray.Count);

                ImgSliceInfo tmp;

                for (int i = 0; i < this.imgSliceInfoArray.Count; i++)
                {
                    tmp = this.imgSliceInfoArray[i];
                    sw.WriteLine();
                    sw.WriteLine("[IMG{0}]", i + 1);

                    sw.WriteLine("SOURCE_RECT={0},{1},{2},{3}", tmp.rect.getStartP().getX(), tmp.rect.getStartP().getY(), tmp.rect.getWidth(), tmp.rect.getHeight());

                    // Only INNER_RECT depends on innerRect here; SCALE is written for every slice
                    // on this path.
                    if (tmp.innerRect.X != 0 ||
                        tmp.innerRect.Y != 0 ||
                        tmp.innerRect.Width != 0 ||
                        tmp.innerRect.Height != 0)
                    {
                        sw.WriteLine("INNER_RECT={0},{1},{2},{3}",
                                tmp.rect.getStartP().getX() + (tmp.innerRect.X - tmp.srcRect.X),
                                tmp.rect.getStartP().getY() + (tmp.innerRect.Y - tmp.srcRect.Y),
                                tmp.innerRect.Width,
                                tmp.innerRect.Height);
                    }

                    sw.WriteLine("SCALE={0},{1},{2},{3},{4}",
                            tmp.ScaleFactor[0],
                            tmp.ScaleFactor[1],
                            tmp.ScaleFactor[2],
                            tmp.ScaleFactor[3],
                            tmp.ScaleFactor[4]);
                }
            }

            highLightItemIndex = -1;

            // pr is cleared so that a later call without a new layout returns early. isComputing
            // is reset only on this path.
            newRect = null;
            pr = null;
            isComputing = false;
        }

        //计算，获得结果图片在各个单元图片的位置
        private void ComputePoint()
        {
            int totalHeight = 0;
            int maxWidth = 0;
            PackPoint lastOffset = null;
            foreach(ImgSliceInfo tmp in imgSliceInfoArray)
            {
                if (totalHeight == 0)
                {
                    tmp.startPoint = new PackPoint(0, 0);
                }
                else
                {
                    // lastOffset is replaced with a new PackPoint on each step, so no two slices
                    // share a start point object.
                    tmp.startPoint = lastOffset;   
                }

                lastOffset = new PackPoint(0, tmp.startPoint.getY() + tmp.img.Height);

                totalHeight += tmp.img.Height; 
                
                if (tmp.img.Width > maxWidth) maxWidth = tmp.img.Width;
            }

            drawImage(maxWidth, totalHeight);

          
        }

        /// <summary>
        /// Tries sheet widths from the sum of all slice widths down to the widest slice. For each
        /// width it raises the height until PackingRect fits every slice, and keeps the layout when
        /// its area is no larger than the last one kept. The last kept layout is then rendered by
        /// drawImage().
        /// </summary>
        void compute()
        {

            int size = imgSliceInfoArray.Count;
            isComputing = true;
            sortPngRects();
            int minWidth = 0;
            int totalArea = 0;
            // After sortPngRects the first slice is the tallest, so its height is the first height
            // tried. An empty list throws here on index 0.
            int maxHeight = imgSliceInfoArray[0].rect.getHeight();
            int minHeight = imgSliceInfoArray[imgSliceInfoArray.Count - 1].rect.getHeight();
            int avgWidth = imgSliceInfoArray[imgSliceInfoArray.Count - 1].rect.getWidth();
            int allHeight = 0;
            for (int i = 0; i < imgSliceInfoArray.Count; i++)
            {
                ImgSliceInfo sliceInfo = imgSliceInfoArray[i];

                int width = sliceInfo.rect.getWidth();
                int height = sliceInfo.rect.getHeight();

                // minWidth collects the largest slice width and totalArea the sum of widths;
                // together they bound the width search.
                minWidth = (minWidth > width) ? minWidth : width;
                avgWidth = (avgWidth > width) ? width : avgWidth;
                totalArea += width;
                allHeight += height;

            }

            for (int w = totalArea; w >= minWidth; w--)
            {
                int resultCount = results.Count;
                int h;
                // Each width starts from the height of the last kept layout, or from the tallest
                // slice when none has been kept yet.
                if (resultCount == 0)
                {
                    h = maxHeight;
                }
                else
                {
                    h = results[resultCount - 1].getHeight();
                }


                // The height grows one pixel at a time up to the sum of all heights. pr is still
                // null after this loop when no height in that range fit.
                while (h <= allHeight)
                {

                    pr = new PackingRect.PackingRect(w, h, imgSliceInfoArray);
                    if (pr.getArea() > 0)
                        break;

                    pr = null;
                    h++;
                }
                if (pr != null)
                {
                    if (resultCount > 0)
                    {
                        // Because results only takes layouts whose area does not grow, its last
                        // entry is the smallest area found.
                        if (pr.getArea() <= results[resultCount - 1].getArea() && pr.getArea() > 0)
                        {
                            results.Add(pr);
                        }
                    }
                    else
                    {
                        results.Add(pr);
                    }
                    // The kept layout's shrunk width is at most w. Jumping w to it, before the
                    // loop decrements, skips the widths in between.
                    w = pr.getWidth();
                    pr = null;
                }
            }

            // Throws when no layout was ever kept.
            pr = results[results.Count - 1];
            drawImage();
            isComputing = false;
        }


        private void compareByFileName(string[] strs)
        {
            // Bubble sort of paths by the number formed from the digits in each file name, the
            // part after the last backslash. "a\img2.png" sorts before "a\img10.png" because 2 <
            // 10. Paths whose numbers are equal keep their relative order.
            for (int i = strs.Length - 1; i > 0; i--)
            {
                for (int j = 0; j < i; j++)
                {
                    string filename1 = strs[j].Split('\\')[strs[j].Split('\\').Length - 1];
                    string filename2 = strs[j + 1].Split('\\')[strs[j + 1].Split('\\').Length - 1];
                    if (compareString(filename1, filename2) > 0)
                    {
                        string tempStr = strs[j];
                        strs[j] = strs[j + 1];
                        strs[j + 1] = tempStr;
                    }
                }
            }
        }

        private int compareString(string str1, string str2)
        {
            // Compares only the digit numbers from getInt, so "b1" and "a1" count as equal.
            int int1 = getInt(str1);
            int int2 = getInt(str2);
            if (int1 > int2)
                return 1;
            else if (int1 < int2)
                return -1;
            else
                return 0;
        }

        //获取字符串中数字字符依次组成的整数
        private int getInt(string str)
        {
            // Joins every digit in order and ignores all other characters, so "v1_img23" gives
            // 123. A long run of digits wraps around, because int arithmetic is unchecked by
            // default.
            int number = 0;
            char word;

            for (int i = 0; i < str.Length; i++)
            {
                word = str[i];

                if (word >= '0' && word <= '9')
                {
                    number = number * 10 + (word - '0');
                }
            }
            return number;
        }
    }
}

/*
 * Wraps an ImgControl built from the given bitmap in a user control of the requested size and
 * centers it inside. Requests for the cut image and the selected rectangle go straight to that
 * inner control.
 */
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;

namespace EditStyleLib
{
    public class CutControl : UserControl
    {
        private IContainer components = null;
        private Bitmap srcImg;
        public ImgControl imgControl;


        /// <summary>
        /// Disposes the designer container only on explicit disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码
        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // CutControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "CutControl";
            this.Size = new System.Drawing.Size(423, 344);
            this.ResumeLayout(false);

        }


        #endregion
        public CutControl(Bitmap img, int w, int h)
        {
            srcImg = img;
            this.Size = new Size(w, h);
            imgControl = new ImgControl(img, w,h);
            this.Controls.Add(imgControl);
            // Integer division centers the child. A 423-wide control holding a 300-wide child gets
            // a left offset of 61.
            imgControl.Left = (this.Width - imgControl.Width) / 2;
            imgControl.Top = (this.Height - imgControl.Height) / 2;
            this.BorderStyle = BorderStyle.Fixed3D ;
        }

        /// <summary>
        /// The result is whatever imgControl currently reports.
        /// </summary>
        public Bitmap getCuttedImage()
        {
            return imgControl.getCuttedImage();
        }

        public Rectangle getSeletedRectangle()
        {
            return imgControl.getSeletedRectangle();
        }
    }
}

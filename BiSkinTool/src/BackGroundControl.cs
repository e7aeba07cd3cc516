/*
 * Shows a clickable thumbnail for each background entry read from the background tab's template
 * css, and rebuilds the thumbnails whenever the proxy is assigned. Each thumbnail keeps its entry
 * in Tag. A click loads the key panel and cand template css files, finds the two styles the entry
 * names, and passes both to the parent tab box's ApplyBackground. The parent must be a
 * BiCustomBoxControl.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// The BACK entries of the background template, shown by their DEMO pictures; a click applies
    /// the entry's key panel style (keyPanel.css) and cand style (cand.css).
    /// </summary>
    public class BackGroundControl : FlowLayoutPanel
    {
        private BiIniOPProxy _proxy;

        public BackGroundControl()
        {
            AutoScroll = true;
        }

        /// <summary>
        /// Setting the proxy loads the thumbnails at once. The load reads
        /// proxy.BackBox.TemplateCssPath, which needs that box's own proxy, so that proxy must be
        /// set first.
        /// </summary>
        public BiIniOPProxy proxy
        {
            get { return _proxy; }
            set
            {
                _proxy = value;
                LoadBackgrounds();
            }
        }

        private static string TemplateDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory + BiConst.Template + "\\"; }
        }

        private void LoadBackgrounds()
        {
            // Clearing first keeps a second proxy assignment from adding a duplicate row of
            // thumbnails.
            Controls.Clear();
            string dir = TemplateDir;
            List<BackGroudStyle> styles;
            BiCssStyle.LoadBackGroupStyles(_proxy.BackBox.TemplateCssPath, out styles);
            foreach (BackGroudStyle style in styles)
            {
                // The loaded picture is also stored on the style entry, not only on the thumbnail.
                style.myIcon.icon = PictureStyleControl.LoadImage(dir + style.myIcon.name);
                PictureBox demo = new PictureBox();
                demo.Size = new Size(64, 48);
                demo.SizeMode = PictureBoxSizeMode.StretchImage;
                demo.BorderStyle = BorderStyle.FixedSingle;
                demo.Image = style.myIcon.icon;
                demo.Tag = style;
                demo.Click += new EventHandler(OnDemoClick);
                Controls.Add(demo);
            }
        }

        private void OnDemoClick(object sender, EventArgs e)
        {
            BackGroudStyle style = (BackGroudStyle)((Control)sender).Tag;
            // The template css files are read again on every click, so the lookups see their
            // current contents.
            TemplateStyle keyPanel = new TemplateStyle(_proxy.KeyPanelBox.TemplateCssPath, _proxy);
            keyPanel.LoadStyle();
            TemplateStyle cand = new TemplateStyle(_proxy.CandBox.TemplateCssPath, _proxy);
            cand.LoadStyle();
            ((BiCustomBoxControl)Parent).ApplyBackground(
                BiCss.FindStyle(keyPanel.CssStyleList, style.keyPanel.ToString()),
                BiCss.FindStyle(cand.CssStyleList, style.cand.ToString()));
        }
    }
}

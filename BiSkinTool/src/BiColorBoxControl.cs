/*
 * Builds a 16x16 swatch for each MyColors name, coloured by Color.FromName. A click turns the
 * swatch's colour into a new style that carries only that colour and passes it to the parent tab
 * box's ApplyStyle. The colour goes in as the highlight colour on the button-click tab and as the
 * normal colour on every other tab.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// A swatch for each MyColors; a click applies that colour as a new style to the tab's target.
    /// </summary>
    public class BiColorBoxControl : FlowLayoutPanel
    {
        private BiIniOPProxy _proxy;

        public BiColorBoxControl()
        {
            Height = 48;
            foreach (string name in Enum.GetNames(typeof(MyColors)))
            {
                Panel swatch = new Panel();
                swatch.Size = new Size(16, 16);
                swatch.Margin = new Padding(2);
                swatch.BorderStyle = BorderStyle.FixedSingle;
                swatch.BackColor = Color.FromName(name);
                swatch.Click += new EventHandler(OnSwatchClick);
                Controls.Add(swatch);
            }
        }

        public BiIniOPProxy proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }

        private void OnSwatchClick(object sender, EventArgs e)
        {
            BiCustomBoxControl box = Parent as BiCustomBoxControl;
            // Nothing happens until a loaded proxy is set and the box sits inside a
            // BiCustomBoxControl.
            if (_proxy == null || !_proxy.HasLoad || box == null)
            {
                return;
            }
            // Rebuilding the colour from its ARGB value gives a plain colour value rather than a
            // named one.
            Color color = Color.FromArgb(((Control)sender).BackColor.ToArgb());
            BiCssStyle style = new BiCssStyle();
            if (box.Kind == GroupPanels.buttonClick)
            {
                style.colorHighLight = color;
            }
            else
            {
                style.colorNormal = color;
            }
            box.ApplyStyle(style);
        }
    }
}

/*
 * Holds the content of one tool box tab: a filling content control, with an optional colour box
 * docked above it. Kind is found from this box's position among the proxy's seven boxes. It picks
 * the template css path and decides how ApplyStyle writes a style. The background tab sets the
 * PANEL and CAND back styles in gen.ini. The key panel, cand and list tabs set their category's
 * BACK_STYLE. The button tabs change each selected key. Every applied style is first added as a
 * new entry in the keyboard's current css, then the settings are updated and the category grid is
 * refreshed.
 */
using System;
using System.Windows.Forms;

namespace BiSkinTool
{
    /// <summary>
    /// The content of one tool box tab: a colour box (unless colors is false) above the tab's
    /// template styles. A chosen style is added to the screen's css and named by the tab's target.
    /// </summary>
    public class BiCustomBoxControl : UserControl
    {
        public BiColorBoxControl biColorBoxControl = new BiColorBoxControl();
        public BackGroundControl bgControl;
        public PictureStyleControl pictureStyleControl;
        private BiIniOPProxy _proxy;

        public BiCustomBoxControl(Control content, bool colors = true)
        {
            // At most one of these two fields is non-null, depending on the type of content.
            bgControl = content as BackGroundControl;
            pictureStyleControl = content as PictureStyleControl;
            content.Dock = DockStyle.Fill;
            Controls.Add(content);
            if (colors)
            {
                biColorBoxControl.Dock = DockStyle.Top;
                Controls.Add(biColorBoxControl);
            }
        }

        public BiIniOPProxy proxy
        {
            get { return _proxy; }
            set { _proxy = value; }
        }

        /// <summary>
        /// The tab this box stands in, found among the proxy's boxes in GroupPanels order.
        /// </summary>
        public GroupPanels Kind
        {
            get
            {
                // The array order must match the GroupPanels values. A box that is not one of the
                // seven gives -1.
                return (GroupPanels)Array.IndexOf(new BiCustomBoxControl[] { _proxy.BackBox, _proxy.KeyPanelBox,
                    _proxy.CandBox, _proxy.ListBox, _proxy.ButtonBackBox, _proxy.ButtonForeBox, _proxy.ButtonClickBox }, this);
            }
        }

        public string TemplateCssPath
        {
            get
            {
                string[] css = { TemplateCss.backGroud, TemplateCss.keyPanel, TemplateCss.cand, TemplateCss.list,
                    TemplateCss.btnBack, TemplateCss.btnFore, TemplateCss.btnClick };
                return AppDomain.CurrentDomain.BaseDirectory + css[(int)Kind];
            }
        }

        public void ApplyStyle(BiCssStyle template)
        {
            BiCss css = _proxy.BiKeyboardControl.BiCss;
            switch (Kind)
            {
                case GroupPanels.backGroud:
                    // The same template is passed for both, so ApplyBackground sees cand ==
                    // keyPanel and adds just one style.
                    ApplyBackground(template, template);
                    return;
                case GroupPanels.keyPanel:
                    SetStyle("PANEL", "BACK_STYLE", css.AddStyle(template));
                    break;
                case GroupPanels.cand:
                    SetStyle("CAND", "BACK_STYLE", css.AddStyle(template));
                    break;
                case GroupPanels.list:
                    SetStyle("LIST", "BACK_STYLE", css.AddStyle(template));
                    break;
                default:
                    if (_proxy.SelectedKeyItems == null || _proxy.SelectedKeyItems.Count == 0)
                    {
                        MessageBox.Show("请先在键盘上选择按键。");
                        return;
                    }
                    // The fore and back tabs add one shared style, once, for all selected keys.
                    // The click tab instead builds a style per key, because each key's pressed
                    // look keeps that key's own back style.
                    string id = Kind == GroupPanels.buttonClick ? null : css.AddStyle(template);
                    foreach (BiConfCategoryItem key in _proxy.SelectedKeyItems)
                    {
                        if (Kind == GroupPanels.buttonClick)
                        {
                            SetStyle(key.categoryName, "BACK_STYLE", css.AddStyle(Pressed(css, key, template)));
                        }
                        else
                        {
                            // The fore tab writes FORE_STYLE, and the back tab writes BACK_STYLE.
                            SetStyle(key.categoryName, Kind == GroupPanels.buttonFore ? "FORE_STYLE" : "BACK_STYLE", id);
                        }
                    }
                    break;
            }
            // The grid is refreshed once, after all categories have been written.
            _proxy.PropertiesControl.categoryListBox.UpdateInfo(_proxy.BiKeyboardControl.refFileItem);
        }

        /// <summary>
        /// The key's back style with the template's highlight (pressed) look.
        /// </summary>
        private static BiCssStyle Pressed(BiCss css, BiConfCategoryItem key, BiCssStyle template)
        {
            BiCssStyle back = css.FindStyle(key.attrList["BACK_STYLE"].ToRawString());
            // If the key's back style id is not found in the css, the pressed style starts from a
            // blank style.
            BiCssStyle style = back != null ? (BiCssStyle)back.Clone() : new BiCssStyle();
            style.refSliceNameHighLight = template.refSliceNameHighLight;
            style.imgIndexHighLight = template.imgIndexHighLight;
            style.sliceHighLight = template.sliceHighLight;
            style.colorHighLight = template.colorHighLight;
            return style;
        }

        private void SetStyle(string category, string attr, string id)
        {
            BiKeyboardControl keyboard = _proxy.BiKeyboardControl;
            // Settings are addressed by the current file's position in the manager's file list.
            int index = keyboard.confMgr.confFileList.IndexOf(keyboard.refFileItem);
            keyboard.confMgr.UpdateConfFileList(category, index, id, attr);
            BiConfCategoryItem catItem = keyboard.refFileItem.categoryList[category];
            // The change is reported through the proxy as if the cell had been edited in the grid.
            _proxy.OnCellValueChanged(index, catItem, catItem.attrList[attr]);
        }

        /// <summary>
        /// The screen's background: PANEL and CAND back styles, kept in gen.ini.
        /// </summary>
        public void ApplyBackground(BiCssStyle keyPanel, BiCssStyle cand)
        {
            BiKeyboardControl keyboard = _proxy.BiKeyboardControl;
            int index = keyboard.confMgr.confFileList.IndexOf(keyboard.refFileItem);
            string panelId = keyboard.BiCss.AddStyle(keyPanel);
            keyboard.confMgr.UpdateGenConfFile("PANEL", index, panelId, "BACK_STYLE");
            // When both arguments are the same object, the panel's id is reused instead of adding
            // a second identical style.
            keyboard.confMgr.UpdateGenConfFile("CAND", index, cand == keyPanel ? panelId : keyboard.BiCss.AddStyle(cand), "BACK_STYLE");
            // The whole keyboard is laid out again because the panel back style and the cand space
            // may have changed.
            keyboard.InitKeyboard(true);
            _proxy.PropertiesControl.categoryListBox.UpdateInfo(keyboard.refFileItem);
        }
    }
}

/*
 * Handles .cnd files: adding or deleting an ICON row adjusts the CAND category's ICON_NUM count.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BiSkinTool
{
    public class BiCndOPProxy : BiOperationProxy
    {
        public BiCndOPProxy()
        {
            _relateAttrs.Add("ICON", new KeyValuePair<string, string>("CAND", "ICON_NUM"));
        }
    }
}

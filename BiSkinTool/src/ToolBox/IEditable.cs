using System.Windows.Forms;

namespace BiSkinTool.ToolBox
{
    /// <summary>
    /// Fields that are editable by the PropertyGrid
    /// </summary>
    public enum Property
    {
        /// <summary>
        /// These are the only fields PropChangeHandler reports as changed.
        /// </summary>
        Text,
        ImageIndex
    }

    /// <summary>
    /// delegate for when a property changes.  You must define one of these
    /// for every collection editor that you create.
    /// 
    /// parameters: 
    ///  TabPage tabPage - The associated TabPage that is changing
    ///  Property prop - The property that is changing.
    ///  object oldValue - The old value before the change.
    /// </summary>
    public delegate void PropChangeHandler(TabPage tabPage, Property prop, object oldValue);
    /// <summary>
    /// The index is the position in the collection that the TabPage is added to or removed from.
    /// </summary>
    public delegate void CollectionChange(int index, TabPage value);
    public delegate void CollectionClear();
}

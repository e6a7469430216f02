// Stands in for the option groups of DevExpress.XtraTreeList.TreeList (OptionsBehavior, OptionsNavigation,
// OptionsView, OptionsSelection, OptionsDragAndDrop) and the DragNodesMode enum; the tree reads them as it
// draws and handles the mouse and keys.
namespace DevExpress.XtraTreeList
{
    public enum DragNodesMode { None, Single, Multiple }

    public class TreeListOptionsBehavior
    {
        /// <summary>Whether ShowEditor opens the in-place editor.</summary>
        public bool Editable { get; set; } = true;
    }

    public class TreeListOptionsNavigation
    {
        /// <summary>Whether Up/Down in the editor close it and move the focus.</summary>
        public bool MoveOnEdit { get; set; } = true;
    }

    public class TreeListOptionsView
    {
        public bool ShowColumns { get; set; } = true;
        public bool ShowHorzLines { get; set; } = true;
        public bool ShowVertLines { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
        /// <summary>Whether the top-level nodes have expand buttons.</summary>
        public bool ShowRoot { get; set; } = true;
    }

    public class TreeListOptionsSelection
    {
        public bool InvertSelection { get; set; }
    }

    public class TreeListOptionsDragAndDrop
    {
        public DragNodesMode DragNodesMode { get; set; }
    }
}

/*
 * Names the kinds of ribbon, menu, gallery and backstage controls as an internal enum whose values
 * count up from 1.
 */
using RalveVio;
using System.Windows.Forms.Design;

namespace RalveVio.Win64
{
    enum ControlType_wrapped
    {
        /// <summary>
        /// Starting at 1 leaves 0, the default value, with no name, and each later member takes the
        /// previous value plus one.
        /// </summary>
        Button = 1,
        ToolButton,
        RibbonMenuItem,
        RibbonButtonPanel,
        RibbonSeparator,
        ContextMenuItem,
        ContextMenuSeparator,
        MenuItemSeparator,
        DropDownButton,
        SplitButton,
        DropDownMenuGroup,
        GalleryControl,
        GalleryItem,
        GalleryGroup,
        CustomControl,
        TextBlock,
        Image,
        // Backstage controls
        BackStageTabItem,
        BackStageButton,
        BackStageSeparator,
        StackPanel,
        /// <summary>
        /// Unknown is 22, and adding a member above it shifts its value.
        /// </summary>
        Unknown
    }
}

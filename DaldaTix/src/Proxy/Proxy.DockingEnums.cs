namespace Proxy
{
    /// <summary>
    /// Every member in this file has an explicit value, so reordering members never changes its
    /// number.
    /// </summary>
    enum DockingContextStickerStyle_wrapped
    {
        StickerStyleWhidbey = 0,
        StickerStyleVisualStudio2005 = 1,
    }

    enum DockingDirection_wrapped
    {
        DockLeftOf   = 0,
        DockRightOf  = 1,
        DockTopOf    = 2,
        DockBottomOf = 3,
    }

    /// <summary>
    /// Most actions come in pairs whose -ing value is one less than the matching -ed value;
    /// Detaching and Dragging have no completed counterpart.
    /// </summary>
    enum DockingPaneAction_wrapped
    {
        PaneActionFloating = 0,
        PaneActionFloated = 1,
        PaneActionClosing = 2,
        PaneActionClosed = 3,
        PaneActionDocking = 4,
        PaneActionDocked = 5,
        PaneActionAttaching = 6,
        PaneActionAttached = 7,
        PaneActionPinning = 8,
        PaneActionPinned = 9,
        PaneActionCollapsing = 10,
        PaneActionCollapsed = 11,
        PaneActionExpanding = 12,
        PaneActionExpanded = 13,
        PaneActionActivated = 14,
        PaneActionDeactivated = 15,
        PaneActionDetaching = 16,
        PaneActionDragging = 17,
        PaneActionUnpinning = 18,
        PaneActionUnpinned = 19,
        PaneActionSplitterResizing = 20,
        PaneActionSplitterResized = 21,
    }

    enum DockingPaneCaptionButtonStyle_wrapped
    {
        PaneCaptionButtonDefault        = 0,
        PaneCaptionButtonOffice         = 1,
        PaneCaptionButtonOffice2003     = 2,
        PaneCaptionButtonThemedExplorerBar  = 3,
        PaneCaptionButtonThemedButton   = 4,
        PaneCaptionButtonThemedToolBar  = 5,
        PaneCaptionButtonThemedToolWindow = 6,
    }

    enum DockingPaneCaptionDirection_wrapped
    {
        PaneCaptionHorizontal = 0,
        PaneCaptionVertical = 1,
        PaneCaptionAutoByPosition = 2,
        PaneCaptionAutoBySize = 3,
    }

    enum DockingPaneEnableOptions_wrapped
    {
        PaneDisabled = 0,
        PaneEnableClient = 1,
        PaneEnableActions = 2,
        /// <summary>
        /// PaneEnabled is PaneEnableClient | PaneEnableActions (1 | 2 = 3); PaneDisabled has
        /// neither bit.
        /// </summary>
        PaneEnabled = 3,
    }

    /// <summary>
    /// Each value is a single bit and they can be OR-ed; PaneKeyboardUseAll is 0x01 | 0x02 | 0x04 |
    /// 0x08 = 0x0F. Without a Flags attribute, ToString prints an unnamed combination such as 0x03
    /// as 3.
    /// </summary>
    enum DockingPaneKeyboardNavigate_wrapped
    {
        PaneKeyboardUnused   = 0x00,
        PaneKeyboardUseAltMinus = 0x01,
        PaneKeyboardUseAltF6 = 0x02,
        PaneKeyboardUseAltF7 = 0x04,
        PaneKeyboardUseCtrlTab = 0x08,
        PaneKeyboardUseAll   = 0x0F,
    }

    /// <summary>
    /// The low bits choose the splitter look and 0x0100 and 0x0200 choose a gripper; they do not
    /// overlap, e.g. PaneSplitterGradient | PaneSplitterGripperOffice2003 = 0x0204.
    /// </summary>
    enum DockingPaneSplitterStyle_wrapped
    {
        PaneSplitterFlat   = 0x0000,
        PaneSplitter3D     = 0x0001,
        PaneSplitterSoft3D = 0x0002,
        PaneSplitterGradient = 0x0004,
        PaneSplitterGripperOfficeXP = 0x0100,
        PaneSplitterGripperOffice2003 = 0x0200,
    }

    enum DockingPaneType_wrapped
    {
        PaneTypeDockingPane = 0,
        PaneTypeTabbedContainer = 1,
        PaneTypeSplitterContainer = 2,
        PaneTypeMiniWnd = 3,

        PaneTypeClient = 4,
        PaneTypeAutoHidePanel = 5,
        PaneTypeSidePanel = 6,
    }

    /// <summary>
    /// Each option is its own bit and they may be combined, e.g. PaneNoCloseable | PaneNoFloatable
    /// = 5. No member is zero, so the default value names no option.
    /// </summary>
    enum PaneOptions_wrapped
    {
        PaneNoCloseable = 1,
        PaneNoHideable  = 2,
        PaneNoFloatable = 4,
        PaneNoCaption   = 8,
        PaneHasMenuButton = 16,
        PaneNoDockable    = 32,
    }

    /// <summary>
    /// The numbering has gaps at 25, 29 and 53, so a loop over the range must skip values with no
    /// member. STDCOLOR members run 1 to 28, XPCOLOR members 30 to 57.
    /// </summary>
    enum XTPColorManagerColor_wrapped
    {
        STDCOLOR_BACKGROUND                  = 1,      // The background color
        STDCOLOR_ACTIVECAPTION               = 2,      // An active caption background
        STDCOLOR_INACTIVECAPTION             = 3,      // An inactive caption
        STDCOLOR_MENU                        = 4,      // A menu background
        STDCOLOR_WINDOW                      = 5,      // A window background
        STDCOLOR_WINDOWFRAME                 = 6,      // A window frame color
        STDCOLOR_MENUTEXT                    = 7,      // Menu text color
        STDCOLOR_WINDOWTEXT                  = 8,      // Window text color
        STDCOLOR_CAPTIONTEXT                 = 9,      // A caption text color
        STDCOLOR_ACTIVEBORDER                = 10,     // An active window border
        STDCOLOR_INACTIVEBORDER              = 11,     // An inactive window border
        STDCOLOR_APPWORKSPACE                = 12,     // An app workspace color
        STDCOLOR_HIGHLIGHT                   = 13,     // A selected item background
        STDCOLOR_HIGHLIGHTTEXT               = 14,     // A text of the selected item
        STDCOLOR_BTNFACE                     = 15,     // A button face color
        STDCOLOR_BTNSHADOW                   = 16,     // A button shadow color
        STDCOLOR_GRAYTEXT                    = 17,     // A disabled text color
        STDCOLOR_BTNTEXT                     = 18,     // Button text color
        STDCOLOR_INACTIVECAPTIONTEXT         = 19,     // An inactive caption text color
        STDCOLOR_BTNHIGHLIGHT                = 20,     // A highlight button color
        STDCOLOR_3DDKSHADOW                  = 21,     // A dark shadow for 3D display elements
        STDCOLOR_3DLIGHT                     = 22,     // A light color for 3D display elements
        STDCOLOR_INFOTEXT                    = 23,     // A tooltip text color
        STDCOLOR_INFOBK                      = 24,     // A tooltip background
        STDCOLOR_HOTLIGHT                    = 26,     // A hot light
        STDCOLOR_GRADIENTACTIVECAPTION       = 27,     // A gradient active caption
        STDCOLOR_GRADIENTINACTIVECAPTION     = 28,     // A gradient inactive caption

        XPCOLOR_TOOLBAR_FACE                 = 30,     // A toolbar face color
        XPCOLOR_HIGHLIGHT                    = 31,     // A highlight background
        XPCOLOR_HIGHLIGHT_BORDER             = 32,     // A highlight border
        XPCOLOR_HIGHLIGHT_PUSHED             = 33,     // A pressed highlight background
        XPCOLOR_ICONSHADDOW                  = 34,     // An icons shadow
        XPCOLOR_GRAYTEXT                     = 35,     // A disabled text color
        XPCOLOR_HIGHLIGHT_CHECKED            = 36,     // A checked and pressed background color
        XPCOLOR_HIGHLIGHT_CHECKED_BORDER     = 37,     // A checked and highlighted border
        XPCOLOR_TOOLBAR_GRIPPER              = 38,     // A toolbar editor's gripper
        XPCOLOR_SEPARATOR                    = 39,     // A separator line
        XPCOLOR_DISABLED                     = 40,     // A disabled text
        XPCOLOR_MENUBAR_FACE                 = 41,     // A menu bar face
        XPCOLOR_MENUBAR_EXPANDED             = 42,     // Indicates if a menu face is expanded
        XPCOLOR_MENUBAR_BORDER               = 43,     // A menu bar border color

        XPCOLOR_MENUBAR_TEXT                 = 44,     // A menu bar text color
        XPCOLOR_HIGHLIGHT_TEXT               = 45,     // A highlighted text
        XPCOLOR_TOOLBAR_TEXT                 = 46,     // A toolbar text color
        XPCOLOR_PUSHED_TEXT                  = 47,     // A pressed text color

        XPCOLOR_TAB_INACTIVE_BACK            = 48,     // An inactive background
        XPCOLOR_TAB_INACTIVE_TEXT            = 49,     // An inactive text color
        XPCOLOR_HIGHLIGHT_PUSHED_BORDER      = 50,     // A pressed and highlighted border
        XPCOLOR_3DFACE                       = 51,     // A 3D face color
        XPCOLOR_3DSHADOW                     = 52,     // A 3D shadow color
        XPCOLOR_FRAME                        = 54,
        XPCOLOR_SPLITTER_FACE                = 55,
        XPCOLOR_LABEL                        = 56,
        XPCOLOR_STATICFRAME                  = 57,
    }

    enum VisualTheme_wrapped
    {
        /// <summary>
        /// ThemeDefault is 0, so the default value of this enum is ThemeDefault; themes run 0 to 12
        /// without gaps.
        /// </summary>
        ThemeDefault = 0,
        ThemeOffice = 1,
        ThemeOffice2003 = 2,
        ThemeNativeWinXP = 3,
        ThemeGrippered = 4,
        ThemeVisio = 5,
        ThemeWhidbey = 6,
        ThemeShortcutBar2003 = 7,
        ThemeExplorer = 8,
        ThemeVisualStudio2005 = 9,
        ThemeOffice2007 = 10,
        ThemeWord2007 = 11,
        ThemeOutlook2007 = 12
    }
} // namespace Proxy

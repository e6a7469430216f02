/*
 * Declares handler delegates for docking-pane events and internal enumerations for tab appearance,
 * system theme, image state, scale mode, tab layout and tooltip settings. Each delegate takes the
 * sender plus one event object whose type matches the event. Most enums use implicit numbering
 * from 0, so a member's integer value is its position. The color style, text format and tooltip
 * icon enums set their values explicitly.
 */
namespace Proxy
{
    #region OnRClick

    /// <summary>
    /// Every delegate here has the same shape: the sender, then one event object whose type name
    /// matches the event, and no return value.
    /// </summary>
    internal delegate void _DDockingPaneEvents_RClickEventHandler_wrapped(object sender, _DDockingPaneEvents_RClickEvent_wrapped p);

    #endregion


    #region OnAction

    internal delegate void _DDockingPaneEvents_ActionEventHandler_wrapped(object sender, _DDockingPaneEvents_ActionEvent_wrapped p);

    #endregion


    #region OnAttachPane

    internal delegate void _DDockingPaneEvents_AttachPaneEventHandler_wrapped(object sender, _DDockingPaneEvents_AttachPaneEvent_wrapped p);

    #endregion


    #region OnResizeClient

    internal delegate void _DDockingPaneEvents_ResizeClientEventHandler_wrapped(object sender, _DDockingPaneEvents_ResizeClientEvent_wrapped p);

    #endregion

    #region OnPanePopupMenu

    internal delegate void _DDockingPaneEvents_PanePopupMenuEventHandler_wrapped(object sender, _DDockingPaneEvents_PanePopupMenuEvent_wrapped p);
    
    #endregion

    #region OnGetClientBordersWidth

    internal delegate void _DDockingPaneEvents_GetClientBordersWidthEventHandler_wrapped(object sender, _DDockingPaneEvents_GetClientBordersWidthEvent_wrapped p);

    #endregion

    #region XTPTabAppearanceStyle

    /// <summary>
    /// Values are positional: xtpTabAppearancePropertyPage is 0 and
    /// xtpTabAppearancePropertyPageAccess2007 is 11, so inserting or reordering members shifts
    /// every later number.
    /// </summary>
    internal enum XTPTabAppearanceStyle_wrapped
    {
        xtpTabAppearancePropertyPage,
        xtpTabAppearancePropertyPageSelected,
        xtpTabAppearancePropertyPageFlat,
        xtpTabAppearancePropertyPage2003,
        xtpTabAppearanceStateButtons,
        xtpTabAppearanceVisualStudio,
        xtpTabAppearanceFlat,
        xtpTabAppearanceExcel,
        xtpTabAppearanceVisio,
        xtpTabAppearanceVisualStudio2005,
        xtpTabAppearancePropertyPage2007,
        xtpTabAppearancePropertyPageAccess2007,
    }

    #endregion

    #region  XTPCurrentSystemTheme
    /// <summary>
    /// xtpSystemThemeUnknown is 0, which makes it the default of an uninitialized field;
    /// xtpSystemThemeAuto is 6.
    /// </summary>
    internal enum XTPCurrentSystemTheme_wrapped
    {
        xtpSystemThemeUnknown,
        xtpSystemThemeBlue,
        xtpSystemThemeOlive,
        xtpSystemThemeSilver,
        xtpSystemThemeRoyale,
        xtpSystemThemeAero,
        xtpSystemThemeAuto,
    }
    #endregion

    #region XTPImageState

    /// <summary>
    /// Numbered 0 (xtpImageNormal) through 4 (xtpImagePressed) in declaration order.
    /// </summary>
    internal enum XTPImageState_wrapped
    {
        xtpImageNormal,
        xtpImageDisabled,
        xtpImageHot,
        xtpImageChecked,
        xtpImagePressed,
    }

    #endregion

    #region XTPScaleMode

    /// <summary>
    /// xtpScaleAuto is 0, xtpScalePixel 1 and xtpScaleTwip 2.
    /// </summary>
    internal enum XTPScaleMode_wrapped
    {
        xtpScaleAuto,
        xtpScalePixel,
        xtpScaleTwip 
    }

    #endregion

    #region XTPTabColorStyle

    /// <summary>
    /// Each member is a distinct power of two from 1 to 128, so each occupies its own bit. No
    /// member is 0, so the type's default value has no name.
    /// </summary>
    internal enum XTPTabColorStyle_wrapped
    {
        xtpTabColorDefault                = 1,
        xtpTabColorVisualStudio           = 2,
        xtpTabColorOffice2003             = 4,
        xtpTabColorWinXP                  = 8,
        xtpTabColorWhidbey                = 16,
        xtpTabColorOffice2007             = 32,
        xtpTabColorVisualStudio2008       = 64,
        xtpTabColorAccess2007             = 128,
    }

    #endregion

    #region XTPTabClientFrame

    internal enum XTPTabClientFrame_wrapped
    { 
        xtpTabFrameBorder,
        xtpTabFrameSingleLine,
        xtpTabFrameNone
    }
   
    #endregion


    #region XTPTabDrawTextFormat

    /// <summary>
    /// The horizontal choices use 0 to 2, while xtpTabDrawTextVCenter sits on its own bit, 4, so it
    /// never equals a horizontal value. For example, Center combined with VCenter gives 5, which
    /// has no member name.
    /// </summary>
    internal enum XTPTabDrawTextFormat_wrapped
    {
        xtpTabDrawTextLeft    = 0,
        xtpTabDrawTextCenter  = 1,
        xtpTabDrawTextRight   = 2,
        xtpTabDrawTextVCenter = 4,
    }
    #endregion

    #region XTPTabLayoutStyle

    /// <summary>
    /// Numbered 0 (AutoSize) to 5 (Rotated), so the type's default is xtpTabLayoutAutoSize.
    /// </summary>
    internal enum XTPTabLayoutStyle_wrapped
    {
        xtpTabLayoutAutoSize,
        xtpTabLayoutSizeToFit,
        xtpTabLayoutFixed,
        xtpTabLayoutCompressed,
        xtpTabLayoutMultiRow,
        xtpTabLayoutRotated,
    }

    #endregion

    #region XTPTabPosition

    /// <summary>
    /// Top 0, Left 1, Bottom 2, Right 3.
    /// </summary>
    internal enum XTPTabPosition_wrapped
    {
        xtpTabPositionTop,
        xtpTabPositionLeft,
        xtpTabPositionBottom,
        xtpTabPositionRight,
    }

    #endregion

    #region XTPTabToolTipBehaviour

    /// <summary>
    /// xtpTabToolTipNever is 0 and therefore the default.
    /// </summary>
    internal enum XTPTabToolTipBehaviour_wrapped
    {
        xtpTabToolTipNever, 
        xtpTabToolTipAlways,
        xtpTabToolTipShrinkedOnly
    }

    #endregion

    #region XTPToolTipIcon

    /// <summary>
    /// The explicit values 0 to 3 match what implicit numbering would give.
    /// </summary>
    internal enum XTPToolTipIcon_wrapped
    {
        xtpToolTipIconNone    = 0,
        xtpToolTipIconInfo    = 1,
        xtpToolTipIconWarning = 2,
        xtpToolTipIconError   = 3
    }

    #endregion

    #region XTPToolTipStyle

    /// <summary>
    /// Eight styles, numbered 0 (Standard) to 7 (Markup).
    /// </summary>
    internal enum XTPToolTipStyle_wrapped
    {
        xtpToolTipStandard,
        xtpToolTipBalloon,
        xtpToolTipOffice,
        xtpToolTipRTF,
        xtpToolTipLuna,
        xtpToolTipOffice2007,
        xtpToolTipHTML,
        xtpToolTipMarkup
    }

    #endregion

}

/*
 * Lists window kinds as an internal enumeration with fixed integer values, scoped to the nested
 * WindowListWrapped namespace. Because the numbers are given explicitly, integers from elsewhere
 * can be cast straight to a member.
 */
namespace RalveVio.Win64
{
    namespace WindowListWrapped
    {
        /// <summary>
        /// The underlying type is int, and internal keeps the enumeration visible only inside its
        /// own assembly.
        /// </summary>
        internal enum WindowType_wrapped
        {
            /// <summary>
            /// No member has the value 0, so default(WindowType_wrapped) or an uninitialised field
            /// is zero and matches no name.
            /// </summary>
            ViewWindow = 1,
            BrowserWindow = 2,
            ReportWindow = 3,
            GraphWindow = 4,
            HelpWindow = 5,
            ScriptWindow = 6,
            CommandWindow = 7,
            MsgWindow = 8,
            ToolPaletteWindow = 9,
            FloatingWindow = 10,
            MapRulerWindow = 11,
            InfoToolWindow = 12,
            LegendWindow = 13,
            /// <summary>
            /// The numbering skips 14 and 17, so casting either gives an unnamed value and
            /// Enum.IsDefined returns false.
            /// </summary>
            StatisticsWindow = 15,
            StatusBarWindow = 16,
            StatusBarPopupWindow = 18,
            ButtonPadWindow = 19,
            MimatrixWindow = 20,
            RasterWindow = 21,
            DcolorWindow = 22,
            AdjrasterWindow = 23,
            MacHelpWindow = 24,
            ToolbarWindow = 25,
            ToolbarMgrWindow = 26,
            ViewLegendWindow = 27,
            View3DgridWindow = 28,
            TablelistWindow = 29,
            ReportWindowRuler = 30,
            MaplistWindow = 31,
            ViewAdornmentWindow = 32,
            DatagridWindow = 33,
            BingGeoCodeWindow = 34,
            LegendDesignerWindow = 35,
            LayoutWindow = 36,
            CustomWpfWindow = 37,
            WorkspaceExplorer = 38,
            WindowList = 39,
            ToolManager = 40,
            TaskManager = 41,
            ConnectionListWindow = 42
        }
    }
}

/*
 * Takes a snapshot of a docking-pane manager's visual theme, options and the tab and panel paint
 * managers' settings, plus a 59-entry colour table, so they can be reapplied later. The
 * constructor fills two stores: the MiColors array, indexed by colour enum value, and the data
 * list, whose entries are position-coded. Restore rewrites the colours, then walks data with a
 * running index and assigns each value back to the property it came from. Restore only reads the
 * stored state, so one snapshot can be applied any number of times.
 */
using System.Collections.Generic;

namespace RalveVio {
    class MI_State {
        /// <summary>
        /// Outside code can only create an instance through the capturing constructor, so callers
        /// never get an object whose data list is empty.
        /// </summary>
        private MI_State() { }
        /// <summary>
        /// Value-type properties are boxed when added, so Restore must cast each entry to exactly
        /// the type it was stored as. The list holds bools, enums, ints, uints and one string.
        /// </summary>
        private readonly List<object> data = new List<object>();
        /// <summary>
        /// Null until the constructor sizes it to 60 entries.
        /// </summary>
        private uint[] MiColors;

        /// <summary>
        /// Captures the manager's look and options so Restore can put them back. Values go into
        /// data in a fixed order, and Restore reads them back by position, so any insert, removal
        /// or reorder here must be made at the same place there.
        /// </summary>
        public MI_State(Proxy.AxDockingPane_wrapped mngr) {
            int i;

            var DefaultGlobalSettings = new Proxy.DockingPaneGlobalSettingsClass_wrapped();
            // Index 0 is never filled or read; slots 1 to 59 hold the colours, one per
            // color-manager enum value.
            MiColors = new uint[60];
            // Colours come from a freshly created global-settings object, not from mngr.
            for (i = 1; i < 60; i++) {
                // Casting the loop index to the enum turns each number from 1 to 59 into a colour
                // key for the ColorManager indexer.
                MiColors[i] = DefaultGlobalSettings.ColorManager[(Proxy.XTPColorManagerColor_wrapped)i];
            }

            // Entry 0. The constructor adds 36 entries in total, and Restore reads the same 36 in
            // the same order.
            data.Add(mngr.VisualTheme);
            data.Add(mngr.Options.ShowDockingContextStickers);
            data.Add(mngr.Options.AlphaDockingContext);
            data.Add(mngr.Options.StickerStyle);
            data.Add(mngr.Options.HideGroupOnButtonClick);
            data.Add(mngr.Options.ShowFloatingFramePinButton);
            data.Add(mngr.Options.ThemedFloatingFrames);
            data.Add(mngr.Options.ShowCaptionMaximizeButton);
            data.Add(mngr.Options.HideClient);
            // The one reference-typed entry. Restore casts it back with a string cast, which also
            // passes a null value through.
            data.Add(mngr.Options.FloatingFrameCaption);
            data.Add(mngr.PaintManager.CaptionButtonStyle);
            data.Add(mngr.PaintManager.SplitterStyle);
            // TabPaintManager
            data.Add(mngr.TabPaintManager.Layout);
            data.Add(mngr.TabPaintManager.Appearance);
            data.Add(mngr.TabPaintManager.DisableLunaColors);
            data.Add(mngr.TabPaintManager.StaticFrame);
            data.Add(mngr.TabPaintManager.ClientFrame);
            data.Add(mngr.TabPaintManager.HotTracking);
            // Stored as an int, and Restore unboxes it as int, unlike the boolean flags around it.
            data.Add(mngr.TabPaintManager.SelectTabOnDragOver);
            // TabPaintManager.ColorSet
            data.Add(mngr.TabPaintManager.ColorSet.ButtonSelected);
            data.Add(mngr.TabPaintManager.ColorSet.PaneFace);
            data.Add(mngr.TabPaintManager.ColorSet.SelectedText);
            data.Add(mngr.TabPaintManager.ColorSet.HighlightText);
            data.Add(mngr.TabPaintManager.ColorSet.HeaderFaceDark);
            data.Add(mngr.TabPaintManager.ColorSet.HeaderFaceLight);
            data.Add(mngr.TabPaintManager.ColorSet.InActiveText);
            data.Add(mngr.TabPaintManager.ColorSet.NormalText);
            // PanelPaintManager
            data.Add(mngr.PanelPaintManager.Layout);
            data.Add(mngr.PanelPaintManager.Appearance);
            data.Add(mngr.PanelPaintManager.DisableLunaColors);
            data.Add(mngr.PanelPaintManager.HotTracking);
            data.Add(mngr.PanelPaintManager.SelectTabOnDragOver);
            // PanelPaintManager.ColorSet
            data.Add(mngr.PanelPaintManager.ColorSet.HighlightText);
            data.Add(mngr.PanelPaintManager.ColorSet.InActiveText);
            data.Add(mngr.PanelPaintManager.ColorSet.NormalText);
            data.Add(mngr.PanelPaintManager.ColorSet.SelectedText);
        }

        /// <summary>
        /// Casts rely on the exact order and types written by the constructor. A mismatch throws
        /// InvalidCastException partway through, after earlier values are already applied.
        /// </summary>
        public void Restore(Proxy.AxDockingPane_wrapped mngr) {
            // The index is local and starts at 0 on every call, and data is never changed, so
            // repeated calls or calls on another manager read the same values.
            int i = 0;
            int c;
            // A new settings object is created here too, matching how the constructor read the
            // colours.
            var GlobalSettings = new Proxy.DockingPaneGlobalSettingsClass_wrapped();
            // Colours are written back first, before any option below is assigned.
            for (c = 1; c < 60; c++)
                GlobalSettings.ColorManager.SetColor((Proxy.XTPColorManagerColor_wrapped)c, MiColors[c]);
            mngr.VisualTheme = (Proxy.VisualTheme_wrapped)data[i++];
            mngr.Options.ShowDockingContextStickers = (bool)data[i++];
            mngr.Options.AlphaDockingContext = (bool)data[i++];
            mngr.Options.StickerStyle = (Proxy.DockingContextStickerStyle_wrapped)data[i++];
            mngr.Options.HideGroupOnButtonClick = (bool)data[i++];
            mngr.Options.ShowFloatingFramePinButton = (bool)data[i++];
            mngr.Options.ThemedFloatingFrames = (bool)data[i++];
            mngr.Options.ShowCaptionMaximizeButton = (bool)data[i++];
            mngr.Options.HideClient = (bool)data[i++];
            mngr.Options.FloatingFrameCaption = (string)data[i++];
            mngr.PaintManager.CaptionButtonStyle = (Proxy.DockingPaneCaptionButtonStyle_wrapped)data[i++];
            mngr.PaintManager.SplitterStyle = (Proxy.DockingPaneSplitterStyle_wrapped)data[i++];
            // TabPaintManager
            mngr.TabPaintManager.Layout = (Proxy.XTPTabLayoutStyle_wrapped)data[i++];
            mngr.TabPaintManager.Appearance = (Proxy.XTPTabAppearanceStyle_wrapped)data[i++];
            mngr.TabPaintManager.DisableLunaColors = (bool)data[i++];
            mngr.TabPaintManager.StaticFrame = (bool)data[i++];
            mngr.TabPaintManager.ClientFrame = (Proxy.XTPTabClientFrame_wrapped)data[i++];
            mngr.TabPaintManager.HotTracking = (bool)data[i++];
            mngr.TabPaintManager.SelectTabOnDragOver = (int)data[i++];
            // TabPaintManager.ColorSet
            mngr.TabPaintManager.ColorSet.ButtonSelected = (uint)data[i++];
            mngr.TabPaintManager.ColorSet.PaneFace = (uint)data[i++];
            mngr.TabPaintManager.ColorSet.SelectedText = (uint)data[i++];
            mngr.TabPaintManager.ColorSet.HighlightText = (uint)data[i++];
            mngr.TabPaintManager.ColorSet.HeaderFaceDark = (uint)data[i++];
            mngr.TabPaintManager.ColorSet.HeaderFaceLight = (uint)data[i++];
            mngr.TabPaintManager.ColorSet.InActiveText = (uint)data[i++];
            mngr.TabPaintManager.ColorSet.NormalText = (uint)data[i++];
            // PanelPaintManager
            mngr.PanelPaintManager.Layout = (Proxy.XTPTabLayoutStyle_wrapped)data[i++];
            mngr.PanelPaintManager.Appearance = (Proxy.XTPTabAppearanceStyle_wrapped)data[i++];
            mngr.PanelPaintManager.DisableLunaColors = (bool)data[i++];
            mngr.PanelPaintManager.HotTracking = (bool)data[i++];
            mngr.PanelPaintManager.SelectTabOnDragOver = (int)data[i++];
            // PanelPaintManager.ColorSet
            mngr.PanelPaintManager.ColorSet.HighlightText = (uint)data[i++];
            mngr.PanelPaintManager.ColorSet.InActiveText = (uint)data[i++];
            mngr.PanelPaintManager.ColorSet.NormalText = (uint)data[i++];
            // Here the running index reaches 36, the number of entries the constructor added.
            mngr.PanelPaintManager.ColorSet.SelectedText = (uint)data[i++];
        }
    }
}

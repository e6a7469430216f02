/*
 * Wraps a DevExpress Bar so callers can create buttons, toggle buttons and sub-menus, and place,
 * insert or remove them without handling bar classes directly. A Register method builds the
 * BarItem on the bar's manager but does not show it. AddItem or InsertItem then places it on the
 * bar or in a menu and records the resulting link on the wrapper. Each wrapper holds at most one
 * link at a time, and RemoveItem clears it so the item can be placed again. Wrappers pass caption,
 * hint, grouping, paint style, alignment and enabled state through to the underlying item and
 * relay its clicks.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using System.Drawing;
using System.Windows;
using DevExpress.Utils;

namespace MiInfoEx
{
    public class MiInfoBar
    {
        #region Constructors
        /// <summary>
        /// Private, so a wrapper can only be built around an existing Bar through the internal
        /// constructor.
        /// </summary>
        MiInfoBar()
        { }

        internal MiInfoBar(Bar bar)
        {
            this.bar = bar;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Counts the links placed directly on the bar; items inside sub-menus aren't included.
        /// </summary>
        public int Count
        {
            get { return bar.ItemLinks.Count; }
        }
        #endregion
        
        #region Methods
        /// <summary>
        /// Calls go straight to the bar's manager, so each BeginUpdate needs a matching EndUpdate.
        /// </summary>
        public void BeginUpdate()
        {
            bar.Manager.BeginUpdate();
        }

        public void EndUpdate()
        {
            bar.Manager.EndUpdate();
        }
        public MiInfoButton RegisterButton(string caption, Image img)
        {
            // The image is added only when the manager's Images is an ImageCollection. Otherwise
            // the index stays -1 and the button is created without an image. Each call adds the
            // image again, even when it is the same image.
            int imgIndex = -1;
            if (bar.Manager.Images is ImageCollection)
            {
                ImageCollection iCol = bar.Manager.Images as ImageCollection;
                imgIndex = iCol.Images.Add(img);
            }

            BarButtonItem btItm;
            if (imgIndex >= 0)
                btItm = new BarButtonItem(bar.Manager, caption, imgIndex);
            else
                btItm = new BarButtonItem(bar.Manager, caption);

            // The hint repeats the caption, so the tooltip shows the same text.
            btItm.Hint = caption;

            return new MiInfoButton(btItm);
        }

        public MiInfoBar.MiInfoToggleButton RegisterToggleButton(string caption, Image img)
        {
            int imgIndex = -1;
            if (bar.Manager.Images is ImageCollection)
            {
                ImageCollection iCol = bar.Manager.Images as ImageCollection;
                imgIndex = iCol.Images.Add(img);
            }

            // A BarCheckItem is created bare, and its image index is set afterwards only when an
            // image was added.
            BarCheckItem tglItm = new BarCheckItem(bar.Manager);
            tglItm.Caption = caption;
            if (imgIndex >= 0)
                tglItm.ImageIndex = imgIndex;
            tglItm.Hint = caption;

            return new MiInfoBar.MiInfoToggleButton(tglItm);
        }

        public MiInfoMenu RegisterMenu(string caption, Image img)
        {
            int imgIndex = -1;
            if (bar.Manager.Images is ImageCollection)
            {
                ImageCollection iCol = bar.Manager.Images as ImageCollection;
                imgIndex = iCol.Images.Add(img);
            }
            BarSubItem menuItm;
            if (imgIndex >= 0)
                menuItm = new BarSubItem(bar.Manager, caption, imgIndex);
            else
                menuItm = new BarSubItem(bar.Manager, caption);

            menuItm.Hint = caption;
            return new MiInfoMenu(menuItm);
        }

        /// <summary>
        /// Setting ItemLink on an item that already holds a link throws, so an item must be removed
        /// before it is placed again.
        /// </summary>
        public void AddItem(MiInfoItem itm)
        {
            itm.ItemLink = bar.ItemLinks.Add(itm.Item);
        }

        /// <summary>
        /// Places the item inside the menu's drop-down rather than on the bar; menu.Item is a
        /// BarSubItem for every MiInfoMenu.
        /// </summary>
        public void AddItem(MiInfoMenu menu, MiInfoItem itm)
        {
            itm.ItemLink = (menu.Item as BarSubItem).AddItem(itm.Item);
        }

        /// <summary>
        /// before_itm must already be placed, because its link marks the insert position.
        /// </summary>
        public void InsertItem(MiInfoItem before_itm, MiInfoItem itm)
        {
            itm.ItemLink = bar.ItemLinks.Insert(before_itm.ItemLink, itm.Item);
        }

        public void InsertItem(MiInfoMenu menu, MiInfoItem before_itm, MiInfoItem itm)
        {
            itm.ItemLink = (menu.Item as BarSubItem).InsertItem(before_itm.ItemLink, itm.Item);
        }

        /// <summary>
        /// Inserts at a bar link index; for example, position 0 puts the item first.
        /// </summary>
        public void InsertItem(Int32 position, MiInfoItem itm)
        {
            itm.ItemLink = bar.ItemLinks.Insert(position, itm.Item);
        }

        public void InsertItem(MiInfoMenu menu, Int32 position, MiInfoItem itm)
        {
            // Looks up the link now at position in the menu and inserts before it, so position
            // must be an existing index. Appending after the last link needs AddItem instead.
            itm.ItemLink = (menu.Item as BarSubItem).InsertItem((menu.Item as BarSubItem).ItemLinks[position], itm.Item);
        }

        public void RemoveItem(MiInfoItem itm)
        {
            // Unplaced items are ignored. Clearing ItemLink afterwards lets the item be added
            // again.
            if (itm.ItemLink != null)
            {
                bar.ItemLinks.Remove(itm.ItemLink);
                itm.ItemLink = null;
            }
        }

        public void RemoveItem(MiInfoMenu menu, MiInfoItem itm)
        {
            if (itm.ItemLink != null)
            {
                (menu.Item as BarSubItem).RemoveLink(itm.ItemLink);
                itm.ItemLink = null;
            }
        }        
        #endregion
        
        #region Internals
        /// <summary>
        /// The wrapper's own copies of the DevExpress paint style and alignment choices, mapped in
        /// MiInfoItem.
        /// </summary>
        public enum ItemPaintStyle { Standard, Caption, CaptionGlyph }
        public enum MiInfoItemAlignment { Default, Left, Right }
        #endregion

        #region Abstract Classes
        /// <summary>
        /// Base for every bar entry. It keeps the BarItem it was built with, the link from its
        /// current placement, and a BeginGroup value remembered while it is unplaced.
        /// </summary>
        public abstract class MiInfoItem
        {
            protected internal BarItem itm;
            protected internal BarItemLink itemLink;
            private bool beginGroup;
            #region Properties
            public String Caption
            {
                get { return itm.Caption; }
                set { itm.Caption = value; }
            }

            public String Hint
            {
                get { return itm.Hint; }
                set { itm.Hint = value; }
            }

            /// <summary>
            /// Before placement, the stored flag is read and written. Once the item is linked, the
            /// link's BeginGroup is read, and a set also updates the stored flag so it is reapplied
            /// at the next placement.
            /// </summary>
            public Boolean BeginGroup
            {
                get { if (itemLink == null) return beginGroup; return itemLink.BeginGroup; }
                set { beginGroup = value; if (itemLink != null) itemLink.BeginGroup = beginGroup; }
            }

            public ItemPaintStyle PaintStyle
            {
                get 
                {
                    // Any DevExpress style other than Caption and CaptionGlyph reads back as
                    // Standard.
                    switch (itm.PaintStyle)
                    {
                        case BarItemPaintStyle.Caption:
                            return ItemPaintStyle.Caption;
                        case BarItemPaintStyle.CaptionGlyph:
                            return ItemPaintStyle.CaptionGlyph;
                        default:
                            return ItemPaintStyle.Standard;
                    }
                }
                set 
                {
                    switch (value)
                    {
                        case ItemPaintStyle.Caption:
                            itm.PaintStyle = BarItemPaintStyle.Caption;
                            break;
                        case ItemPaintStyle.CaptionGlyph:
                            itm.PaintStyle = BarItemPaintStyle.CaptionGlyph;
                            break;
                        default:
                            itm.PaintStyle = BarItemPaintStyle.Standard;
                            break;
                    }
                }
            }

            public MiInfoItemAlignment Alignment
            {
                get
                {
                    // Any alignment other than Left and Right reads back as Default.
                    switch (itm.Alignment)
                    {
                        case BarItemLinkAlignment.Left:
                            return MiInfoItemAlignment.Left;
                        case BarItemLinkAlignment.Right:
                            return MiInfoItemAlignment.Right;
                        default:
                            return MiInfoItemAlignment.Default;
                    }
                }
                set 
                {
                    switch (value)
                    {
                        case MiInfoItemAlignment.Left:
                            itm.Alignment = BarItemLinkAlignment.Left;
                            break;
                        case MiInfoItemAlignment.Right:
                            itm.Alignment = BarItemLinkAlignment.Right;
                            break;
                        default:
                            itm.Alignment = BarItemLinkAlignment.Default;
                            break;
                    }
                }
            }

            public Boolean Enabled
            {
                get { return itm.Enabled; }
                set { itm.Enabled = value; }
            }
            #endregion

            #region Events
            /// <summary>
            /// Backing delegate for Click. It is raised with this wrapper as sender rather than the
            /// DevExpress item.
            /// </summary>
            EventHandler ClickEvent;
            public event EventHandler Click
            {
                add { ClickEvent += value; }
                remove { if (ClickEvent != null) ClickEvent -= value; }
            }
            #endregion

            #region Constructors
            /// <summary>
            /// Private, so subclasses must supply a BarItem.
            /// </summary>
            MiInfoItem()
            {}

            protected internal MiInfoItem(BarItem itm)
            {
                this.itm = itm;
                // Every wrapped item starts with the Standard paint style, whatever it had before.
                itm.PaintStyle = BarItemPaintStyle.Standard;
                itm.ItemClick += itm_ItemClick;
            }
            #endregion

            #region Implementation
            internal BarItem Item
            {
                get { return itm; }
            }

            /// <summary>
            /// Assigning a link while one is held throws, while assigning null always succeeds and
            /// marks the item unplaced. A new link receives the remembered BeginGroup value.
            /// </summary>
            internal BarItemLink ItemLink
            {
                get { return itemLink; }
                set 
                {
                    if (value != null)
                    {
                        if (itemLink != null)
                            throw new ArgumentException("An item with the same key has already been added");
                        value.BeginGroup = beginGroup;
                    }
                    itemLink = value;
                }
            }

            protected internal void itm_ItemClick(object sender, ItemClickEventArgs e)
            {
                // Raised with empty EventArgs, so the DevExpress click details are not passed on.
                if (ClickEvent != null)
                    ClickEvent(this, new EventArgs());
            } 
            #endregion
        }
        #endregion

        #region Buttons Classes
        public class MiInfoButton : MiInfoItem
        {
            internal MiInfoButton(BarButtonItem itm) : base(itm) { }
        }

        public class MiInfoToggleButton : MiInfoItem
        {
            internal MiInfoToggleButton(BarCheckItem itm) : base(itm) { }

            public bool Checked
            {
                // itm is a BarCheckItem here, since the only constructor takes one.
                get { return (this.itm as BarCheckItem).Checked; }
                set { (this.itm as BarCheckItem).Checked = value; }
            }
        }

        public class MiInfoMenu : MiInfoItem
        {
            internal MiInfoMenu(BarSubItem itm)
                : base(itm)
            { }

            public int Count
            {
                // Counts the links placed in this sub-menu.
                get { return (this.itm as BarSubItem).ItemLinks.Count; }
            }
        }
        #endregion

        /// <summary>
        /// The wrapped bar. Its manager supplies the image collection and owns every item created
        /// here.
        /// </summary>
        private Bar bar;
    }
}

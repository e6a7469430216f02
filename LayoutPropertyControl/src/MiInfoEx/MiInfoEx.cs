/*
 * Hosts an info panel as a plugin of the host application and lets other code place its own
 * controls in that panel's layout. During `Init` the plugin creates a dock panel, puts a
 * `MiInfoExControl` in it and subscribes to host events. Those handlers then create the
 * `InfoControl`, add the panel to the menu, dock it on first use, and on closing save the edit
 * mode and dispose. Static events, raised through the `On...` methods with a null sender,
 * broadcast data, read-only, layout and table changes. Extensions register a
 * `FixedItemControllerBase` through `CreateItemsEventArgs.RegisterFixedItem`, which emits a
 * `FixedItemBase` subclass holding that controller in a static field. Each item instance then
 * builds its control through a `ControlWrapperBase` that finds its item through `staticFixedItem`.
 * The static `INFO_CONTROL` and `State` are shared by every static member.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.Utils.Serializing;
using DevExpress.XtraEditors;
using RalveVio;
using static RalveVio.MbCommands;
using System.Xml.Serialization;
using System.Collections.Generic;
using DevExpress.XtraBars;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using DevExpress.XtraLayout;
using System.Reflection.Emit;
using System.Reflection;
using System.Windows.Markup;
using System.Windows.Media;
using System.IO.IsolatedStorage;
using System.Security;
using System.Security.Permissions;
namespace MiInfoEx
{
    /// <summary>
    /// The host drives the instance through the explicit `IMiPlugin` members; the other public API
    /// is mostly static and works on the single `INFO_CONTROL`.
    /// </summary>
    public class MiInfoEx : IMiPlugin, IDisposable
    {
        #region IMiPlugin Members
        /// <summary>
        /// Name and description are read from the resources on every access.
        /// </summary>
        string IMiPlugin.PluginName { get { return Properties.Resources.PluginName; } }

        string IMiPlugin.PluginDescription { get { return Properties.Resources.PluginDescription; } }

        /// <summary>
        /// This GUID is the key passed to `GetPluginSettings` when settings are checked, saved and
        /// loaded, so changing it makes earlier saved settings unreachable.
        /// </summary>
        Guid IMiPlugin.PluginUID { get { return new Guid("4A3D7FC1-507A-4ceb-AE02-10118F030635"); } }

        Version IMiPlugin.PluginVersion { get { return new Version(1, 0); } }
        #endregion

        /// <summary>
        /// Event data for `DataChanged`, carrying the `LayoutFormData` that changed.
        /// </summary>
        public class DataChangedEventArgs : EventArgs
        {
            public DataChangedEventArgs(LayoutFormData data)
            {
                Data = data;
            }

            public LayoutFormData Data { get; private set; }
        }
        public delegate void DataChangedEventHandler(object sender, DataChangedEventArgs ev);

        /// <summary>
        /// Set in `Init`; `SetPanelIcon`, `host_Inited` and `host_AfterLoadPanels` all use it, so
        /// they depend on `Init` having reached the `AddDockPanel` call.
        /// </summary>
        internal MiDockPanel pnl;
        /// <summary>
        /// Created by the `Initing` handler rather than in `Init`.
        /// </summary>
        internal InfoControl control;

        /// <summary>
        /// Static so the static members can reach the panel control; it is null before `Init` and
        /// after `Dispose`, and `ReadOnly`, `MenuBar`, `RegisterInfoControl` and `UpdateData` would
        /// then throw a `NullReferenceException`.
        /// </summary>
        internal static MiInfoExControl INFO_CONTROL = null;
        /// <summary>
        /// `Init` sets it to `Init`, and to `Normal` only if every step succeeds. `host_Closing`
        /// sets it to `Closing` and `Dispose` to `Uninitialized`, so a failed `Init` leaves it at
        /// `Init`.
        /// </summary>
        public static MiHost.SPStates State { get; private set; }

        /// <summary>
        /// `GetCultureInfo` returns a cached read-only culture, so repeated reads are cheap and the
        /// result cannot be modified.
        /// </summary>
        public static CultureInfo cul_en { get { return CultureInfo.GetCultureInfo("en-US"); } }
        public static CultureInfo cul_cur { get { return CultureInfo.CurrentCulture; } }

        /// <summary>
        /// The order matters: the panel must exist before the control is added to it, and the host
        /// handlers are subscribed last. Any exception shows a message and skips the remaining
        /// steps, so no events may be hooked.
        /// </summary>
        void IMiPlugin.Init()
        {
            try
            {
                State = MiHost.SPStates.Init;

                // `pnlID` is the same ID returned by `RestoredPanels`.
                pnl = MiHost.AddDockPanel(Properties.Resources.PanelName, pnlID);
                // Where WPF is absent the call fails as a whole; the panel then has no icon.
                try { SetPanelIcon(); }
                catch (Exception) { }

                // The control receives the plugin instance as its owner; `Dock` `Fill` makes it
                // fill the whole panel.
                INFO_CONTROL = new MiInfoExControl(this);
                INFO_CONTROL.Dock = System.Windows.Forms.DockStyle.Fill;
                pnl.Controls.Add(INFO_CONTROL);

                // Panel placement is decided after the host has loaded panels, and settings are
                // written when the host closes.
                MiHost.AfterLoadPanels += new EventHandler(host_AfterLoadPanels);
                MiHost.Closing += new XmlDocumentEventHandler(host_Closing);

                MiHost.Initing += new EventHandler(MiHost_Initing);
                MiHost.Inited += new EventHandler(host_Inited);
                MiHost.AppActivated += new BoolEventHandler(MiHost_AppActivated);
                // Reached only if every earlier step succeeded.
                State = MiHost.SPStates.Normal;
            }
            catch (Exception e)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorPluginInit + Environment.NewLine + e.Message,
                     Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Loads a XAML resource from this assembly through a relative component URI and uses it as
        /// the panel icon. The cast throws if the resource root is not a `DrawingImage`; the caller
        /// swallows that exception.
        /// </summary>
        void SetPanelIcon()
        {
            System.Windows.Media.DrawingImage image = 
                (DrawingImage)System.Windows.Application.LoadComponent(new Uri("MiInfoEx;component/WPFImages/SP_INFO_Doc_16.xaml", System.UriKind.Relative));
            pnl.Icon = new ImageBrush(image);
        }

        /// <summary>
        /// Subscribed in `Init` but does nothing.
        /// </summary>
        void MiHost_AppActivated(object sender, BoolEventArgs ev)
        {

        }

        /// <summary>
        /// Runs when the host raises `Initing`; a failure leaves `control` null and is only
        /// reported.
        /// </summary>
        void MiHost_Initing(object sender, EventArgs e)
        {
            try
            {
                control = new InfoControl();
            }
            catch (System.Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorPluginInit + Environment.NewLine + ex.Message,
                     Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        void host_Inited(object sender, EventArgs e)
        {
            try
            {
                MiHost.AddPanelToMenu(pnl.Text,
                    MenuItemShortcut.CreateShortcut(MenuItemShortcut.ModifierKey.ModCtrl, (byte)System.Windows.Forms.Keys.I),
                    pnl.Text, pnl);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorPluginInit + Environment.NewLine + ex.Message,
                     Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);

            }
        }

        /// <summary>
        /// Safe to call more than once, because `INFO_CONTROL` is cleared after its first disposal.
        /// `host_Closing` calls it at the end of every close.
        /// </summary>
        public void Dispose()
        {
            if (INFO_CONTROL != null)
            {
                INFO_CONTROL.Dispose();
                INFO_CONTROL = null;
            }
            State = MiHost.SPStates.Uninitialized; 
        }

        /// <summary>
        /// A null settings node means nothing was saved for this plugin, as on first use, so the
        /// panel is docked right. Otherwise the host's restored position is kept.
        /// </summary>
        void host_AfterLoadPanels(object sender, EventArgs e)
        {
            if (MiHost.GetPluginSettings(((IMiPlugin)this).PluginUID) == null)
            {
                pnl.Dock = MiDockPanel.MiDockingStyle.Right;
            }
        }

        /// <summary>
        /// Returns a new one-element list on each read, naming this plugin's panel for the host's
        /// panel restore.
        /// </summary>
        System.Collections.Generic.List<Guid> IMiPlugin.RestoredPanels
        {
            get { return new System.Collections.Generic.List<Guid>() { pnlID }; }
        }

        /// <summary>
        /// `ValidatePage` runs before `SaveSettings`, so the page is validated before the edit mode
        /// is written. `Dispose` sits outside the try, so it runs even when validation or saving
        /// throws.
        /// </summary>
        void host_Closing(object sender, XmlDocumentEventArgs e)
        {
            try
            {
                State = MiHost.SPStates.Closing;
                if (INFO_CONTROL != null)
                {
                    INFO_CONTROL.ValidatePage();
                }
                SaveSettings(e.Document);
            }
            catch (Exception ex)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorPluginClose + Environment.NewLine + ex.Message,
                     Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            Dispose();
        }

        /// <summary>
        /// Instance field with a fixed value; it must stay equal across runs so the host can match
        /// a restored panel to this plugin.
        /// </summary>
        private Guid pnlID = new Guid("{D6711A83-C837-4371-A8A0-9C2A1335E471}");

        /// <summary>
        /// Writes `EditMode` as `bool.ToString`, that is "True" or "False". Nothing is written when
        /// the host returns no settings node. `INFO_CONTROL` must still be alive here, which holds
        /// because `Dispose` runs afterwards.
        /// </summary>
        private void SaveSettings(XmlDocument doc)
        {
            XmlNode root = MiHost.GetPluginSettings(doc, ((IMiPlugin)this).PluginUID);
            if (root != null)
            {
                Utils.MakeAttribute(root, "editmode").Value = INFO_CONTROL.EditMode.ToString();
            }
        }

        /// <summary>
        /// Errors while applying settings are reported, not rethrown, so a bad settings node does
        /// not stop the host.
        /// </summary>
        void IMiPlugin.LoadPluginSettings(XmlNode nd)
        {
            try
            {
                UpdateFromXml(nd);
            }
            catch (Exception e)
            {
                XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorString + Environment.NewLine + e.Message,
                     Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// A null node, a missing `editmode` attribute or an unparsable value all leave `EditMode`
        /// unchanged. For example "True" or "false" are applied, because `TryParse` ignores case,
        /// while "yes" is ignored.
        /// </summary>
        private void UpdateFromXml(XmlNode nd)
        {
            if (nd == null) return;
            XmlAttribute attr = null;
            attr = nd.Attributes["editmode"];
            bool bResult = false;
            if (attr != null && bool.TryParse(attr.Value, out bResult))
            {
                INFO_CONTROL.EditMode = bResult;
            }
        }

        /// <summary>
        /// Read-only is the inverse of the allow-edit button's pressed state; if the button is
        /// down, editing is allowed and this returns false.
        /// </summary>
        public static bool ReadOnly { get { return !INFO_CONTROL.btn_AllowEdit.Down; } }
        public static MiInfoBar MenuBar { get { return INFO_CONTROL.menuBar; } }
        #region Events
        /// <summary>
        /// This and the other static events below are raised with a null sender, so handlers must
        /// not rely on `sender`.
        /// </summary>
        public static event DataChangedEventHandler DataChanged;
        internal static void OnDataChanged(DataChangedEventArgs ev)
        {
            if (DataChanged != null)
                DataChanged(null, ev);
        }
        public static event BoolEventHandler ReadOnlyChanged;
        internal static void OnReadOnlyChanged(BoolEventArgs ev)
        {
            if (ReadOnlyChanged != null)
                ReadOnlyChanged(null, ev);
        }
        public static event EventHandler RefreshControl;
        internal static void OnRefreshControl(EventArgs ev)
        {
            if (RefreshControl != null)
                RefreshControl(null, ev);
        }
        public static event EventHandler RefreshDictionary;
        internal static void OnRefreshDictionary(EventArgs ev)
        {
            if (RefreshDictionary != null)
                RefreshDictionary(null, ev);
        }

        /// <summary>
        /// Cast numerically to DevExpress `LayoutVisibility` when an item's control is created, so
        /// the member order here decides which layout visibility an item receives.
        /// </summary>
        public enum ItemVisibility
        {
            Always,
            Never,
            OnlyInCustomization,
            OnlyInRuntime
        }

        /// <summary>
        /// Describes one kind of fixed layout item. `WrapperType` must derive from
        /// `ControlWrapperBase`, work with `XmlSerializer` and have a public parameterless
        /// constructor, because items create it by deserialization or through `Activator`.
        /// </summary>
        public abstract class FixedItemControllerBase
        {
            public abstract Type WrapperType { get; }
            public abstract string CustomizationName { get; }
            public virtual Image CustomizationImage { get { return null; } }
            public virtual bool AllowChangeTextLocation { get { return true; } }
            public virtual bool AllowChangeTextVisibility { get { return true; } }
            public virtual ItemVisibility Visibility { get { return ItemVisibility.Always; } }
            public MiTableInfo TableInfo { get; private set; }
            public IInfoLayoutController LayoutController { get; private set; }

            /// <summary>
            /// Called by `RegisterFixedItem` before the item type is registered with the layout, so
            /// `TableInfo` and `LayoutController` are set before any item exists.
            /// </summary>
            public virtual void Init(MiTableInfo TableInfo, IInfoLayoutController controller)
            {
                this.TableInfo = TableInfo;
                this.LayoutController = controller;
            }

            public virtual string DefaultText { get { return Properties.Resources.DefaultTextString; } }
        }

        /// <summary>
        /// Base for the object that owns an item's control and is serialized into `MiInfoExData`.
        /// Its public properties without `XmlIgnore` are part of the saved XML.
        /// </summary>
        public abstract class ControlWrapperBase : IDisposable
        {
            /// <summary>
            /// Excluded from XML, so the control is never serialized; the wrapper must create it
            /// again on each construction.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public Control ControlCore { get; set; }

            [XmlIgnore]
            [Browsable(false)]
            public FixedItemControllerBase Controller { get { return FixedItem.Controller; } }

            internal CreateItemsEventArgs.FixedItemBase FixedItem { get; set; }

            /// <summary>
            /// Picks up the item that is creating it. This only works inside `OnCreateControl`;
            /// built anywhere else, `staticFixedItem` is null, and `Controller`, `LayoutText` and
            /// `TextLocation` then throw.
            /// </summary>
            public ControlWrapperBase()
            {
                FixedItem = CreateItemsEventArgs.staticFixedItem;
            }

            /// <summary>
            /// `OnInitialize` and `OnDestroy` are called by the owning item after its control is
            /// created and before it is removed.
            /// </summary>
            public virtual void OnInitialize()
            {
            }

            public virtual void OnDestroy()
            {
            }

            /// <summary>
            /// Exceptions from `Dispose(bool)` are swallowed, so a failing override does not break
            /// the item's disposal.
            /// </summary>
            public void Dispose()
            {
                try
                {
                    Dispose(true);
                    GC.SuppressFinalize(this);
                }
                catch { }
            }

            protected virtual void Dispose(bool disposing)
            {
            }

            /// <summary>
            /// Runs only when `Dispose` was not called or failed before `SuppressFinalize`, passing
            /// false.
            /// </summary>
            ~ControlWrapperBase()
            {
                Dispose(false);
            }

            /// <summary>
            /// Overridable hooks with empty defaults for data, read-only and dictionary updates.
            /// </summary>
            public virtual void OnSetData(LayoutFormData fData, Dictionary<string, string> data)
            {
            }

            public virtual void OnReadOnly(bool bReadOnly)
            {
            }

            public virtual void OnUpdateDictionary()
            {
            }

            #region LayoutControl methods
            /// <summary>
            /// The layout text properties pass straight through to the owning item and are kept out
            /// of the wrapper's XML.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public string LayoutText { get { return FixedItem.Text; } set { FixedItem.Text = value; } }
            [XmlIgnore]
            [Browsable(false)]
            public bool LayoutTextVisibility { get { return FixedItem.TextVisible; } set { FixedItem.TextVisible = value; } }
            /// <summary>
            /// Maps DevExpress `Locations` to `TabAlignment` both ways. Any other value, such as
            /// `Locations.Default`, becomes `Left` in either direction.
            /// </summary>
            [XmlIgnore]
            [Browsable(false)]
            public TabAlignment TextLocation
            {
                get
                {
                    switch (FixedItem.TextLocation)
                    {
                        case DevExpress.Utils.Locations.Left: return TabAlignment.Left;
                        case DevExpress.Utils.Locations.Right: return TabAlignment.Right;
                        case DevExpress.Utils.Locations.Top: return TabAlignment.Top;
                        case DevExpress.Utils.Locations.Bottom: return TabAlignment.Bottom;
                        default: return TabAlignment.Left;
                    }
                }
                set
                {
                    switch (value)
                    {
                        case TabAlignment.Left: FixedItem.TextLocation = DevExpress.Utils.Locations.Left; break;
                        case TabAlignment.Right: FixedItem.TextLocation = DevExpress.Utils.Locations.Right; break;
                        case TabAlignment.Top: FixedItem.TextLocation = DevExpress.Utils.Locations.Top; break;
                        case TabAlignment.Bottom: FixedItem.TextLocation = DevExpress.Utils.Locations.Bottom; break;
                        default: FixedItem.TextLocation = DevExpress.Utils.Locations.Left; break;
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Holds a description for a class; it applies to classes only, once per class, and derived
        /// classes do not inherit it.
        /// </summary>
        [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
        public sealed class ControlDescriptionAttribute : Attribute
        {
            // This is a positional argument
            public string Description { get; private set; }

            private ControlDescriptionAttribute() { }
            public ControlDescriptionAttribute(string Description)
            {
                this.Description = Description;
            }
        }

        /// <summary>
        /// Given to `CreateItems` subscribers so they can register fixed items for a table layout.
        /// The internal constructor means only this assembly creates it.
        /// </summary>
        public class CreateItemsEventArgs : EventArgs
        {
            internal CreateItemsEventArgs(IInfoLayoutController lc, MiTableInfo TableInfo)
            {
                this.lc = lc;
                this.TableInfo = TableInfo;
            }

            public MiTableInfo TableInfo { get; private set; }

            private CreateItemsEventArgs() { }

            // serializable fixed item
            public void RegisterFixedItem(FixedItemControllerBase ctrler)
            {
                // The type name is the prefix plus the controller's class name. A controller class
                // `DateCtl` gives `FixedItemFactory_DateCtl`, so two controller classes with the
                // same short name in different namespaces map to one item type.
                const String assemblyName = "FixedItemFactory";
                string controlName = ctrler.GetType().Name;
                // instance name for this control class
                string instanceName = assemblyName + "_" + controlName;

                // `TypeName` of an emitted item equals its type name, so a name already among the
                // hidden fixed items means it is registered. A repeat call returns here without
                // emitting a type or calling `Init` again.
                if ((lc.GetLayout() as LayoutControl).HiddenItems.FixedItems.Select((itm) => { return itm.TypeName; }).Contains(instanceName)) return;

                AssemblyName aName = new AssemblyName(assemblyName);
                // Every new registration defines a separate run-only dynamic assembly holding one
                // type.
                AssemblyBuilder ab = AppDomain.CurrentDomain.DefineDynamicAssembly(aName, AssemblyBuilderAccess.Run);
                ModuleBuilder mb = ab.DefineDynamicModule(aName.Name);

                // No constructor is defined, so the emitted type gets a public default constructor
                // that calls the `FixedItemBase` constructor.
                TypeBuilder tb = mb.DefineType(instanceName,
                    TypeAttributes.Public, typeof(FixedItemBase));
                // Each emitted type has its own static `_ctrler`, so every item type keeps its own
                // controller.
                tb.DefineField("_ctrler", typeof(FixedItemControllerBase), FieldAttributes.Private | FieldAttributes.Static);
                Type type = tb.CreateType();

                // Must be set before any instance is created, because the `FixedItemBase`
                // constructor reads this field.
                type.GetField("_ctrler", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, ctrler);

                // The controller is initialised before the layout can create items of this type.
                ctrler.Init(TableInfo, lc);

                (lc.GetLayout() as LayoutControl).RegisterFixedItemType(type);
            }

            private IInfoLayoutController lc;

            /// <summary>
            /// Hand-off slot that is set while a wrapper is constructed and cleared afterwards.
            /// </summary>
            internal static FixedItemBase staticFixedItem;
            /// <summary>
            /// Base of the emitted item types. The layout creates instances from the registered
            /// type, and each instance gets its controller from its own type's static field.
            /// </summary>
            public abstract class FixedItemBase : LayoutControlItem, IFixedLayoutControlItem
            {
                /// <summary>
                /// One lock for all item types, so only one wrapper is built at a time and
                /// `staticFixedItem` cannot be overwritten during construction.
                /// </summary>
                private static readonly object locker = new object();

                internal ControlWrapperBase wrapper;
                /// <summary>
                /// XML restored by the layout serializer through the `MiInfoExData` setter; it is
                /// read only when the control is next created.
                /// </summary>
                private string serializableData;

                internal FixedItemControllerBase Controller { get; private set; }

                public FixedItemBase()
                {
                    // `GetType()` is the emitted subclass, so this reads that type's own `_ctrler`
                    // set in `RegisterFixedItem`.
                    Controller = GetType().GetField("_ctrler", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)
                        as FixedItemControllerBase;
                }

                /// <summary>
                /// The layout serializer saves and restores this. The getter serializes the current
                /// wrapper as `WrapperType`, with no XML declaration and no namespace declarations,
                /// so it needs a live wrapper. The setter only stores text for the next
                /// `OnCreateControl`.
                /// </summary>
                [XtraSerializableProperty]
                public string MiInfoExData
                {
                    get
                    {
                        StringBuilder builder = new StringBuilder();
                        using (XmlWriter writer = XmlWriter.Create(builder, new XmlWriterSettings() { OmitXmlDeclaration = true }))
                            new XmlSerializer(Controller.WrapperType).Serialize(writer, wrapper, new XmlSerializerNamespaces(new XmlQualifiedName[] { new XmlQualifiedName(string.Empty) }));
                        serializableData = builder.ToString();
                        return serializableData;
                    }
                    set { serializableData = value; }
                }

                /// <summary>
                /// -1 means no tab order was restored, so the control's own `TabIndex` is kept.
                /// </summary>
                private int tabOrder = -1;

                [XtraSerializableProperty]
                public int TabOrder
                {
                    // Reads the control's current `TabIndex`, so a save records the live value
                    // instead of the restored one.
                    get
                    {
                        tabOrder = wrapper.ControlCore.TabIndex;
                        return tabOrder;
                    }
                    set { tabOrder = value; }
                }

                /// <summary>
                /// Gives the emitted type's name, which `RegisterFixedItem` compares against.
                /// </summary>
                public override string TypeName { get { return GetType().Name; } }

                /// <summary>
                /// Builds the wrapper from saved XML when there is any, otherwise as a new
                /// instance. It then applies visibility and restored tab order and returns the
                /// wrapper's control. Failures are reported and return null.
                /// </summary>
                Control IFixedLayoutControlItem.OnCreateControl()
                {
                    lock (locker)
                    {
                        // Published before any wrapper constructor runs, so the
                        // `ControlWrapperBase` constructor binds the wrapper to this item; the
                        // `finally` clears it again.
                        staticFixedItem = this;
                        try
                        {
                            if (serializableData != null)
                            {
                                try
                                {
                                    // DTDs are prohibited and no resolver is set, so no external
                                    // content is resolved while reading.
                                    using (TextReader reader = new StringReader(serializableData))
                                    using (XmlReader xmlReader = XmlReader.Create(reader, new XmlReaderSettings() { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null }))
                                        wrapper = new XmlSerializer(Controller.WrapperType).Deserialize(xmlReader)
                                            as ControlWrapperBase;
                                }
                                catch (Exception) { }
                            }
                            // Also covers XML that failed to deserialize, since that exception is
                            // caught silently and leaves `wrapper` null.
                            if (wrapper == null)
                                wrapper = Activator.CreateInstance(Controller.WrapperType) 
                                    as ControlWrapperBase;

                            // The numeric cast relies on `ItemVisibility` and `LayoutVisibility`
                            // listing their members in the same order.
                            wrapper.FixedItem.Visibility = (DevExpress.XtraLayout.Utils.LayoutVisibility)Controller.Visibility;

                            // A restored tab order of 0 or more is applied to the new control.
                            if (tabOrder >= 0)
                            {
                                wrapper.ControlCore.TabIndex = tabOrder;
                            }

                            // `ControlCore` must have been set by the wrapper by now; a null
                            // control returned here gives the layout no control for the item.
                            return wrapper.ControlCore;
                        }
                        catch (Exception ex)
                        {
                            XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorExPluginCreate + Environment.NewLine + ex.Message,
                                 Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                            // The layout gets no control for this item after a failure.
                            return null;
                        }
                        finally { staticFixedItem = null; }
                    }
                }

                /// <summary>
                /// Forwards to the wrapper; errors are shown instead of rethrown.
                /// </summary>
                void IFixedLayoutControlItem.OnInitialize()
                {
                    try
                    {
                        if (wrapper != null)
                            wrapper.OnInitialize();
                    }
                    catch (Exception ex)
                    {
                        XtraMessageBox.Show(MiHost.MainHandle, Properties.Resources.ErrorExPluginCreate + Environment.NewLine + ex.Message,
                                 Properties.Resources.PluginName, MessageBoxButtons.OK, MessageBoxIcon.Error);

                    }
                }

                /// <summary>
                /// Disposes the control and drops the wrapper, so a later `OnCreateControl` builds
                /// a new one from `serializableData`; errors are swallowed.
                /// </summary>
                void IFixedLayoutControlItem.OnDestroy()
                {
                    try
                    {
                        if (wrapper != null)
                        {
                            wrapper.OnDestroy();
                            if (wrapper.ControlCore != null)
                                wrapper.ControlCore.Dispose();
                            wrapper = null;
                        }
                    }
                    catch { }
                }

                /// <summary>
                /// On explicit disposal the wrapper is disposed too; on finalization it is left to
                /// its own finalizer.
                /// </summary>
                protected override void Dispose(bool disposing)
                {
                    if (disposing)
                    {
                        if (wrapper != null)
                            wrapper.Dispose();
                    }
                    base.Dispose(disposing);
                }

                #region IFixedLayoutControlItem Members
                /// <summary>
                /// The customization members are answered by this type's controller.
                /// </summary>
                string IFixedLayoutControlItem.CustomizationName { get { return Controller.CustomizationName; } }
                Image IFixedLayoutControlItem.CustomizationImage { get { return Controller.CustomizationImage; } }
                bool IFixedLayoutControlItem.AllowChangeTextLocation { get { return Controller.AllowChangeTextLocation; } }
                bool IFixedLayoutControlItem.AllowChangeTextVisibility { get { return Controller.AllowChangeTextVisibility; } }
                /// <summary>
                /// Text clipping is never allowed, whatever the controller says.
                /// </summary>
                bool IFixedLayoutControlItem.AllowClipText { get { return false; } }
                DevExpress.XtraLayout.ILayoutControl IFixedLayoutControlItem.Owner { get { return Owner; } set { Owner = value; } }
                #endregion

                /// <summary>
                /// The default caption comes from the controller, which returns a resource string
                /// unless overridden.
                /// </summary>
                public override string GetDefaultText()
                {
                    return Controller.DefaultText;
                }
            }
        }

        public delegate void CreateItemsEventHandler(object sender, CreateItemsEventArgs ev);

        /// <summary>
        /// Raised to let subscribers register fixed items through
        /// `CreateItemsEventArgs.RegisterFixedItem`.
        /// </summary>
        public static event CreateItemsEventHandler CreateItems;
        internal static void OnCreateItems(CreateItemsEventArgs ev)
        {
            if (CreateItems != null)
                CreateItems(null, ev);
        }

        #region TableInfo events
        /// <summary>
        /// Identifies one cell by table, column and row, with its new string value.
        /// </summary>
        public class TableCellDataEventArgs : EventArgs
        {
            public string TableName { get; set; }
            public string ColumnName { get; set; }
            public string Value { get; set; }
            public int RowID { get; set; }
            public TableCellDataEventArgs(string tableName, string columnName, string value, int rowID)
            {
                this.TableName = tableName;
                this.ColumnName = columnName;
                this.Value = value;
                this.RowID = rowID;
            }
        }
        /// <summary>
        /// Raised with the cell data when a table cell is updated.
        /// </summary>
        public static event EventHandler<TableCellDataEventArgs> TableUpdated;
        internal static void OnTableUpdated(TableCellDataEventArgs data)
        {
            if (TableUpdated != null)
            {
                TableUpdated(null, data);
            }
        }

        /// <summary>
        /// Event data carrying the table whose layout or layout data is affected.
        /// </summary>
        public class TableInfoEventArgs : EventArgs
        {
            public MiTableInfo Table { get; private set; }
            public TableInfoEventArgs(MiTableInfo tableInfo)
            {
                Table = tableInfo;
            }
        }
        /// <summary>
        /// Before/After pairs bracket one operation each: creating, clearing, saving, loading and
        /// clearing layout data.
        /// </summary>
        public static event EventHandler<TableInfoEventArgs> BeforeCreateLayout;
        internal static void OnBeforeCreateLayout(MiTableInfo tInfo)
        {
            if (BeforeCreateLayout != null)
            {
                BeforeCreateLayout(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> AfterCreateLayout;
        internal static void OnAfterCreateLayout(MiTableInfo tInfo)
        {
            if (AfterCreateLayout != null)
            {
                AfterCreateLayout(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> BeforeClearLayout;
        internal static void OnBeforeClearLayout(MiTableInfo tInfo)
        {
            if (BeforeClearLayout != null)
            {
                BeforeClearLayout(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> AfterClearLayout;
        internal static void OnAfterClearLayout(MiTableInfo tInfo)
        {
            if (AfterClearLayout != null)
            {
                AfterClearLayout(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> BeforeSaveLayoutMeta;
        internal static void OnBeforeSaveLayoutMeta(MiTableInfo tInfo)
        {
            if (BeforeSaveLayoutMeta != null)
            {
                BeforeSaveLayoutMeta(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> AfterSaveLayoutMeta;
        internal static void OnAfterSaveLayoutMeta(MiTableInfo tInfo)
        {
            if (AfterSaveLayoutMeta != null)
            {
                AfterSaveLayoutMeta(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> BeforeLoadLayoutMeta;
        internal static void OnBeforeLoadLayoutMeta(MiTableInfo tInfo)
        {
            if (BeforeLoadLayoutMeta != null)
            {
                BeforeLoadLayoutMeta(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> AfterLoadLayoutMeta;
        internal static void OnAfterLoadLayoutMeta(MiTableInfo tInfo)
        {
            if (AfterLoadLayoutMeta != null)
            {
                AfterLoadLayoutMeta(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> BeforeClearLayoutMeta;
        internal static void OnBeforeClearLayoutMeta(MiTableInfo tInfo)
        {
            if (BeforeClearLayoutMeta != null)
            {
                BeforeClearLayoutMeta(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> AfterClearLayoutMeta;
        internal static void OnAfterClearLayoutMeta(MiTableInfo tInfo)
        {
            if (AfterClearLayoutMeta != null)
            {
                AfterClearLayoutMeta(null, new TableInfoEventArgs(tInfo));
            }
        }

        public class TableFileEventArgs : EventArgs
        {
            public MiTableInfo Table { get; private set; }
            public String FileName { get; private set; }
            public TableFileEventArgs(MiTableInfo tableInfo, String fileName)
            {
                Table = tableInfo;
                FileName = fileName;
            }
        }
        public static event EventHandler<TableInfoEventArgs> BeforeSaveLayoutFile;
        internal static void OnBeforeSaveLayoutFile(MiTableInfo tInfo, String fName)
        {
            if (BeforeSaveLayoutFile != null)
            {
                BeforeSaveLayoutFile(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> AfterSaveLayoutFile;
        internal static void OnAfterSaveLayoutFile(MiTableInfo tInfo, String fName)
        {
            if (AfterSaveLayoutFile != null)
            {
                AfterSaveLayoutFile(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> BeforeLoadLayoutFile;
        internal static void OnBeforeLoadLayoutFile(MiTableInfo tInfo, String fName)
        {
            if (BeforeLoadLayoutFile != null)
            {
                BeforeLoadLayoutFile(null, new TableInfoEventArgs(tInfo));
            }
        }
        public static event EventHandler<TableInfoEventArgs> AfterLoadLayoutFile;
        internal static void OnAfterLoadLayoutFile(MiTableInfo tInfo, String fName)
        {
            if (AfterLoadLayoutFile != null)
            {
                AfterLoadLayoutFile(null, new TableInfoEventArgs(tInfo));
            }
        }
        #endregion
        #endregion

        // external info control
        public static void RegisterInfoControl(Guid id, IInfoControl ctrl)
        {
            // Stores an external control under its ID in the info control; this requires `Init` to
            // have run.
            INFO_CONTROL.externalControls.Add(id, ctrl);
        }

        public static void UpdateData(string tableName, string columnName, int rowID, string value)
        {
            // The info control takes value before row ID, so the last two arguments change places
            // here.
            INFO_CONTROL.UpdateData(tableName, columnName, value, rowID);
        }
    }
}

using System;
using System.Collections.Generic;
using System.Xml;
using RalveVio;

namespace InfoExtension
{
    /// <summary>
    /// Adds the column hiding item (HiderWrapper) to the items that the info form's customization
    /// offers: each form that MiInfoEx builds gets the item type through its CreateItems event.
    /// </summary>
    public class InfoExtension : IMiPlugin
    {
        string IMiPlugin.PluginName { get { return "Расширения панели информации"; } }

        string IMiPlugin.PluginDescription { get { return "Скрытие колонок формы информации по условию"; } }

        Guid IMiPlugin.PluginUID { get { return new Guid("6C1E0B7A-2F4D-4C1B-9E55-3A8D2B7C4F10"); } }

        Version IMiPlugin.PluginVersion { get { return new Version(1, 0); } }

        List<Guid> IMiPlugin.RestoredPanels { get { return new List<Guid>(); } }

        void IMiPlugin.Init()
        {
            MiInfoEx.MiInfoEx.CreateItems += MiInfoEx_CreateItems;
        }

        void IMiPlugin.LoadPluginSettings(XmlNode nd)
        {
        }

        public void Dispose()
        {
            MiInfoEx.MiInfoEx.CreateItems -= MiInfoEx_CreateItems;
        }

        // Each form gets its own controller, which keeps that form's table and layout.
        void MiInfoEx_CreateItems(object sender, MiInfoEx.MiInfoEx.CreateItemsEventArgs ev)
        {
            ev.RegisterFixedItem(new HiderController());
        }
    }

    /// <summary>
    /// The column hiding item: it has no visible part on the form, so it is shown only while the
    /// form is customized.
    /// </summary>
    public class HiderController : MiInfoEx.MiInfoEx.FixedItemControllerBase
    {
        public override Type WrapperType { get { return typeof(HiderWrapper); } }

        public override string CustomizationName { get { return "Скрытие колонок"; } }

        public override MiInfoEx.MiInfoEx.ItemVisibility Visibility { get { return MiInfoEx.MiInfoEx.ItemVisibility.OnlyInCustomization; } }
    }
}

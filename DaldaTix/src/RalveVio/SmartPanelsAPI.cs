/*
 * Defines a public plugin contract, an internal dock manager contract, and public event handler
 * delegates. A plugin is disposable, exposes a name, description, Guid and Version, receives
 * settings as an XmlNode, and reports a list of panel Guids. The dock manager saves its layout to
 * a string and restores it along with a list of saved panel Guids.
 */
using System;
using System.Collections.Generic;
using System.Xml;

namespace RalveVio
{
    #region IPlugin

    public interface IMiPlugin : IDisposable
    {
        void Init();

        string PluginName { get; }
        string PluginDescription { get; }
        Guid PluginUID { get; }
        Version PluginVersion { get; }

        void LoadPluginSettings(XmlNode nd);

        List<Guid> RestoredPanels { get; }
    }
    
    #endregion

    #region IMiDockManager

    /// <summary>
    /// It has no access modifier, so it is internal to its assembly, unlike the public plugin
    /// interface.
    /// </summary>
    interface IMiDockManager
    {
        void BeginUpdate();
        void EndUpdate();

        string SaveLayoutToString();
        /// <summary>
        /// Takes a List&lt;Guid&gt;, the same type IMiPlugin.RestoredPanels returns.
        /// </summary>
        void RestoreLayoutFromString(string str, List<Guid> savedPanels);

        string Version { get; }

        MiDockPanel AddDockPanel(string title, Guid pnlID);
        void Close();
    }

    #endregion

    #region BoolEvent

    /// <summary>
    /// Each delegate pairs the sender with a dedicated argument type.
    /// </summary>
    public delegate void BoolEventHandler(object sender, BoolEventArgs e);

    #endregion

    #region FrontWindowChange

    public delegate void FrontWindowChangeEventHandler(object sender, FrontWindowChangeEventArgs e);

    #endregion

    #region MB

    public delegate void MBEventHandler(object sender, MBEventArgs e);
    public delegate void MBMenuEventHandler(object sender, MBMenuEventArgs e);

    public delegate void MBOneRowSelectedHandler(object sender, MBOneRowSelectedArgs e);

    #endregion

    #region HandleEvent

     public delegate void HandleEventHandler(object sender, HandleEventArgs e);
    
    #endregion

}

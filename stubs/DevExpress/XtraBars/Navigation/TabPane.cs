// Stand-in for DevExpress.XtraBars.Navigation.TabPane and TabNavigationPage: a Windows Forms TabControl whose
// pages carry their Caption as tab text; SelectedPage and SelectedPageChanged follow the selected tab.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraBars.Navigation
{
    public delegate void SelectedPageChangedEventHandler(object sender, SelectedPageChangedEventArgs e);

    public class SelectedPageChangedEventArgs : EventArgs
    {
        public SelectedPageChangedEventArgs(NavigationPageBase oldPage, NavigationPageBase page) { OldPage = oldPage; Page = page; }
        public NavigationPageBase OldPage { get; }
        public NavigationPageBase Page { get; }
    }

    public class NavigationPageBase : TabPage
    {
        public string Caption { get { return Text; } set { Text = value; } }
    }

    public class TabNavigationPage : NavigationPageBase
    {
    }

    public class TabPane : TabControl, ISupportInitialize
    {
        NavigationPageBase selected;

        public TabPane() { Pages = new TabPanePages(this); }

        public TabPanePages Pages { get; }
        public System.Drawing.Size RegularSize { get; set; }

        public event SelectedPageChangedEventHandler SelectedPageChanged;

        public NavigationPageBase SelectedPage
        {
            get { return SelectedTab as NavigationPageBase; }
            set { SelectedTab = value; }
        }

        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            NavigationPageBase old = selected;
            selected = SelectedPage;
            SelectedPageChanged?.Invoke(this, new SelectedPageChangedEventArgs(old, selected));
        }

        public void BeginInit() { }
        public void EndInit() { }
    }

    public class TabPanePages
    {
        readonly TabPane owner;
        internal TabPanePages(TabPane owner) { this.owner = owner; }
        public void AddRange(NavigationPageBase[] pages) { owner.TabPages.AddRange(pages); }
        public void Add(NavigationPageBase page) { owner.TabPages.Add(page); }
    }
}

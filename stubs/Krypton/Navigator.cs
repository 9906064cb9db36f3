// Stand-in for the Krypton Navigator (ComponentFactory.Krypton.Navigator), a commercial control
// that no package registry serves: a tab control whose pages raise Selecting/Deselecting with the
// page index, which a handler can cancel.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ComponentFactory.Krypton.Toolkit;

namespace ComponentFactory.Krypton.Navigator
{
    public enum ButtonDisplayLogic { None, Context, NextPrevious }
    public enum CloseButtonAction { None, RemovePage }
    public enum ButtonDisplay { Hide, Show }

    public class KryptonPageCancelEventArgs : CancelEventArgs
    {
        public KryptonPageCancelEventArgs(KryptonPage item, int index) { Item = item; Index = index; }
        public KryptonPage Item { get; private set; }
        public int Index { get; private set; }
    }

    public class NavigatorBar
    {
        public TabBorderStyle TabBorderStyle { get; set; }
    }

    public class NavigatorButton
    {
        public ButtonDisplayLogic ButtonDisplayLogic { get; set; }
        public CloseButtonAction CloseButtonAction { get; set; }
        public ButtonDisplay CloseButtonDisplay { get; set; }
    }

    public class KryptonPage : TabPage, ISupportInitialize
    {
        public int Flags { get; set; }
        public bool LastVisibleSet { get; set; }
        public string UniqueName { get; set; }
        public Size AutoHiddenSlideSize { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class KryptonNavigator : TabControl, ISupportInitialize
    {
        public KryptonNavigator() { Bar = new NavigatorBar(); Button = new NavigatorButton(); }
        public NavigatorBar Bar { get; private set; }
        public NavigatorButton Button { get; private set; }
        /// <summary>
        /// Pages here is the TabControl's own TabPageCollection, which takes any TabPage, while
        /// Krypton's navigator keeps a collection of KryptonPage.
        /// </summary>
        public TabPageCollection Pages { get { return TabPages; } }
        public new event EventHandler<KryptonPageCancelEventArgs> Selecting;
        public new event EventHandler<KryptonPageCancelEventArgs> Deselecting;
        public void BeginInit() { }
        public void EndInit() { }

        protected override void OnSelecting(TabControlCancelEventArgs e)
        {
            e.Cancel = Raise(Selecting, e) || e.Cancel;
            base.OnSelecting(e);
        }

        protected override void OnDeselecting(TabControlCancelEventArgs e)
        {
            e.Cancel = Raise(Deselecting, e) || e.Cancel;
            base.OnDeselecting(e);
        }

        private bool Raise(EventHandler<KryptonPageCancelEventArgs> handler, TabControlCancelEventArgs e)
        {
            var args = new KryptonPageCancelEventArgs(e.TabPage as KryptonPage, e.TabPageIndex);
            handler?.Invoke(this, args);
            return args.Cancel;
        }
    }
}

// Stand-in for the DevExpress WinForms controls (DevExpress is not served by any registry here),
// written from the callers: bar items show as labels in the status bar and the fluent title strip.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;

namespace DevExpress.XtraBars
{
    public enum BarItemLinkAlignment { Default, Left, Right }
    public enum BarCanDockStyle { None, Left, Top, Right, Bottom }
    public enum BarDockStyle { None, Left, Top, Right, Bottom }

    public class BarItem : Component
    {
        private string caption;
        private event EventHandler CaptionChanged;

        public string Caption { get => caption; set { caption = value; CaptionChanged?.Invoke(this, EventArgs.Empty); } }
        public int Id { get; set; }
        public string Name { get; set; }
        public BarItemLinkAlignment Alignment { get; set; }

        internal void AddLabel(Control host)
        {
            var label = new Label
            {
                Name = Name, Text = caption, AutoSize = true, TextAlign = ContentAlignment.MiddleLeft,
                Padding = new Padding(6, 0, 6, 0), Dock = Alignment == BarItemLinkAlignment.Right ? DockStyle.Right : DockStyle.Left
            };
            CaptionChanged += (s, e) => label.Text = caption;
            host.Controls.Add(label);
            label.BringToFront();
        }
    }

    public class BarStaticItem : BarItem
    {
        public StateAppearances ItemAppearance { get; } = new StateAppearances();
    }

    public class LinkPersistInfo
    {
        internal readonly BarItem Item;
        public LinkPersistInfo(BarItem item) { Item = item; }
    }

    public class BarOptions
    {
        public bool AllowQuickCustomization { get; set; }
        public bool DrawDragBorder { get; set; }
        public bool UseWholeRow { get; set; }
    }

    public class Bar
    {
        public string BarName { get; set; }
        public string Text { get; set; }
        public BarCanDockStyle CanDockStyle { get; set; }
        public BarDockStyle DockStyle { get; set; }
        public int DockCol { get; set; }
        public int DockRow { get; set; }
        public BarOptions OptionsBar { get; } = new BarOptions();
        public List<LinkPersistInfo> LinksPersistInfo { get; } = new List<LinkPersistInfo>();
    }

    public class BarDockControl : Panel
    {
        public BarManager Manager { get; set; }
    }

    public class BarManager : Component, ISupportInitialize
    {
        public BarManager(IContainer container) { container.Add(this); }
        public List<Bar> Bars { get; } = new List<Bar>();
        public List<BarDockControl> DockControls { get; } = new List<BarDockControl>();
        public List<BarItem> Items { get; } = new List<BarItem>();
        public Control Form { get; set; }
        public int MaxItemId { get; set; }
        public Bar StatusBar { get; set; }
        void ISupportInitialize.BeginInit() { }

        /// <summary>
        /// Only the status bar's items are drawn, as labels in the bottom dock control, and only if
        /// both exist at EndInit. Other bars and their dock, row and option settings are kept but
        /// not drawn, and items added after EndInit never appear, whereas DevExpress renders every
        /// bar.
        /// </summary>
        void ISupportInitialize.EndInit()
        {
            var bottom = DockControls.FirstOrDefault(d => d.Dock == DockStyle.Bottom);
            if (bottom != null && StatusBar != null)
                foreach (var link in StatusBar.LinksPersistInfo) link.Item.AddLabel(bottom);
        }
    }
}

namespace DevExpress.XtraBars.FluentDesignSystem
{
    public class FluentDesignForm : XtraForm
    {
        public FluentDesignFormControl FluentDesignFormControl { get; set; }
        public Control ControlContainer { get; set; }
        public Control NavigationControl { get; set; }
    }

    public class FluentDesignFormContainer : Panel { }

    public class FluentDesignFormControl : Control, ISupportInitialize
    {
        public FluentDesignFormControl() { Dock = DockStyle.Top; Height = 31; }
        public FluentDesignForm FluentDesignForm { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
        public FluentFormDefaultManager Manager { get; set; }
        void ISupportInitialize.BeginInit() { }
        /// <summary>
        /// Title-bar items become plain labels once, at EndInit; later additions to Items are not
        /// shown, unlike DevExpress.
        /// </summary>
        void ISupportInitialize.EndInit() { foreach (var item in Items) item.AddLabel(this); }
    }

    public class FluentFormDefaultManager : Component, ISupportInitialize
    {
        public FluentFormDefaultManager(IContainer container) { container.Add(this); }
        public Control Form { get; set; }
        public List<BarItem> Items { get; } = new List<BarItem>();
        public int MaxItemId { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

// Stand-in for the DevExpress WinForms controls (DevExpress is not served by any registry here),
// written from the callers: the accordion lays out one button per visible element, top-down.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraBars.Navigation
{
    public enum ScrollBarMode { Default, Hidden, Touch, Fluent }
    public enum ShowFilterControl { Auto, Always, Never }
    public enum AccordionControlViewType { Standard, HamburgerMenu }
    public enum ElementStyle { Group, Item }

    public class AccordionControl : Panel, ISupportInitialize
    {
        public List<AccordionControlElement> Elements { get; } = new List<AccordionControlElement>();
        /// <summary>
        /// These options are stored but not applied: no filter box, hamburger view or custom scroll
        /// bar is drawn, unlike DevExpress.
        /// </summary>
        public ScrollBarMode ScrollBarMode { get; set; }
        public ShowFilterControl ShowFilterControl { get; set; }
        public AccordionControlViewType ViewType { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { Relayout(); }

        internal void Relayout()
        {
            SuspendLayout();
            while (Controls.Count > 0) Controls[0].Dispose();
            int y = 0;
            Add(Elements, 0, true, ref y);
            ResumeLayout();
        }

        private void Add(List<AccordionControlElement> elements, int depth, bool shown, ref int y)
        {
            foreach (var element in elements)
            {
                element.Owner = this;
                bool show = shown && element.Visible;
                if (show)
                {
                    var button = new Button
                    {
                        Name = element.Name, Text = element.Text, TextAlign = ContentAlignment.MiddleLeft,
                        Bounds = new Rectangle(4 + 16 * depth, y, Width - 8 - 16 * depth, 32),
                        Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right
                    };
                    var target = element;
                    button.Click += (s, e) => target.OnClick();
                    Controls.Add(button);
                    y += 34;
                }
                // Child elements are laid out whether or not their parent is expanded, so Expanded
                // has no effect and groups never collapse, unlike DevExpress.
                Add(element.Elements, depth + 1, show, ref y);
            }
        }
    }

    public class AccordionControlElement : Component
    {
        private bool visible = true;
        private string text;
        internal AccordionControl Owner;

        public StateAppearances Appearance { get; } = new StateAppearances();
        public List<AccordionControlElement> Elements { get; } = new List<AccordionControlElement>();
        public ImageOptions ImageOptions { get; } = new ImageOptions();
        public string Name { get; set; }
        public object Tag { get; set; }
        public bool Expanded { get; set; }
        public ElementStyle Style { get; set; }
        public string Text { get => text; set { text = value; Owner?.Relayout(); } }
        public bool Visible { get => visible; set { visible = value; Owner?.Relayout(); } }
        public event EventHandler Click;

        internal void OnClick() => Click?.Invoke(this, EventArgs.Empty);
    }
}

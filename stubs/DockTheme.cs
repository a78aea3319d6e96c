// Stand-in for DockPanelSuite's theme packages (ThemeVS2005 and the like), which no registry
// here serves; DockPanelSuite 3.x throws on the first Show unless DockPanel.Theme is set.
// As plain as it can be: document tabs showing each TabText, a tool-window caption with the
// panel's title and a close button, and the auto-hide strip kept at zero size (under Mono it
// otherwise covers the side panels). Every other factory is the library's default.
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace xiaoshuoHelp
{
    public class DockTheme : ThemeBase, DockPanelExtender.IDockPaneStripFactory,
        DockPanelExtender.IDockPaneCaptionFactory, DockPanelExtender.IAutoHideStripFactory
    {
        public DockTheme()
        {
            using (DockPanel panel = new DockPanel())
            {
                foreach (var property in typeof(DockPanelExtender).GetProperties())
                    property.SetValue(Extender, property.GetValue(panel.Theme.Extender, null), null);
            }
            Extender.DockPaneStripFactory = this;
            Extender.DockPaneCaptionFactory = this;
            Extender.AutoHideStripFactory = this;
        }

        public DockPaneStripBase CreateDockPaneStrip(DockPane pane) { return new TabStrip(pane); }
        public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane) { return new Caption(pane); }
        public AutoHideStripBase CreateAutoHideStrip(DockPanel panel) { return new NoAutoHideStrip(panel); }

        class TabStrip : DockPaneStripBase
        {
            public TabStrip(DockPane pane) : base(pane) { }

            // A tool window holding one panel has its caption and no tab strip.
            protected override int MeasureHeight()
            {
                return Appearance == DockPane.AppearanceStyle.ToolWindow && Tabs.Count < 2 ? 0 : Font.Height + 8;
            }

            /// <summary>
            /// Empty here; the library's VS2005 strip scrolls an overflowing tab into view, while
            /// this strip lays tabs out from x = 0 and clips the ones past its width.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content) { }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int x = 0;
                foreach (Tab t in Tabs)
                {
                    int width = TextRenderer.MeasureText(t.Content.DockHandler.TabText, Font).Width + 12;
                    if (t == tab)
                        return new Rectangle(x, 0, width, Height);
                    x += width;
                }
                return Rectangle.Empty;
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                    if (GetTabBounds(Tabs[i]).Contains(point))
                        return i;
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            protected override void OnRefreshChanges() { Invalidate(); }

            protected override void OnPaint(PaintEventArgs e)
            {
                foreach (Tab tab in Tabs)
                {
                    Rectangle bounds = GetTabBounds(tab);
                    if (tab.Content == DockPane.ActiveContent)
                        e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    TextRenderer.DrawText(e.Graphics, tab.Content.DockHandler.TabText, Font, bounds, ForeColor);
                }
            }
        }

        class Caption : DockPaneCaptionBase
        {
            /// <summary>
            /// Only a close button; the library's VS2005 caption also carries auto-hide and options
            /// buttons.
            /// </summary>
            public Caption(DockPane pane) : base(pane)
            {
                Button close = new Button();
                close.Text = "X";
                close.Width = 24;
                close.Dock = DockStyle.Right;
                close.Click += delegate { DockPane.CloseActiveContent(); };
                Controls.Add(close);
            }

            protected override int MeasureHeight() { return Font.Height + 10; }

            protected override void OnRefreshChanges() { Invalidate(); }

            protected override void OnPaint(PaintEventArgs e)
            {
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, ClientRectangle, ForeColor,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.Left);
            }
        }

        class NoAutoHideStrip : AutoHideStripBase
        {
            public NoAutoHideStrip(DockPanel panel) : base(panel) { }

            protected override int MeasureHeight() { return 0; }

            protected override Rectangle GetTabBounds(Tab tab) { return Rectangle.Empty; }

            /// <summary>
            /// No tab is ever hit here, while the library's strip shows a tab for each auto-hidden
            /// window that brings it back.
            /// </summary>
            protected override IDockContent HitTest(Point point) { return null; }

            protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
            {
                base.SetBoundsCore(x, y, 0, 0, specified);
            }
        }
    }
}

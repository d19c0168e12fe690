// Stands in for a DockPanelSuite 3.x theme package, which no registry here serves: the library shows no
// panel until DockPanel.Theme is set. This plain theme draws captions, tabs, splitters and the
// drag-and-drop indicators in system colours.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;

namespace SMD3_Software
{
    /// <summary>
    /// Plain dock theme: fills every factory of the extender with simple controls in system colours.
    /// </summary>
    public class PlainDockTheme : ThemeBase
    {
        public PlainDockTheme()
        {
            PlainFactory factory = new PlainFactory();
            Extender.AutoHideStripFactory = factory;
            Extender.AutoHideWindowFactory = factory;
            Extender.WindowSplitterControlFactory = factory;
            Extender.DockWindowFactory = factory;
            Extender.DockPaneSplitterControlFactory = factory;
            Extender.DockPaneCaptionFactory = factory;
            Extender.DockPaneStripFactory = factory;
            Extender.DockIndicatorFactory = factory;
            Extender.DockOutlineFactory = factory;
            Extender.PaneIndicatorFactory = factory;
            Extender.PanelIndicatorFactory = factory;
        }

        /// <summary>
        /// Creates the theme's parts for the dock panel.
        /// </summary>
        private class PlainFactory : DockPanelExtender.IAutoHideStripFactory, DockPanelExtender.IAutoHideWindowFactory,
            DockPanelExtender.IWindowSplitterControlFactory, DockPanelExtender.IDockWindowFactory,
            DockPanelExtender.IDockPaneSplitterControlFactory, DockPanelExtender.IDockPaneCaptionFactory,
            DockPanelExtender.IDockPaneStripFactory, DockPanelExtender.IDockIndicatorFactory,
            DockPanelExtender.IDockOutlineFactory, DockPanelExtender.IPaneIndicatorFactory,
            DockPanelExtender.IPanelIndicatorFactory
        {
            public AutoHideStripBase CreateAutoHideStrip(DockPanel panel)
            {
                return new PlainAutoHideStrip(panel);
            }

            public DockPanel.AutoHideWindowControl CreateAutoHideWindow(DockPanel panel)
            {
                return new PlainAutoHideWindow(panel);
            }

            public SplitterBase CreateSplitterControl(ISplitterHost host)
            {
                return new PlainWindowSplitter(host);
            }

            public DockWindow CreateDockWindow(DockPanel panel, DockState dockState)
            {
                return new PlainDockWindow(panel, dockState);
            }

            /// <summary>
            /// The pane splitter is the library's own DockPane.SplitterControlBase, with no drawing
            /// or colours added by this theme, unlike the window splitter, which this factory
            /// paints in the ControlDark colour.
            /// </summary>
            public DockPane.SplitterControlBase CreateSplitterControl(DockPane pane)
            {
                return new DockPane.SplitterControlBase(pane);
            }

            public DockPaneCaptionBase CreateDockPaneCaption(DockPane pane)
            {
                return new PlainPaneCaption(pane);
            }

            public DockPaneStripBase CreateDockPaneStrip(DockPane pane)
            {
                return new PlainPaneStrip(pane);
            }

            public DockPanel.DockDragHandler.DockIndicator CreateDockIndicator(DockPanel.DockDragHandler dockDragHandler)
            {
                // The drag indicator is the library's own DockIndicator and not a themed subclass;
                // only the pane and panel squares that appear during a drag come from this
                // factory.
                return new DockPanel.DockDragHandler.DockIndicator(dockDragHandler);
            }

            public DockOutlineBase CreateDockOutline()
            {
                return new PlainDockOutline();
            }

            public DockPanel.IPaneIndicator CreatePaneIndicator(ThemeBase theme)
            {
                // The theme argument is ignored here and below, because the plain indicators take
                // all their colours from SystemColors and not from a theme's palette.
                return new PlainPaneIndicator();
            }

            public DockPanel.IPanelIndicator CreatePanelIndicator(DockStyle style, ThemeBase theme)
            {
                return new PlainPanelIndicator(style);
            }
        }

        /// <summary>
        /// The window that holds the panes of one dock side or of the documents.
        /// </summary>
        private class PlainDockWindow : DockWindow
        {
            /// <summary>
            /// Adds nothing to DockWindow, so every dock window keeps the library's base layout and
            /// painting.
            /// </summary>
            public PlainDockWindow(DockPanel panel, DockState dockState) : base(panel, dockState)
            {
            }
        }

        /// <summary>
        /// The window in which an auto-hidden content slides out: its splitter on the inner side, the pane in the rest.
        /// </summary>
        private class PlainAutoHideWindow : DockPanel.AutoHideWindowControl
        {
            public PlainAutoHideWindow(DockPanel panel) : base(panel)
            {
            }

            protected override void OnLayout(LayoutEventArgs levent)
            {
                DockStyle side = DockStyle.Top;
                switch (DockState)
                {
                    case DockState.DockLeftAutoHide:
                        side = DockStyle.Right;
                        break;
                    case DockState.DockRightAutoHide:
                        side = DockStyle.Left;
                        break;
                    case DockState.DockTopAutoHide:
                        side = DockStyle.Bottom;
                        break;
                }
                if (m_splitter.Dock != side)
                {
                    m_splitter.Dock = side;
                }
                base.OnLayout(levent);
                if (ActivePane != null)
                {
                    ActivePane.Bounds = DisplayingRectangle;
                }
            }
        }

        /// <summary>
        /// Splitter between a dock window and the rest of the panel; dragging it resizes the window.
        /// </summary>
        private class PlainWindowSplitter : SplitterBase
        {
            private readonly ISplitterHost host;

            public PlainWindowSplitter(ISplitterHost host)
            {
                this.host = host;
                BackColor = SystemColors.ControlDark;
            }

            protected override int SplitterSize
            {
                get { return host.DockPanel.Theme.Measures.SplitterSize; }
            }

            protected override void StartDrag()
            {
                ISplitterDragSource source = host as ISplitterDragSource;
                if (source != null && Parent != null)
                {
                    host.DockPanel.BeginDrag(source, Parent.RectangleToScreen(Bounds));
                }
            }
        }

        /// <summary>
        /// Caption of a docked pane: the panel's text and a close mark; dragging it moves the pane.
        /// </summary>
        private class PlainPaneCaption : DockPaneCaptionBase
        {
            public PlainPaneCaption(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            }

            private Rectangle CloseBounds
            {
                get { return new Rectangle(Width - Height, 0, Height, Height); }
            }

            private bool CanClose
            {
                get { return DockPane.ActiveContent != null && DockPane.ActiveContent.DockHandler.CloseButton; }
            }

            protected override int MeasureHeight()
            {
                return Font.Height + 6;
            }

            /// <summary>
            /// The caption draws only its text and a close mark. It has no auto-hide pin or options
            /// button like the library's packaged themes, so a pane cannot be switched to auto-hide
            /// from its caption.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                bool active = DockPane.IsActivated;
                Color fore = active ? SystemColors.ActiveCaptionText : SystemColors.InactiveCaptionText;
                e.Graphics.Clear(active ? SystemColors.ActiveCaption : SystemColors.InactiveCaption);
                Rectangle text = new Rectangle(4, 0, Width - Height - 4, Height);
                TextRenderer.DrawText(e.Graphics, DockPane.CaptionText, Font, text, fore,
                    TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                if (CanClose)
                {
                    TextRenderer.DrawText(e.Graphics, "x", Font, CloseBounds, fore,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
                }
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (!(CanClose && CloseBounds.Contains(e.Location)))
                {
                    base.OnMouseDown(e);
                }
            }

            protected override void OnMouseUp(MouseEventArgs e)
            {
                if (e.Button == MouseButtons.Left && CanClose && CloseBounds.Contains(e.Location))
                {
                    DockPane.CloseActiveContent();
                }
                else
                {
                    base.OnMouseUp(e);
                }
            }
        }

        /// <summary>
        /// Tab strip of a pane: one tab per content, the active one highlighted; a click switches content.
        /// </summary>
        private class PlainPaneStrip : DockPaneStripBase
        {
            public PlainPaneStrip(DockPane pane) : base(pane)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            }

            protected override int MeasureHeight()
            {
                return Font.Height + 8;
            }

            /// <summary>
            /// Only repaints and never scrolls. GetTabBounds shrinks all tabs to fit the strip, so
            /// every tab is always on screen. The tabs can get narrow, and their text is then cut
            /// with an ellipsis.
            /// </summary>
            protected override void EnsureTabVisible(IDockContent content)
            {
                Invalidate();
            }

            protected override int HitTest(Point point)
            {
                for (int i = 0; i < Tabs.Count; i++)
                {
                    if (GetTabBounds(Tabs[i]).Contains(point))
                    {
                        return i;
                    }
                }
                return -1;
            }

            public override GraphicsPath GetOutline(int index)
            {
                GraphicsPath path = new GraphicsPath();
                path.AddRectangle(RectangleToScreen(GetTabBounds(Tabs[index])));
                return path;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                int total = 0;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    total += TabWidth(Tabs[i]);
                }
                bool document = Appearance == DockPane.AppearanceStyle.Document;
                int x = 2;
                for (int i = 0; i < Tabs.Count; i++)
                {
                    int width = TabWidth(Tabs[i]);
                    // Tabs wider than the strip in total are scaled in proportion. For example,
                    // tabs of 100 and 200 in a strip 204 wide have a total of 300 against a limit
                    // of 200, so they become 66 and 133 wide. The integer division can leave a
                    // pixel or two unused.
                    if (total > Width - 4)
                    {
                        width = width * (Width - 4) / total;
                    }
                    if (Tabs[i].Content == tab.Content)
                    {
                        // Document tabs have no close button, unlike the document tabs of the
                        // library's packaged themes. Documents close through the caption or in
                        // code.
                        return new Rectangle(x, document ? 2 : 0, width, Height - 2);
                    }
                    x += width;
                }
                return Rectangle.Empty;
            }

            private int TabWidth(Tab tab)
            {
                return TextRenderer.MeasureText(tab.Content.DockHandler.TabText, Font).Width + 16;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                for (int i = 0; i < Tabs.Count; i++)
                {
                    Rectangle bounds = GetTabBounds(Tabs[i]);
                    if (Tabs[i].Content == DockPane.ActiveContent)
                    {
                        e.Graphics.FillRectangle(SystemBrushes.Window, bounds);
                    }
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                    TextRenderer.DrawText(e.Graphics, Tabs[i].Content.DockHandler.TabText, Font, bounds, SystemColors.ControlText,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine | TextFormatFlags.EndEllipsis);
                }
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                base.OnMouseDown(e);
                // Under Mono the library tracks no focus and DockPanel.ActiveDocument would keep the first
                // document; resuming the panel's layout makes it take the pane's active content again.
                if (Appearance == DockPane.AppearanceStyle.Document)
                {
                    DockPane.DockPanel.SuspendLayout(true);
                    DockPane.DockPanel.ResumeLayout(true, true);
                }
            }
        }

        /// <summary>
        /// Strips along the panel's edges with one tab per auto-hidden content; a click shows the content.
        /// </summary>
        private class PlainAutoHideStrip : AutoHideStripBase
        {
            private static readonly DockState[] States =
            {
                DockState.DockTopAutoHide, DockState.DockBottomAutoHide, DockState.DockLeftAutoHide, DockState.DockRightAutoHide
            };

            private System.Windows.Forms.Control host;

            public PlainAutoHideStrip(DockPanel panel) : base(panel)
            {
                SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            }

            // The strip spans the whole panel and relies on its Region to leave the middle free; Mono ignores
            // the Region of child controls, so the strip keeps behind the dock windows instead.
            protected override void OnParentChanged(EventArgs e)
            {
                base.OnParentChanged(e);
                if (host != null)
                {
                    host.ControlAdded -= HostControlAdded;
                }
                host = Parent;
                if (host != null)
                {
                    host.ControlAdded += HostControlAdded;
                    SendToBack();
                }
            }

            private void HostControlAdded(object sender, ControlEventArgs e)
            {
                SendToBack();
            }

            protected override int MeasureHeight()
            {
                return Font.Height + 8;
            }

            private List<KeyValuePair<Tab, Rectangle>> TabBounds()
            {
                List<KeyValuePair<Tab, Rectangle>> result = new List<KeyValuePair<Tab, Rectangle>>();
                foreach (DockState state in States)
                {
                    Rectangle strip = GetTabStripRectangle(state);
                    bool vertical = state == DockState.DockLeftAutoHide || state == DockState.DockRightAutoHide;
                    int position = vertical ? strip.Top : strip.Left;
                    PaneCollection panes = GetPanes(state);
                    for (int p = 0; p < panes.Count; p++)
                    {
                        for (int t = 0; t < panes[p].AutoHideTabs.Count; t++)
                        {
                            Tab tab = panes[p].AutoHideTabs[t];
                            int length = TextRenderer.MeasureText(tab.Content.DockHandler.TabText, Font).Width + 16;
                            Rectangle bounds = vertical ? new Rectangle(strip.Left, position, strip.Width, length)
                                : new Rectangle(position, strip.Top, length, strip.Height);
                            result.Add(new KeyValuePair<Tab, Rectangle>(tab, bounds));
                            position += length + 2;
                        }
                    }
                }
                return result;
            }

            protected override IDockContent HitTest(Point point)
            {
                foreach (KeyValuePair<Tab, Rectangle> tab in TabBounds())
                {
                    if (tab.Value.Contains(point))
                    {
                        return tab.Key.Content;
                    }
                }
                return null;
            }

            protected override Rectangle GetTabBounds(Tab tab)
            {
                foreach (KeyValuePair<Tab, Rectangle> item in TabBounds())
                {
                    if (item.Key.Content == tab.Content)
                    {
                        return item.Value;
                    }
                }
                return Rectangle.Empty;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(SystemColors.Control);
                using (StringFormat vertical = new StringFormat(StringFormatFlags.DirectionVertical))
                {
                    vertical.Alignment = StringAlignment.Center;
                    vertical.LineAlignment = StringAlignment.Center;
                    foreach (KeyValuePair<Tab, Rectangle> tab in TabBounds())
                    {
                        Rectangle bounds = tab.Value;
                        e.Graphics.DrawRectangle(SystemPens.ControlDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Height - 1);
                        string text = tab.Key.Content.DockHandler.TabText;
                        // A tab taller than wide lies on a left or right strip. GDI+ DrawString
                        // draws its text turned to run vertically, because TextRenderer has no
                        // vertical direction.
                        if (bounds.Height > bounds.Width)
                        {
                            e.Graphics.DrawString(text, Font, SystemBrushes.ControlText, bounds, vertical);
                        }
                        else
                        {
                            TextRenderer.DrawText(e.Graphics, text, Font, bounds, SystemColors.ControlText,
                                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.SingleLine);
                        }
                    }
                }
            }

            protected override void OnRefreshChanges()
            {
                Invalidate();
            }
        }

        /// <summary>
        /// Shows where a dragged pane would dock, as a coloured rectangle on the screen.
        /// </summary>
        private class PlainDockOutline : DockOutlineBase
        {
            private DragForm form;

            protected override void OnShow()
            {
                Rectangle bounds = OutlineBounds();
                if (bounds.IsEmpty)
                {
                    OnClose();
                    return;
                }
                if (form == null)
                {
                    form = new DragForm();
                    form.StartPosition = FormStartPosition.Manual;
                    form.BackColor = SystemColors.Highlight;
                    form.Opacity = 0.5;
                }
                form.Bounds = bounds;
                if (!form.Visible)
                {
                    form.Show(false);
                }
            }

            protected override void OnClose()
            {
                if (form != null)
                {
                    form.Close();
                    form = null;
                }
            }

            private Rectangle OutlineBounds()
            {
                DockPane pane = DockTo as DockPane;
                DockPanel panel = DockTo as DockPanel;
                if (pane != null)
                {
                    Rectangle area = pane.RectangleToScreen(pane.ClientRectangle);
                    // The outline is a fixed part of the target's area: half of a pane for a side,
                    // or the whole pane for tabbed, and a quarter of the panel. It is not the size
                    // the pane would really take after docking.
                    return Part(area, Dock == DockStyle.None ? DockStyle.Fill : Dock, 2);
                }
                if (panel != null)
                {
                    Rectangle area = panel.RectangleToScreen(panel.ClientRectangle);
                    return Part(area, Dock, 4);
                }
                // When DockTo is neither a pane nor a panel, the drop floats, and the outline
                // takes FloatWindowBounds as it stands.
                return FloatWindowBounds;
            }

            private static Rectangle Part(Rectangle area, DockStyle dock, int divisor)
            {
                switch (dock)
                {
                    case DockStyle.Left:
                        return new Rectangle(area.Left, area.Top, area.Width / divisor, area.Height);
                    case DockStyle.Right:
                        return new Rectangle(area.Right - area.Width / divisor, area.Top, area.Width / divisor, area.Height);
                    case DockStyle.Top:
                        return new Rectangle(area.Left, area.Top, area.Width, area.Height / divisor);
                    case DockStyle.Bottom:
                        return new Rectangle(area.Left, area.Bottom - area.Height / divisor, area.Width, area.Height / divisor);
                    default:
                        return area;
                }
            }
        }

        /// <summary>
        /// Five squares over the pane under the mouse (left, top, right, bottom, centre for tabbed).
        /// </summary>
        private class PlainPaneIndicator : System.Windows.Forms.Control, DockPanel.IPaneIndicator
        {
            private const int Cell = 28;
            private static readonly DockStyle[] Styles = { DockStyle.Top, DockStyle.Left, DockStyle.Fill, DockStyle.Right, DockStyle.Bottom };
            private DockStyle status = DockStyle.None;

            public PlainPaneIndicator()
            {
                Size = new Size(3 * Cell, 3 * Cell);
            }

            public DockStyle Status
            {
                get { return status; }
                set
                {
                    status = value;
                    Invalidate();
                }
            }

            public GraphicsPath DisplayingGraphicsPath
            {
                get
                {
                    GraphicsPath path = new GraphicsPath();
                    foreach (DockStyle style in Styles)
                    {
                        path.AddRectangle(CellBounds(style));
                    }
                    return path;
                }
            }

            public DockStyle HitTest(Point point)
            {
                if (!Visible)
                {
                    return DockStyle.None;
                }
                Point client = PointToClient(point);
                foreach (DockStyle style in Styles)
                {
                    if (CellBounds(style).Contains(client))
                    {
                        return style;
                    }
                }
                return DockStyle.None;
            }

            private static Rectangle CellBounds(DockStyle style)
            {
                switch (style)
                {
                    case DockStyle.Top:
                        return new Rectangle(Cell, 0, Cell, Cell);
                    case DockStyle.Left:
                        return new Rectangle(0, Cell, Cell, Cell);
                    case DockStyle.Right:
                        return new Rectangle(2 * Cell, Cell, Cell, Cell);
                    case DockStyle.Bottom:
                        return new Rectangle(Cell, 2 * Cell, Cell, Cell);
                    default:
                        return new Rectangle(Cell, Cell, Cell, Cell);
                }
            }

            /// <summary>
            /// The library's indicators are drawn from images. Here each cell is painted by
            /// PaintCell, and the cell under the mouse is filled with the Highlight colour.
            /// </summary>
            protected override void OnPaint(PaintEventArgs e)
            {
                foreach (DockStyle style in Styles)
                {
                    PaintCell(e.Graphics, CellBounds(style), style, status == style);
                }
            }
        }

        /// <summary>
        /// One square at an edge (or the centre) of the dock panel for docking to the whole panel.
        /// </summary>
        private class PlainPanelIndicator : System.Windows.Forms.Control, DockPanel.IPanelIndicator
        {
            private readonly DockStyle style;
            private DockStyle status = DockStyle.None;

            public PlainPanelIndicator(DockStyle style)
            {
                this.style = style;
                Size = new Size(28, 28);
            }

            public DockStyle Status
            {
                get { return status; }
                set
                {
                    status = value;
                    Invalidate();
                }
            }

            public DockStyle HitTest(Point point)
            {
                return Visible && ClientRectangle.Contains(PointToClient(point)) ? style : DockStyle.None;
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                PaintCell(e.Graphics, ClientRectangle, style, status == style);
            }
        }

        /// <summary>
        /// Paints one indicator square with a bar on the side it docks to.
        /// </summary>
        private static void PaintCell(Graphics graphics, Rectangle cell, DockStyle style, bool hot)
        {
            graphics.FillRectangle(hot ? SystemBrushes.Highlight : SystemBrushes.Window, cell);
            graphics.DrawRectangle(SystemPens.ControlDarkDark, cell.X, cell.Y, cell.Width - 1, cell.Height - 1);
            Rectangle inner = Rectangle.Inflate(cell, -6, -6);
            Rectangle bar = inner;
            switch (style)
            {
                case DockStyle.Left:
                    bar.Width = inner.Width / 3;
                    break;
                case DockStyle.Right:
                    bar.X = inner.Right - inner.Width / 3;
                    bar.Width = inner.Width / 3;
                    break;
                case DockStyle.Top:
                    bar.Height = inner.Height / 3;
                    break;
                case DockStyle.Bottom:
                    bar.Y = inner.Bottom - inner.Height / 3;
                    bar.Height = inner.Height / 3;
                    break;
            }
            graphics.DrawRectangle(SystemPens.ControlDarkDark, inner);
            graphics.FillRectangle(SystemBrushes.ControlDark, bar);
        }
    }
}

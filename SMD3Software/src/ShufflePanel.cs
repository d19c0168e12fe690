/*
 * Hosts Form objects as child controls of a scrollable panel. When a form is added, its move,
 * resize-end, closing and visibility events are hooked. A form at (0,0) or at a negative position
 * is placed in the first free spot found by scanning. The form then joins `forms`, the list used
 * for both placement and snapping. After a resize ends, the form's left and top edges snap to the
 * screen working area and then to the right and bottom edges of nearby tracked forms, and closing
 * drops the form from `forms`.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace SMD3_Software
{
    public partial class ShufflePanel : UserControl
    {
        private List<Form> forms = new List<Form>();
        /// <summary>
        /// Holds one entry per currently visible child; C_VisibleChanged is the only method here
        /// that adds or removes entries.
        /// </summary>
        private Dictionary<System.Windows.Forms.Control, ControlMeta> meta;

        /// <summary>
        /// Last AutoScrollPosition seen when a child moved; WinForms reports it with negative
        /// components once the panel is scrolled.
        /// </summary>
        public Point scroll_offset;

        public ShufflePanel()
        {
            this.InitializeComponent();

            this.MouseWheel += ShufflePanel_MouseWheel;
            
            this.AutoScroll = true;

            meta = new Dictionary<System.Windows.Forms.Control, ControlMeta>();
            this.ControlAdded += ShufflePanel_ControlAdded;
        }

        private void ShufflePanel_MouseWheel(object sender, MouseEventArgs e)
        {
            this.Refresh();
        }

        private void ShufflePanel_ControlAdded(object sender, ControlEventArgs e)
        {
            e.Control.VisibleChanged += new System.EventHandler(this.C_VisibleChanged);
            // Every added control must be a Form; the cast throws InvalidCastException for
            // anything else.
            Form form = (Form)e.Control;
            form.ResizeEnd += F_ResizeEnd;
            form.FormClosing += F_FormClosing;
            e.Control.Move += Control_Move;

            // Negative coordinates are treated like (0,0), so such forms also go through automatic
            // placement.
            if (form.Location.X < 0 || form.Location.Y < 0)
            {
                form.Location = new Point(0, 0);
            }
            // (0,0) means no position was chosen: a box of the form's size scans right from
            // (10,10) one pixel at a time, wrapping to X 10 one row lower at the right edge, until
            // it overlaps no tracked form. For example, with one 100x100 form at (10,10), a
            // 100x100 newcomer and a 400 px wide panel, the box first clears at X 110, the gap
            // step makes it 120, and the form lands at (120,10).
            if (form.Location == new Point(0, 0))
            {
                Point zero = new Point(10, 10);
                Rectangle spawnbox;
                spawnbox = new Rectangle();
                Rectangle container = this.Bounds;
                spawnbox.Location = zero;
                spawnbox.Size = form.Size;
                bool doLoop = true;
                while (doLoop == true)
                {
                    if (forms.Count() == 0)
                    {
                        form.Location = new Point(10, 10);
                        break;
                    }
                    else
                    {
                        // doLoop ends false only when no tracked form overlaps the box, because
                        // the first overlap breaks out with true.
                        foreach (Form child in forms)
                        {
                            if (spawnbox.IntersectsWith(new Rectangle(child.Location, child.Size)))
                            {
                                doLoop = true;
                                break;
                            }
                            else
                            {
                                doLoop = false;
                            }
                        }
                    }

                    // A free spot gets a 10 px gap on each axis the box moved along; a coordinate
                    // still at 10 is kept.
                    if (doLoop == false)
                    {
                        if (spawnbox.X != 10)
                        {
                            spawnbox.X += 10;
                        }
                        if (spawnbox.Y == 10)
                        {
                            break;
                        }
                        else
                        {
                            spawnbox.Y += 10;
                            break;
                        }
                    }
                    else
                    {
                        // Y has no upper limit, so the scan always ends once the box lies below
                        // every tracked form, even when the form is wider than the panel.
                        if (spawnbox.X <= container.Width - spawnbox.Width)
                            spawnbox.X += 1;
                        if (spawnbox.X > container.Width - spawnbox.Width)
                        {
                            spawnbox.X = 10;
                            spawnbox.Y += 1;
                        }
                    }
                }
                form.Location = spawnbox.Location;
            }

            forms.Add(form);
        }

        private void F_FormClosing(object sender, FormClosingEventArgs e)
        {
            Form form = (Form)sender;
            forms.Remove(form);
        }

        private void C_VisibleChanged(object sender, EventArgs e)
        {
            System.Windows.Forms.Control control = (System.Windows.Forms.Control)sender;
            // The Contains checks keep Dictionary.Add from throwing on a repeated visible event.
            if (control.Visible)
            {
                // add to active list

                if (!meta.Keys.Contains(control))
                    meta.Add(control, new ControlMeta());
            }
            else
            {
                // remove from active list

                if (meta.Keys.Contains(control))
                    meta.Remove(control);
            }
        }

        private void F_ResizeEnd(object sender, EventArgs e)
        {
            Form form = (Form)sender;
            Screen screen = Screen.FromPoint(form.Location);
            // A left or top edge that lies outside the working area, or 1 to 50 px inside it,
            // moves to 10 px inside; with WorkingArea.Left 0, Left 30 or -5 becomes 10, while 0 or
            // 60 stays.
            if (DoSnapContainer(form.Left, screen.WorkingArea.Left))
            {
                form.Left = screen.WorkingArea.Left + 10;
            }
            if (DoSnapContainer(form.Top, screen.WorkingArea.Top))
            {
                form.Top = screen.WorkingArea.Top + 10;
            }

            // farApart becomes true when the other form is more than 100 px clear on any side, so
            // only nearby forms snap. It is reset for each form.
            Boolean farApart = false;
            // Each comparison uses the form's position as already moved by earlier ones, so the
            // last qualifying nearby form decides.
            foreach (Form other in forms)
            {
                if (form != other)
                {
                    if (form.Left > other.Right + 100)
                    {
                        farApart = true;
                    }
                    if (form.Top > other.Bottom + 100)
                    {
                        farApart = true;
                    }
                    if (other.Left > form.Right + 100)
                    {
                        farApart = true;
                    }
                    if (other.Top > form.Bottom + 100)
                    {
                        farApart = true;
                    }

                    if (!farApart)
                    {
                        // For example, with other.Right 300 and form.Left 340, form.Left becomes
                        // 310.
                        if (DoSnap(form.Left, other.Right))
                        {
                            form.Left = other.Right + 10;
                        }
                        if (DoSnap(form.Top, other.Bottom))
                        {
                            form.Top = other.Bottom + 10;
                        }
                    }
                    farApart = false;
                }
            }
        }

        private const int SnapDist = 50;
        private const int SnapDistContainer = 50;

        /// <summary>
        /// True only when pos lies 1 to SnapDist px past edge; a pos on or before the edge gives
        /// false.
        /// </summary>
        private bool DoSnap(int pos, int edge)
        {
            int fdist = pos - edge;
            if (fdist > 0 && fdist <= SnapDist)
                return true;
            else
                return false;
        }

        /// <summary>
        /// Like DoSnap, but also true for any pos before edge; the upper bound uses SnapDist.
        /// </summary>
        private bool DoSnapContainer(int pos, int edge)
        {
            int fdist = pos - edge;
            if (fdist < 0 || (fdist > 0 && fdist <= SnapDist))
                return true;
            else
                return false;
        }

        private void Control_Move(object sender, EventArgs e)
        {
            scroll_offset = this.AutoScrollPosition;
        }

        private void Control_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.Control c = (System.Windows.Forms.Control)sender;
            c.BringToFront();
        }

        private class ControlMeta
        {
            public Point MouseDownLocation { get; set; }

            public ControlMeta()
            {
            }
        }
    }
}

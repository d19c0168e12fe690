// Stands in for the AutocompleteMenu library (a completion drop-down for Windows Forms text boxes),
// which no package registry here serves. Own code, with only the members the program uses.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AutocompleteMenuNS
{
    /// <summary>
    /// Completion drop-down attached to a text box. While the user types, it lists the items whose
    /// Compare(fragment) is not Hidden, the fragment being the word left of the caret (letters,
    /// digits, '_' and '.'). Up and Down move the selection; Enter, Tab or a double click replace
    /// the fragment with the item's GetTextForReplace(); Escape or a caret move closes it.
    /// The list is a child control of the text box's parent, so it never takes the focus.
    /// </summary>
    public class AutocompleteMenu
    {
        public int MinFragmentLength = 2;
        public int MaxVisibleItems = 10;
        public Colors Colors = new Colors();

        private readonly TextBoxBase target;
        private readonly MenuList list;
        private List<AutocompleteItem> items = new List<AutocompleteItem>();
        private bool typed;
        private int fragmentStart;
        private string fragment = "";

        public AutocompleteMenu(TextBoxBase target)
        {
            this.target = target;
            list = new MenuList(this) { Visible = false };
            target.KeyPress += (s, e) => typed = true;
            target.TextChanged += Target_TextChanged;
            target.KeyDown += Target_KeyDown;
            target.PreviewKeyDown += (s, e) => { if (list.Visible && e.KeyCode == Keys.Tab) e.IsInputKey = true; };
            target.MouseDown += (s, e) => Hide();
            target.LostFocus += (s, e) => { if (!list.Focused) Hide(); };
        }

        public void SetAutocompleteItems(IEnumerable<AutocompleteItem> newItems)
        {
            items = newItems.ToList();
        }

        public void Hide()
        {
            list.Visible = false;
        }

        private void Target_TextChanged(object sender, EventArgs e)
        {
            // Only typing opens or filters the menu; a text set by code closes it.
            bool byTyping = typed;
            typed = false;
            if (byTyping && !target.ReadOnly)
                ShowForFragment();
            else
                Hide();
        }

        private void ShowForFragment()
        {
            string text = target.Text;
            int caret = Math.Min(target.SelectionStart, text.Length);
            int start = caret;
            while (start > 0 && (char.IsLetterOrDigit(text[start - 1]) || text[start - 1] == '_' || text[start - 1] == '.'))
                start--;
            fragment = text.Substring(start, caret - start);
            fragmentStart = start;

            var shown = new List<AutocompleteItem>();
            int selected = -1;
            if (fragment.Length >= MinFragmentLength)
            {
                foreach (var item in items)
                {
                    CompareResult result = item.Compare(fragment);
                    if (result == CompareResult.Hidden)
                        continue;
                    // The first preferred item is selected, or better the first one whose shown
                    // text starts with what was typed after the last dot.
                    if (result == CompareResult.VisibleAndSelected &&
                        (selected < 0 || !StartsWithTyped(shown[selected]) && StartsWithTyped(item)))
                        selected = shown.Count;
                    shown.Add(item);
                }
            }
            if (shown.Count == 0 || target.Parent == null)
            {
                Hide();
                return;
            }
            list.SetItems(shown, Math.Max(selected, 0));
            Place();
        }

        private bool StartsWithTyped(AutocompleteItem item)
        {
            string typedPart = fragment.Substring(fragment.LastIndexOf('.') + 1);
            return item.ToString().StartsWith(typedPart, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Puts the list under the fragment, or above it when there is no room below.
        /// </summary>
        private void Place()
        {
            Control parent = target.Parent;
            if (list.Parent != parent)
                parent.Controls.Add(list);
            Point p = target.GetPositionFromCharIndex(fragmentStart);
            int x = target.Left + p.X;
            int y = target.Top + p.Y + target.Font.Height + 2;
            if (y + list.Height > parent.ClientSize.Height)
                y = Math.Max(0, target.Top + p.Y - list.Height);
            if (x + list.Width > parent.ClientSize.Width)
                x = Math.Max(0, parent.ClientSize.Width - list.Width);
            list.Location = new Point(x, y);
            list.Visible = true;
            list.BringToFront();
        }

        private void Target_KeyDown(object sender, KeyEventArgs e)
        {
            if (!list.Visible)
                return;
            switch (e.KeyCode)
            {
                case Keys.Up: list.MoveSelection(-1); break;
                case Keys.Down: list.MoveSelection(1); break;
                case Keys.PageUp: list.MoveSelection(-MaxVisibleItems); break;
                case Keys.PageDown: list.MoveSelection(MaxVisibleItems); break;
                case Keys.Enter:
                case Keys.Tab: Apply(list.SelectedItem); break;
                case Keys.Escape: Hide(); break;
                case Keys.Left:
                case Keys.Right:
                case Keys.Home:
                case Keys.End: Hide(); return;
                default: return;
            }
            e.Handled = true;
            e.SuppressKeyPress = true;
        }

        /// <summary>
        /// Replaces the typed fragment with the item's text.
        /// </summary>
        internal void Apply(AutocompleteItem item)
        {
            Hide();
            target.SelectionStart = fragmentStart;
            target.SelectionLength = fragment.Length;
            target.SelectedText = item.GetTextForReplace();
            target.Focus();
        }

        /// <summary>
        /// The drop-down list: rows painted by the items themselves, a selected row, and a window
        /// of at most MaxVisibleItems rows that follows the selection.
        /// </summary>
        private class MenuList : Control
        {
            private readonly AutocompleteMenu menu;
            private List<AutocompleteItem> shown = new List<AutocompleteItem>();
            private int selected;
            private int top;

            public MenuList(AutocompleteMenu menu)
            {
                this.menu = menu;
                SetStyle(ControlStyles.Selectable, false);
                SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
                Width = 220;
            }

            public AutocompleteItem SelectedItem
            {
                get { return shown[selected]; }
            }

            private int RowHeight
            {
                get { return Font.Height + 4; }
            }

            private int Rows
            {
                get { return Math.Min(shown.Count, menu.MaxVisibleItems); }
            }

            public void SetItems(List<AutocompleteItem> items, int selectedIndex)
            {
                shown = items;
                top = 0;
                Height = Rows * RowHeight + 2;
                SelectRow(selectedIndex);
            }

            public void MoveSelection(int delta)
            {
                SelectRow(selected + delta);
            }

            private void SelectRow(int index)
            {
                selected = Math.Max(0, Math.Min(shown.Count - 1, index));
                if (selected < top)
                    top = selected;
                if (selected >= top + Rows)
                    top = selected - Rows + 1;
                Invalidate();
            }

            protected override void OnPaint(PaintEventArgs e)
            {
                e.Graphics.Clear(menu.Colors.BackColor);
                for (int i = top; i < top + Rows; i++)
                {
                    var row = new Rectangle(1, 1 + (i - top) * RowHeight, Width - 2, RowHeight);
                    if (i == selected)
                        using (var brush = new SolidBrush(menu.Colors.SelectedBackColor))
                            e.Graphics.FillRectangle(brush, row);
                    using (var format = new StringFormat { LineAlignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
                        shown[i].OnPaint(new PaintItemEventArgs(e.Graphics, e.ClipRectangle,
                            new RectangleF(row.X + 4, row.Y, row.Width - 4, row.Height), format, Font, i == selected, menu.Colors));
                }
                ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.ControlDark, ButtonBorderStyle.Solid);
            }

            private int RowAt(int y)
            {
                return top + Math.Max(0, y - 1) / RowHeight;
            }

            protected override void OnMouseDown(MouseEventArgs e)
            {
                if (RowAt(e.Y) < shown.Count)
                    SelectRow(RowAt(e.Y));
            }

            protected override void OnMouseDoubleClick(MouseEventArgs e)
            {
                if (RowAt(e.Y) < shown.Count)
                    menu.Apply(shown[RowAt(e.Y)]);
            }

            protected override void OnMouseWheel(MouseEventArgs e)
            {
                top = Math.Max(0, Math.Min(shown.Count - Rows, top - Math.Sign(e.Delta)));
                Invalidate();
            }
        }
    }
}

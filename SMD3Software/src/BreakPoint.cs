/*
 * Holds editor breakpoint positions and the items of the script editor's autocomplete menu.
 * BreakPoint keeps one line in two numberings, zero-based for the script and one-based for the
 * text box, plus a start column. MethodAutocompleteItem2 splits its text at the last dot into a
 * prefix and a member part. It shows or hides itself by matching the typed fragment, lowercased,
 * against its alias list, paints its menu text in columns, and inserts the full dotted text when
 * chosen. SnippetAutocompleteItem2 only adds a help description slot to the library's snippet
 * item.
 */
using System;
using System.Drawing;
using AutocompleteMenuNS;

namespace SMD3_Software
{
    public struct BreakPoint
    {
        // Index from zero
        // Base script
        public int internalLine;
        // index from one 
        // displayed in Textbox
        public int outputLine;

        public int columnStart;

        public BreakPoint(int Line, int columnStart)
        {
            this.internalLine = Line;
            this.outputLine = Line + 1;
            this.columnStart = columnStart;
        }

        /// <summary>
        /// BreakPoint is a struct, so this changes only the instance it is called on; calling it on
        /// a value read from a collection or property leaves the stored element unchanged.
        /// </summary>
        public void SetColumnStart(int s)
        {
            this.columnStart = s;
        }
    }


    public class SnippetAutocompleteItem2 : AutocompleteMenuNS.SnippetAutocompleteItem
    {
        /// <summary>
        /// Null until a caller assigns it; nothing in this class reads it.
        /// </summary>
        public FunctionDescription HelpDescription = null;
        public SnippetAutocompleteItem2(string text) : base(text) { }
    }

    public class MethodAutocompleteItem2 : AutocompleteMenuNS.MethodAutocompleteItem
    {
        string firstPart;
        string lastPart;
        public string TextDescription;

        public string Name;
        public string ArgReturn;
        public string[] ArgParam;

        public FunctionDescription HelpDescription = null;
        public int[] ColumnWidth { get; set; }
        public string[] MenuTextByColumns { get; set; }
        public string[] Aliases { get; set; }

        /// <summary>
        /// Splits at the last dot: "smd.Log" gives firstPart "smd" and lastPart "Log", while
        /// "Delayms" gives firstPart "Delayms" and leaves lastPart null.
        /// </summary>
        public MethodAutocompleteItem2(string text, string[] aliases, string[] menuTextByColumns) : base(text)
        {
            int i = text.LastIndexOf('.');
            if (i < 0)
                firstPart = text;
            else
            {
                firstPart = text.Substring(0, i);
                lastPart = text.Substring(i + 1);
            }
            MenuTextByColumns = menuTextByColumns;
            Aliases = aliases;
        }

        /// <summary>
        /// Without a dot, the item shows only if it has no member part and an alias contains the
        /// fragment. With a dot, the prefix must equal firstPart exactly, case included. Then an
        /// alias starting with the member text selects the item, and one merely containing it only
        /// shows it. With aliases {"log"} and firstPart "smd", "smd.lo" is VisibleAndSelected,
        /// "smd.og" is Visible and "Smd.lo" is Hidden.
        /// </summary>
        public override AutocompleteMenuNS.CompareResult Compare(string fragmentText)
        {
            int i = fragmentText.LastIndexOf('.');

            if (i < 0)
            {
                if (ContainsInArray(Aliases, fragmentText.ToLower()))
                    if (string.IsNullOrEmpty(lastPart))
                        return AutocompleteMenuNS.CompareResult.VisibleAndSelected;
            }
            else
            {
                var fp = fragmentText.Substring(0, i);
                var lp = fragmentText.Substring(i + 1);

                if (firstPart != fp) return AutocompleteMenuNS.CompareResult.Hidden;

                if (lastPart != null && StartsWithInArray(Aliases, lp))
                    return AutocompleteMenuNS.CompareResult.VisibleAndSelected;
                if (lastPart != null && ContainsInArray(Aliases, lp.ToLower()))
                    return AutocompleteMenuNS.CompareResult.Visible;
            }

            return AutocompleteMenuNS.CompareResult.Hidden;
        }

        /// <summary>
        /// Only the key is lowercased, so an alias holding uppercase letters cannot match at those
        /// letters; Aliases must be non-null, since iterating a null array throws.
        /// </summary>
        private bool ContainsInArray(string[] arr, string key)
        {
            key = key.ToLower();
            foreach (var item in arr)
                if (item.Contains(key))
                    return true;
            return false;
        }

        private bool StartsWithInArray(string[] arr, string key)
        {
            key = key.ToLower();
            foreach (var item in arr)
                if (item.StartsWith(key))
                    return true;
            return false;
        }

        public override void OnPaint(PaintItemEventArgs e)
        {
            // Explicit widths need one entry per column. Otherwise the text rectangle is split
            // evenly, so 300 pixels over three columns gives 100 each, except that two columns
            // always get 140 and 60 whatever the rectangle's width.
            if (ColumnWidth != null)
                if (ColumnWidth.Length != MenuTextByColumns.Length)
                    throw new Exception("ColumnWidth.Length != MenuTextByColumns.Length");
            var widths = ColumnWidth;
            if (widths == null)
            {
                widths = new int[MenuTextByColumns.Length];
                var w = (float)e.TextRect.Width / MenuTextByColumns.Length;
                for (int i = 0; i < widths.Length; i++)
                    widths[i] = (int)w;
                //adjust widths
                if (widths.Length == 2)
                {
                    widths[0] = 140;
                    widths[1] = 60;
                }
            }
            //draw columns
            var pen = Pens.Silver;
            var x = (float)e.TextRect.X;
            e.StringFormat.FormatFlags |= StringFormatFlags.NoWrap;
            using (var brush = new SolidBrush(e.IsSelected ? e.Colors.SelectedForeColor : e.Colors.ForeColor))
                for (int i = 0; i < MenuTextByColumns.Length; i++)
                {
                    var width = widths[i];
                    var rect = new RectangleF(x, e.TextRect.Top, width, e.TextRect.Height);
                    // Each column gets a silver separator line at its left edge, then its text
                    // laid out in the column rectangle without wrapping.
                    e.Graphics.DrawLine(pen, new PointF(x, e.TextRect.Top), new PointF(x, e.TextRect.Bottom));
                    e.Graphics.DrawString(MenuTextByColumns[i], e.Font, brush, rect, e.StringFormat);
                    x += width;
                }
        }

        /// <summary>
        /// The inserted text keeps the dotted prefix, while ToString gives only the member part for
        /// the menu: "smd.Log" inserts "smd.Log" but lists as "Log".
        /// </summary>
        public override string GetTextForReplace()
        {
            if (lastPart == null) return firstPart;
            return firstPart + "." + lastPart;
        }

        public override string ToString()
        {
            if (lastPart == null) return firstPart;

            return lastPart;
        }
    }
}

// Stands in for the AutocompleteMenu library (a completion drop-down for Windows Forms text boxes),
// which no package registry here serves. Own code, with only the members the program uses.
using System.Drawing;

namespace AutocompleteMenuNS
{
    /// <summary>
    /// How an item relates to the typed fragment: hidden, shown, or shown and preferred for selection.
    /// </summary>
    public enum CompareResult
    {
        Hidden,
        Visible,
        VisibleAndSelected
    }

    /// <summary>
    /// One entry of the menu. The menu shows it when Compare does not answer Hidden, paints it with
    /// OnPaint, and on choice replaces the typed fragment with GetTextForReplace().
    /// </summary>
    public class AutocompleteItem
    {
        public string Text;

        public AutocompleteItem(string text)
        {
            Text = text;
        }

        /// <summary>
        /// Selected when the text starts with the fragment, shown when it contains it (any case).
        /// </summary>
        public virtual CompareResult Compare(string fragmentText)
        {
            return CompareText(Text, fragmentText);
        }

        protected static CompareResult CompareText(string text, string fragment)
        {
            text = text.ToLower();
            fragment = fragment.ToLower();
            if (text.StartsWith(fragment))
                return CompareResult.VisibleAndSelected;
            if (text.Contains(fragment))
                return CompareResult.Visible;
            return CompareResult.Hidden;
        }

        public virtual string GetTextForReplace()
        {
            return Text;
        }

        public virtual void OnPaint(PaintItemEventArgs e)
        {
            using (var brush = new SolidBrush(e.IsSelected ? e.Colors.SelectedForeColor : e.Colors.ForeColor))
                e.Graphics.DrawString(ToString(), e.Font, brush, e.TextRect, e.StringFormat);
        }

        public override string ToString()
        {
            return Text;
        }
    }

    /// <summary>
    /// A piece of code inserted as it is written.
    /// </summary>
    public class SnippetAutocompleteItem : AutocompleteItem
    {
        public SnippetAutocompleteItem(string snippet) : base(snippet) { }
    }

    /// <summary>
    /// A method name, possibly written after an object and a dot ("obj.Method"): only the part after
    /// the last dot is compared and shown.
    /// </summary>
    public class MethodAutocompleteItem : AutocompleteItem
    {
        public MethodAutocompleteItem(string text) : base(text) { }

        public override CompareResult Compare(string fragmentText)
        {
            return CompareText(MemberPart(Text), MemberPart(fragmentText));
        }

        public override string ToString()
        {
            return MemberPart(Text);
        }

        static string MemberPart(string text)
        {
            return text.Substring(text.LastIndexOf('.') + 1);
        }
    }

    /// <summary>
    /// Colours the menu paints with.
    /// </summary>
    public class Colors
    {
        public Color ForeColor = SystemColors.WindowText;
        public Color BackColor = SystemColors.Window;
        public Color SelectedForeColor = SystemColors.HighlightText;
        public Color SelectedBackColor = SystemColors.Highlight;
    }
}

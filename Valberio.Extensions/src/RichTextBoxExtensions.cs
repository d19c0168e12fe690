/*
 * Appends text to a RichTextBox and styles just that text by selecting it, setting the selection's
 * colours, alignment and font style, then collapsing the selection. The two shorter overloads fill
 * in left alignment and then regular font style.
 */
using System.Drawing;
using System.Windows.Forms;

namespace Valberio.Extensions
{
    public static class RichTextBoxExtensions
    {
        public static void AppendText(this RichTextBox richTextBox, string text,
      System.Drawing.Color foreColor, Color backColor, FontStyle fontStyle, HorizontalAlignment alignment)
        {
            int iTextStartIndex = richTextBox.TextLength;

            richTextBox.AppendText(text);

            int iSelectionEnd = richTextBox.TextLength + 30;

            richTextBox.Select(iTextStartIndex, iSelectionEnd - iTextStartIndex);

            richTextBox.SelectionBackColor = backColor;

            richTextBox.SelectionColor = foreColor;

            richTextBox.SelectionAlignment = alignment;

            // The new font keeps the selection's family and size and replaces only its style, so
            // Bold drops any earlier Italic.
            richTextBox.SelectionFont = new Font(richTextBox.SelectionFont, fontStyle);

            // Setting the length to 0 leaves the caret at the start of the appended text with
            // nothing selected.
            richTextBox.SelectionLength = 0;
        }

        public static void AppendText(this RichTextBox richTextBox, string text,
            System.Drawing.Color foreColor, Color backColor, FontStyle fontStyle)
        {
            AppendText(richTextBox, text, foreColor, backColor, fontStyle, HorizontalAlignment.Left);
        }

        public static void AppendText(this RichTextBox richTextBox, string text,
            System.Drawing.Color foreColor, Color backColor)
        {
            AppendText(richTextBox, text, foreColor, backColor, FontStyle.Regular);
        }
    }
}

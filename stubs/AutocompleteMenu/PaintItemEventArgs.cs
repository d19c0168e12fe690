// Stands in for the AutocompleteMenu library (a completion drop-down for Windows Forms text boxes),
// which no package registry here serves. Own code, with only the members the program uses.
using System.Drawing;
using System.Windows.Forms;

namespace AutocompleteMenuNS
{
    /// <summary>
    /// What an item needs to paint its row: the graphics, the text area of the row, the format,
    /// the font, the colours and whether the row is the selected one.
    /// </summary>
    public class PaintItemEventArgs : PaintEventArgs
    {
        public RectangleF TextRect { get; private set; }
        public StringFormat StringFormat { get; private set; }
        public Font Font { get; private set; }
        public bool IsSelected { get; private set; }
        public Colors Colors { get; private set; }

        public PaintItemEventArgs(Graphics graphics, Rectangle clipRect, RectangleF textRect, StringFormat format,
            Font font, bool isSelected, Colors colors) : base(graphics, clipRect)
        {
            TextRect = textRect;
            StringFormat = format;
            Font = font;
            IsSelected = isSelected;
            Colors = colors;
        }
    }
}

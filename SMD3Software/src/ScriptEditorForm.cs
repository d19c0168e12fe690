using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AutocompleteMenuNS;
using WeifenLuo.WinFormsUI.Docking;

namespace SMD3_Software
{
    /// <summary>
    /// One script tab: a monospaced text box with a margin of line numbers. A click in the margin,
    /// or F9 on the caret line, sets or clears a breakpoint (line from zero, column of the line's
    /// first code character) and raises AddBreakpointLine / RemoveBreakpointLine with the boxed
    /// BreakPoint as sender. SetHighlightLine and TextReadOnly may be called from the script thread.
    /// The title is the file name, or "Untitled", with "*" while the text differs from the one
    /// last loaded or saved.
    /// </summary>
    public class ScriptEditorForm : DockContent
    {
        private readonly RichTextBox textBox;
        private readonly LineMargin margin;
        private readonly AutocompleteMenu autocomplete;
        private static List<AutocompleteItem> scriptItems;

        private string _path;
        private string _text;
        private string startText;
        private int lineCount;
        /// <summary>
        /// Line the debugger stands on, from one as Jint counts; -1 for none.
        /// </summary>
        private int highlightLine = -1;

        public List<BreakPoint> Breakpoints { get; } = new List<BreakPoint>();

        public event EventHandler<EventArgs> AddBreakpointLine;
        public event EventHandler<EventArgs> RemoveBreakpointLine;

        public ScriptEditorForm() : this("")
        {
        }

        public ScriptEditorForm(string text)
        {
            DockAreas = DockAreas.Document;

            textBox = new RichTextBox
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                Font = new Font(FontFamily.GenericMonospace, 10f),
                WordWrap = false,
                AcceptsTab = true,
                HideSelection = false,
                DetectUrls = false
            };
            margin = new LineMargin { Dock = DockStyle.Left, Width = 56 };
            Controls.Add(textBox);
            Controls.Add(margin);

            textBox.Text = text;
            _text = textBox.Text;
            startText = _text;
            lineCount = LineCount();
            UpdateTitle();

            textBox.TextChanged += TextBox_TextChanged;
            textBox.KeyDown += TextBox_KeyDown;
            textBox.VScroll += (s, e) => margin.Invalidate();
            textBox.Resize += (s, e) => margin.Invalidate();
            margin.Paint += Margin_Paint;
            margin.MouseDown += Margin_MouseDown;

            autocomplete = new AutocompleteMenu(textBox);
            autocomplete.SetAutocompleteItems(ScriptItems());
        }

        /// <summary>
        /// The file of the script; null for a new one.
        /// </summary>
        public string path
        {
            get { return _path; }
            set
            {
                _path = value;
                UpdateTitle();
            }
        }

        /// <summary>
        /// The text of the editor, readable from any thread.
        /// </summary>
        public string editorText
        {
            get { return _text; }
            set
            {
                textBox.Text = value;
                _text = textBox.Text;
                UpdateTitle();
            }
        }

        /// <summary>
        /// Takes the current text as the saved one, which clears the "*" of the title.
        /// </summary>
        public void UpdatedStartText()
        {
            startText = _text;
            UpdateTitle();
        }

        /// <summary>
        /// Locks the text while a script runs.
        /// </summary>
        public void TextReadOnly(bool readOnly)
        {
            OnUiThread(() => textBox.ReadOnly = readOnly);
        }

        /// <summary>
        /// Marks the line (from one) that the debugger stands on, selects it and brings it into
        /// view; -1 clears.
        /// </summary>
        public void SetHighlightLine(int line)
        {
            OnUiThread(() =>
            {
                highlightLine = line;
                int first = line > 0 ? textBox.GetFirstCharIndexFromLine(line - 1) : -1;
                if (first >= 0)
                {
                    textBox.Select(first, textBox.Lines[line - 1].Length);
                    textBox.ScrollToCaret();
                }
                else
                {
                    textBox.SelectionLength = 0;
                }
                margin.Invalidate();
            });
        }

        /// <summary>
        /// The breakpoints, each with the column where its line's code starts now.
        /// </summary>
        public List<BreakPoint> GetBreakpoints()
        {
            return new List<BreakPoint>(Breakpoints);
        }

        /// <summary>
        /// Sets a breakpoint on the line (from zero), or clears the one that is there.
        /// </summary>
        public void ToggleBreakpoint(int line)
        {
            int i = Breakpoints.FindIndex(b => b.internalLine == line);
            if (i >= 0)
            {
                BreakPoint removed = Breakpoints[i];
                Breakpoints.RemoveAt(i);
                RemoveBreakpointLine?.Invoke(removed, EventArgs.Empty);
            }
            else
            {
                var added = new BreakPoint(line, CodeColumn(textBox.Lines, line));
                Breakpoints.Add(added);
                AddBreakpointLine?.Invoke(added, EventArgs.Empty);
            }
            margin.Invalidate();
        }

        private void TextBox_TextChanged(object sender, EventArgs e)
        {
            _text = textBox.Text;
            int count = LineCount();
            if (count != lineCount)
                ShiftBreakpoints(count - lineCount);
            lineCount = count;

            // Columns follow the text, as Jint matches a breakpoint against the statement's column.
            string[] lines = textBox.Lines;
            for (int i = 0; i < Breakpoints.Count; i++)
            {
                BreakPoint bp = Breakpoints[i];
                bp.SetColumnStart(CodeColumn(lines, bp.internalLine));
                Breakpoints[i] = bp;
            }
            UpdateTitle();
            margin.Invalidate();
        }

        /// <summary>
        /// Keeps breakpoints on their code when lines are added or removed at the caret: lines
        /// below move, and breakpoints on lines joined into the caret line go.
        /// </summary>
        private void ShiftBreakpoints(int added)
        {
            int editLine = textBox.GetLineFromCharIndex(textBox.SelectionStart) - Math.Max(added, 0);
            for (int i = Breakpoints.Count - 1; i >= 0; i--)
            {
                int line = Breakpoints[i].internalLine;
                if (line <= editLine)
                    continue;
                if (line <= editLine - added)
                    Breakpoints.RemoveAt(i);
                else
                    Breakpoints[i] = new BreakPoint(line + added, 0);
            }
        }

        private void TextBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F9)
            {
                ToggleBreakpoint(textBox.GetLineFromCharIndex(textBox.SelectionStart));
                e.Handled = true;
            }
        }

        private void Margin_MouseDown(object sender, MouseEventArgs e)
        {
            int line = textBox.GetLineFromCharIndex(textBox.GetCharIndexFromPosition(new Point(1, e.Y)));
            int top = LineTop(line);
            if (e.Y >= top && e.Y < top + textBox.Font.Height)
                ToggleBreakpoint(line);
        }

        private void Margin_Paint(object sender, PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            g.Clear(SystemColors.Control);
            int height = textBox.Font.Height;
            int first = textBox.GetLineFromCharIndex(textBox.GetCharIndexFromPosition(new Point(1, 1)));
            for (int line = first; line < lineCount; line++)
            {
                int y = LineTop(line);
                if (y > margin.Height)
                    break;
                if (line == highlightLine - 1)
                    g.FillRectangle(Brushes.Khaki, 0, y, margin.Width, height);
                if (Breakpoints.Any(b => b.internalLine == line))
                    g.FillEllipse(Brushes.Firebrick, 3, y + 2, height - 4, height - 4);
                TextRenderer.DrawText(g, (line + 1).ToString(), textBox.Font,
                    new Rectangle(height, y, margin.Width - height - 4, height), SystemColors.GrayText,
                    TextFormatFlags.Right | TextFormatFlags.NoPadding);
            }
        }

        /// <summary>
        /// Top of a line in the text box's client area.
        /// </summary>
        private int LineTop(int line)
        {
            int index = textBox.GetFirstCharIndexFromLine(line);
            // The position of the text's end is not given everywhere: an empty last line is
            // placed one line below the one before.
            if (line > 0 && (index < 0 || index >= textBox.TextLength))
                return LineTop(line - 1) + textBox.Font.Height;
            return textBox.GetPositionFromCharIndex(Math.Max(index, 0)).Y;
        }

        private int LineCount()
        {
            return Math.Max(1, textBox.Lines.Length);
        }

        private static int CodeColumn(string[] lines, int line)
        {
            if (line >= lines.Length)
                return 0;
            string text = lines[line];
            int column = 0;
            while (column < text.Length && char.IsWhiteSpace(text[column]))
                column++;
            return column;
        }

        private void UpdateTitle()
        {
            string name = string.IsNullOrEmpty(_path) ? "Untitled" : Path.GetFileName(_path);
            Text = _text != startText ? name + "*" : name;
        }

        /// <summary>
        /// Runs the action on the UI thread without waiting for it; nothing once the tab is gone.
        /// </summary>
        private void OnUiThread(Action action)
        {
            if (IsDisposed)
                return;
            if (!InvokeRequired)
            {
                action();
                return;
            }
            try
            {
                BeginInvoke(action);
            }
            catch (InvalidOperationException)
            {
                // The tab was closed meanwhile.
            }
        }

        /// <summary>
        /// The script functions, as Scripting.SetUpEngine binds them: every public method of
        /// ScriptingApi as a global and as a member of smd, matched by their lower-case names,
        /// shown with their name and what they return.
        /// </summary>
        private static List<AutocompleteItem> ScriptItems()
        {
            if (scriptItems != null)
                return scriptItems;
            scriptItems = new List<AutocompleteItem>();
            MethodInfo[] methods = typeof(ScriptingApi).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            foreach (var group in methods.GroupBy(m => m.Name).OrderBy(g => g.Key))
            {
                Type returned = group.Select(m => m.ReturnType).FirstOrDefault(t => t != typeof(void)) ?? typeof(void);
                string[] columns = { group.Key, TypeName(returned) };
                string[] aliases = { group.Key.ToLower() };
                scriptItems.Add(new MethodAutocompleteItem2(group.Key, aliases, columns));
                scriptItems.Add(new MethodAutocompleteItem2("smd." + group.Key, aliases, columns));
            }
            return scriptItems;
        }

        private static string TypeName(Type type)
        {
            if (type == typeof(void))
                return "void";
            return type.Name.Replace("Int32", "int").Replace("Double", "double").Replace("Boolean", "bool").Replace("String", "string");
        }

        /// <summary>
        /// The margin beside the text, painted by the editor.
        /// </summary>
        private class LineMargin : Panel
        {
            public LineMargin()
            {
                DoubleBuffered = true;
            }
        }
    }
}

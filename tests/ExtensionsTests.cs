/*
 * Tests the Valberio.Extensions helpers: number parsing and formatting with SI prefixes,
 * Description attributes, DataTable building and delimited output, coloured RichTextBox appends
 * and cross-thread control invocation. xunit creates a new instance for each test and disposes it
 * afterwards. The constructor and Dispose therefore pin every test to the invariant culture and
 * then restore the culture the thread had before.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Valberio.Equipment.SMD3_1;
using Valberio.Extensions;
using Xunit;

namespace SMD3.Tests
{
    /// <summary>
    /// Valberio.Extensions, run in the invariant culture (restored after each test).
    /// </summary>
    public class ExtensionsTests : IDisposable
    {
        /// <summary>
        /// Field initialisers run before the constructor body, so this captures the thread's
        /// culture before the constructor replaces it.
        /// </summary>
        private readonly CultureInfo culture = Thread.CurrentThread.CurrentCulture;

        public ExtensionsTests()
        {
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        public void Dispose()
        {
            // Dispose also undoes the de-DE culture that a test switches to part way through.
            Thread.CurrentThread.CurrentCulture = culture;
        }

        /// <summary>
        /// This enum member has no Description attribute, so it gives GetDescription its null case.
        /// </summary>
        private enum Plain { Member }

        [Fact]
        public void ToDoubleReadsPlainNumbersAndSiPrefixes()
        {
            Assert.Equal(12.5, "12.5".ToDouble());
            // The last argument compares to 9 decimal places, because 4.7 times 1000 need not be
            // exactly 4700 in binary floating point.
            Assert.Equal(4700, "4.7k".ToDouble(), 9);
            // A prefixed value takes '.' as its decimal point in any culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            Assert.Equal(4700, "4.7k".ToDouble(), 9);
        }

        [Theory]
        [InlineData("abc", "Input string was not in a correct format")]
        [InlineData("5q", "Input string was not in a correct format (unrecognised SI prefix)")]
        public void ToDoubleRejectsBadInput(string text, string message)
        {
            // Assert.Throws<Exception> needs the exact type Exception, so a derived
            // FormatException would fail the test. Both messages are compared in full, including
            // the added note about the prefix.
            Assert.Equal(message, Assert.Throws<Exception>(() => text.ToDouble()).Message);
        }

        [Theory]
        [InlineData(12345.6, "12.346 k")]
        [InlineData(999.996, "1 k")]
        [InlineData(1e30, "1e+30")]
        public void ToStringScientificPrefixScalesAndRounds(double value, string expected)
        {
            Assert.Equal(expected, value.ToStringScientificPrefix());
        }

        [Fact]
        public void GetDescriptionReadsTheAttributeOrGivesNull()
        {
            Assert.Equal("USB remote control", Mode.Remote.GetDescription());
            Assert.Null(Plain.Member.GetDescription());
        }

        [Fact]
        public void DataTableBuildsTypedColumnsAndWritesDelimitedText()
        {
            var table = new DataTable();
            // The first array gives the column names and each later array fills one column. The
            // int[] makes "step" an int column.
            table.Build(new[] { "step", "name" }, new[] { 1, 2 }, new[] { "a", "b" });
            Assert.Equal(typeof(int), table.Columns["step"].DataType);
            string nl = Environment.NewLine;
            // The text is a header row followed by one row per record, joined with the given
            // delimiter, and every line, including the last, ends with Environment.NewLine.
            Assert.Equal("step;name" + nl + "1;a" + nl + "2;b" + nl, table.ToDelimitedText(";"));
        }

        [Fact]
        public void DataTableBuildRejectsArraysOfUnequalLength()
        {
            // The column array of length 1 does not match the 2 names, so Build throws a plain
            // Exception with exactly this message.
            var ex = Assert.Throws<Exception>(() => new DataTable().Build(new[] { "a", "b" }, new[] { 1, 2 }, new[] { 1 }));
            Assert.Equal("Input arrays of unequal length", ex.Message);
        }

        [Fact]
        public void AppendTextColoursOnlyTheAppendedText()
        {
            using (var box = new RichTextBox())
            {
                box.AppendText("plain ");
                box.AppendText("red", Color.Red, Color.Yellow, FontStyle.Bold);
                Assert.Equal("plain red", box.Text);
                // After the coloured append the selection length is 0, so the selection made to
                // apply the colour has been cleared.
                Assert.Equal(0, box.SelectionLength);
                // Characters 6 to 8 are "red", the appended text. The range 0 to 4 ("plain") is
                // checked below to confirm the colour did not spread backwards.
                box.Select(6, 3);
                Assert.Equal(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
                Assert.True(box.SelectionFont.Bold);
                box.Select(0, 5);
                Assert.NotEqual(Color.Red.ToArgb(), box.SelectionColor.ToArgb());
            }
        }

        [Fact]
        public void SafeInvokeFromAnotherThreadRunsOnTheControlsThread()
        {
            using (var form = new Form())
            {
                // Reading Handle creates the window handle on the test thread, which gives the
                // form a thread that calls can be marshalled to.
                IntPtr handle = form.Handle;
                int ranOn = -1;
                // The worker calls SafeInvoke from another thread and records which thread the
                // delegate actually ran on.
                var worker = new Thread(() => form.SafeInvoke(() => ranOn = Thread.CurrentThread.ManagedThreadId));
                worker.Start();
                DateTime deadline = DateTime.Now.AddSeconds(10);
                // The test thread pumps messages so that a call marshalled to the form can run,
                // and the deadline stops the loop after 10 s if the worker never finishes.
                while (worker.IsAlive && DateTime.Now < deadline)
                {
                    Application.DoEvents();
                    Thread.Sleep(1);
                }
                Assert.Equal(Thread.CurrentThread.ManagedThreadId, ranOn);
            }
        }
    }
}

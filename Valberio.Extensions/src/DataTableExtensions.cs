/*
 * Fills a DataTable from parallel arrays, one array per column, and writes a table out as
 * delimited text with a header line. Build and ToDelimitedText share no state; each works only on
 * the table passed in.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace Valberio.Extensions
{
    public static class DataTableExtensions
    {
        public static void Build(this DataTable t, string[] columnNames, params Array[] values)
        {
            int[] rowCounts = new int[values.Length];

            rowCounts = values.Select(a => a.Length).ToArray<int>();

            // An empty values list passes this check, but then fails either the name count check
            // below or the First call.
            if (!rowCounts.All(a => a == rowCounts.First()))
            {
                throw new Exception("Input arrays of unequal length");
            }

            if (columnNames.Length != values.Length)
            {
                throw new Exception("Number of column names does not match number of values");
            }

            int rowCount = rowCounts.First();

            for (int i = 0; i < values.Length; i++)
            {
                // The column type is the array's element type, so an int[] gives an Int32 column
                // and an object[] an Object column.
                t.Columns.Add(new DataColumn(columnNames[i], values[i].GetType().GetElementType()));
            }

            for (int i = 0; i < rowCount; i++)
            {
                DataRow row = t.NewRow();

                for (int l = 0; l < columnNames.Length; l++)
                {
                    // Cells are set by column name, which works because duplicate names would
                    // already have thrown at Columns.Add.
                    row[columnNames[l]] = values[l].GetValue(i);
                }

                t.Rows.Add(row);
            }
        }

        public static string ToDelimitedText(this DataTable t, string delimiter)
        {
            StringBuilder sb = new StringBuilder();

            string[] headers =
                (from DataColumn column in t.Columns
                 select column.ColumnName)
                .ToArray();

            sb.AppendLine(string.Join(delimiter, headers));

            foreach (DataRow row in t.Rows)
            {
                // Each cell is written with its ToString result, so a DBNull cell gives an empty
                // field between delimiters.
                string[] fields =
                    (from field in row.ItemArray
                     select field.ToString())
                    .ToArray();

                sb.AppendLine(string.Join(delimiter, fields));
            }

            return sb.ToString();
        }
    }
}

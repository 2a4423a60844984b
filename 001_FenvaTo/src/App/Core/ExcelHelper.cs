namespace App.Core
{
    using Microsoft.Office.Interop.Excel;
    using System.Linq;
    using System.Text.RegularExpressions;

    internal class ExcelHelper
    {
        /// <summary>
        /// Replaces the characters Excel refuses in sheet names (: \ / ? * [ ]) with "_" and cuts
        /// the name to Excel's 31 characters.
        /// </summary>
        internal static string MakeValidExcelSheetName(string name)
        {
            string validName = Regex.Replace(name, @"[:\\/?*\[\]]", "_");
            return validName.Length > 31 ? validName.Substring(0, 31) : validName;
        }

        /// <summary>
        /// The used range as text: row 0 is its first row, the header; empty cells are null.
        /// </summary>
        internal static string[,] ReadUsedRange(Worksheet sheet)
        {
            object value = sheet.UsedRange.Value2;
            // A one-cell range gives its value rather than an array.
            object[,] cells = value as object[,] ?? new object[,] { { value } };
            int rowBase = cells.GetLowerBound(0);
            int columnBase = cells.GetLowerBound(1);

            string[,] values = new string[cells.GetLength(0), cells.GetLength(1)];
            for (int i = 0; i < values.GetLength(0); i++)
            {
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    values[i, j] = cells[rowBase + i, columnBase + j]?.ToString();
                }
            }
            return values;
        }

        /// <summary>
        /// The used-range rows whose 1-based column equals value, with all their columns.
        /// </summary>
        internal static string[,] FilterRowsByValue(Worksheet sheet, int column, string value)
        {
            string[,] values = ReadUsedRange(sheet);
            int[] rows = Enumerable.Range(0, values.GetLength(0)).Where(i => values[i, column - 1] == value).ToArray();

            string[,] filtered = new string[rows.Length, values.GetLength(1)];
            for (int i = 0; i < rows.Length; i++)
            {
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    filtered[i, j] = values[rows[i], j];
                }
            }
            return filtered;
        }
    }
}

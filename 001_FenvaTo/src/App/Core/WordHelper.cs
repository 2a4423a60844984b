/*
 * Reads Word documents and fills them in through Word COM automation. ReadDocumentValues and
 * ReadTablesFromDocument each start their own Word instance, open the file, gather data through
 * ParseValues or FindMatchingTables, then quit Word. The Replace methods work on a document the
 * caller has already opened. They write placeholder values, then table rows, into the tables that
 * FindTableIndexes located. Tables are selected by searching their cells for a header string and
 * named by the paragraph just before each table. The header string is compared after the same
 * string-table substitution is applied to the cell text.
 */
namespace App.Core
{
    using Microsoft.Office.Interop.Word;
    using Resources;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;

    using Word = Microsoft.Office.Interop.Word;

    internal class WordHelper
    {
        #region Read Variables

        /// <summary>
        /// Creates a fresh Word instance from the string table's CLSID and returns the distinct
        /// variable names found in the document's full text. The document is closed before Word
        /// quits. Quit sits in finally, so Word is shut down even when Open or reading the text
        /// throws. In that case the exception propagates and ParseValues is never reached.
        /// </summary>
        internal static string[] ReadDocumentValues(string filePath)
        {
            var wordType = Marshal.GetTypeFromCLSID(new Guid(StringTable.GetString71()));
            Word._Application word =(Word.Application)Activator.CreateInstance(wordType);
            Word.Documents documents = word.Documents;
           
            string content;
            object optionalValue = Type.Missing;
            try
            {
                Word._Document doc = documents.Open(filePath);
                content = doc.Content.Text;

                doc.Close(ref optionalValue, ref optionalValue, ref optionalValue);
            }
            finally
            {
                word.Quit(ref optionalValue, ref optionalValue, ref optionalValue);
            }

            return WordHelper.ParseValues(content);
        }

        /// <summary>
        /// The regex comes from the string table, and capture group 1 of each match is taken as the
        /// name. Names that are empty after trimming are skipped. The array is then shrunk to the
        /// kept count and duplicates are dropped. For example, matched groups " A ", " " and "A"
        /// trim to "A", "" and "A", so valid_cnt is 2 and the result is the single name "A".
        /// </summary>
        internal static string[] ParseValues(string content)
        {
            Regex variableRegex = new Regex(StringTable.GetString88());
            MatchCollection variableMatchCollection = variableRegex.Matches(content);
            string[] variableNames = new string[variableMatchCollection.Count];

            int valid_cnt = 0;
            foreach (Match match in variableMatchCollection)
            {
                string variableName = match.Groups[1].Value.Trim();
                if (!string.IsNullOrEmpty(variableName))
                {
                    variableNames[valid_cnt] = variableName;
                    valid_cnt++;
                }
            }

            Array.Resize(ref variableNames, valid_cnt);
            return new HashSet<string>(variableNames).ToArray();
        }

        /// <summary>
        /// Returns, for each titled table that contains header, the texts of its first row. The
        /// document is closed before Word quits.
        /// </summary>
        internal static Dictionary<string, List<string>> ReadTablesFromDocument(string filePath, string header)
        {
            var wordType = Marshal.GetTypeFromCLSID(new Guid(StringTable.GetString71()));
            Word.Application application =(Word.Application) Activator.CreateInstance(wordType);
            Word.Documents documents = application.Documents;
            try
            {
                Word.Document doc =
                    documents.Open(filePath);

                Dictionary<string, List<string>> values =
                    WordHelper.FindMatchingTables(header, doc);
                ((Word._Document)doc).Close();
                return values;
            }
            finally
            {
                // Quitting also closes a document left open when opening or matching failed.
                ((Word._Application)application).Quit();
            }
        }

        /// <summary>
        /// Word collections are 1-based, so i runs from 1 to Count. The returned index can be
        /// passed straight to doc.Tables[i], as FillTables does. A table is recorded only if the
        /// paragraph before it has non-empty trimmed text and any cell contains header after the
        /// string-table replacement. Two matching tables with the same title make Add throw
        /// ArgumentException.
        /// </summary>
        internal static Dictionary<string, int> FindTableIndexes(string header, Document doc)
        {
            Dictionary<string, int> tables = new Dictionary<string, int>();

            Word.Tables wordTables = doc.Tables;
            int count = wordTables.Count;
            for (int i = 1; i <= count; i++)
            {
                Word.Table table = wordTables[i];
                string title = table.Range.Previous(Word.WdUnits.wdParagraph)?.Text.Trim();
                if (!string.IsNullOrEmpty(title))
                {
                    bool contains = false;
                    foreach (Row row in table.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            if (cell.Range.Text.Trim().Replace(StringTable.GetString89(), StringTable.GetString1()).Contains(header))
                            {
                                contains = true;
                                break;
                            }
                        }
                    }

                    if (contains)
                    {
                        tables.Add(title, i);
                    }
                }
            }

            return tables;
        }

        /// <summary>
        /// Applies the same title and header test as FindTableIndexes. For a matching table it
        /// keeps the cell texts of table row 1, with the same trim and replacement, in column
        /// order. A repeated title makes Add throw.
        /// </summary>
        internal static Dictionary<string, List<string>> FindMatchingTables(string header, Document doc)
        {
            Dictionary<string, List<string>> tables = new Dictionary<string, List<string>>();

            Word.Tables wordTables = doc.Tables;
            foreach (Word.Table table in wordTables)
            {
                string title = table.Range.Previous(Word.WdUnits.wdParagraph)?.Text.Trim();
                if (!string.IsNullOrEmpty(title))
                {
                    bool contains = false;
                    foreach (Row row in table.Rows)
                    {
                        foreach (Cell cell in row.Cells)
                        {
                            if (cell.Range.Text.Trim().Replace(StringTable.GetString89(), StringTable.GetString1()).Contains(header))
                            {
                                contains = true;
                                break;
                            }
                        }
                    }

                    if (contains)
                    {
                        List<string> cells_header = new List<string>();

                        foreach (Cell cell in table.Rows[1].Cells)
                        {
                            string key = cell.Range.Text.Trim();
                            key = key.Replace(StringTable.GetString89(), StringTable.GetString1());
                            cells_header.Add(key);
                        }

                        tables.Add(title, cells_header);
                    }
                }
            }

            return tables;
        }

        #endregion


        #region Replace

        /// <summary>
        /// Each placeholder is written as varStart + key + varEnd. A successful Find.Execute
        /// narrows range to the matched text, so assigning Text replaces only that occurrence. The
        /// next Execute then searches on from there. The while loop therefore replaces every
        /// occurrence of the placeholder, not just the first.
        /// </summary>
        internal static void ReplacePlaceholders(Document doc, Dictionary<string, string> values,
            string varStart, string varEnd)
        {
            foreach (KeyValuePair<string, string> pair in values)
            {
                string variable = varStart + pair.Key + varEnd;
                Range range = doc.Content;
                while (range.Find.Execute(FindText: variable))
                {
                    range.Text = pair.Value;
                }
            }
        }

        /// <summary>
        /// Keys are Word's 1-based table indexes, as returned by FindTableIndexes. Each value is
        /// the grid of rows to write into that table.
        /// </summary>
        internal static void FillTables(Document doc, Dictionary<int, string[,]> values)
        {
            foreach (int i in values.Keys)
            {
                WordHelper.FillTable(doc.Tables[i], values[i]);
            }
        }

        /// <summary>
        /// Writes val into the table from the first row containing the string-table marker. The row
        /// count of val is the first dimension and the column count is the second.
        /// </summary>
        private static void FillTable(Table table, string[,] val)
        {
            int rows = val.GetLength(0);
            int cols = val.GetLength(1);

            // -1 means no marker row was found. That value skips row expansion and turns every
            // write below into a console message.
            int row_start = -1;

            // find first row
            for (int i = 1; i <= table.Rows.Count; i++)
            {
                for (int j = 1; j <= table.Columns.Count; j++)
                {
                    if (table.Cell(i, j).Range.Text.Contains(StringTable.GetString64()))
                    {
                        row_start = i;
                        break;
                    }
                }

                if (row_start != -1)
                {
                    break;
                }
            }

            // expand rows
            if (row_start != -1)
            {
                // Counts the rows still missing from the marker row to the table's end. Example: a
                // 5-row table with the marker in row 3 has 3 usable rows, so a 5-row val needs
                // padding 2. Rows.Add(BeforeRow) inserts each new row before the marker row. When
                // padding is zero or negative, no rows are added.
                int padding = rows - (table.Rows.Count - row_start + 1);
                for (int i = 0; i < padding; i++)
                {
                    Object row_obj = table.Rows[row_start];
                    table.Rows.Add(ref row_obj);
                }
            }

            // fill the table
            for (int i = 0; i < rows; i++)
            {
                // The same j indexes both val and the Word column. Column 0 of val is never
                // written, and val[i, j] lands in table column j of row row_start + i.
                for (int j = 1; j < cols; j++)
                {
                    if (row_start != -1)
                    {
                        table.Cell(row_start + i, j).Range.Text = val[i, j];
                    }
                    else
                    {
                        Console.WriteLine(StringTable.GetString90());
                    }
                }
            }
        }

        #endregion
    }
}

/*
 * Tests for the Word and Excel helpers that turn a template into a confirmation document. Each
 * test opens a .docx through the in-memory Word classes, which read the body's paragraphs and
 * tables and can save changed text back, or fills worksheets through Write, then calls WordHelper
 * or ExcelHelper and checks the result. The end-to-end test follows the same order as generation:
 * replace placeholders with one data row, find the marked tables, filter sheet rows by the first
 * key, fill the tables, clear the markers, save, reopen and check.
 */
using App.Core;
using Microsoft.Office.Interop.Word;
using Resources;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using Xunit;
using Excel = Microsoft.Office.Interop.Excel;

namespace Tests
{
    public class ConfirmationTests
    {
        internal static readonly string Templates = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString78());

        /// <summary>
        /// Copies a 2D array into the sheet from A1: values[i, j] goes to the 1-based cell (i + 1,
        /// j + 1), so row 0 becomes the header row.
        /// </summary>
        private static void Write(Excel.Worksheet sheet, string[,] values)
        {
            for (int i = 0; i < values.GetLength(0); i++)
            {
                for (int j = 0; j < values.GetLength(1); j++)
                {
                    sheet.Cells[i + 1, j + 1] = values[i, j];
                }
            }
        }

        [Fact]
        public void ExcelTemplateTakesPlaceholdersAndMarkedTablesOfTheTemplate()
        {
            Document doc = new Application().Documents.Open(Path.Combine(Templates, StringTable.GetString83()));

            string[] keys = WordHelper.ParseValues(doc.Content.Text);
            var tables = WordHelper.FindMatchingTables(StringTable.GetString64(), doc);

            // ParseValues gives no order that the test relies on, so the names are sorted
            // ordinally before comparing.
            Assert.Equal(new[] { "会计师事务所", "公司名称", "函证日期", "函证编号", "审计期间", "客户名称" }, keys.OrderBy(k => k, StringComparer.Ordinal));
            var table = Assert.Single(tables);
            Assert.Equal(new[] { "截止日期", "贵公司欠", "欠贵公司", "备注" }, table.Value);
            Assert.Equal("往来款项（应收_应付）", ExcelHelper.MakeValidExcelSheetName(table.Key));
        }

        [Fact]
        public void ATableThatOpensTheDocumentHasNoTitleAndIsLeftOut()
        {
            // Builds a .docx holding only word/document.xml; with no styles.xml, every paragraph
            // and cell takes the fallback Normal style. The body is table, paragraph, table, so
            // only the second table has a paragraph before it to serve as its title.
            string path = Path.GetTempFileName();
            using (var zip = new ZipArchive(File.Create(path), ZipArchiveMode.Create))
            using (var writer = new StreamWriter(zip.CreateEntry("word/document.xml").Open()))
            {
                string table = "<w:tbl><w:tr><w:tc><w:p><w:r><w:t>#TABLE#</w:t></w:r></w:p></w:tc></w:tr></w:tbl>";
                writer.Write("<w:document xmlns:w=\"http://schemas.openxmlformats.org/wordprocessingml/2006/main\"><w:body>"
                    + table + "<w:p><w:r><w:t>明细</w:t></w:r></w:p>" + table + "</w:body></w:document>");
            }
            Document doc = new Application().Documents.Open(path);
            // Open reads the whole archive into memory and closes it, so the file can be deleted
            // before the document is used.
            File.Delete(path);

            Assert.Equal(new Dictionary<string, int> { { "明细", 2 } }, WordHelper.FindTableIndexes(StringTable.GetString64(), doc));
            Assert.Equal(new[] { "明细" }, WordHelper.FindMatchingTables(StringTable.GetString64(), doc).Keys);
        }

        [Fact]
        public void GeneratedDocumentHoldsTheRowValuesAndItsTableRowsWithNoPlaceholderOrMarkerLeft()
        {
            new FenvaTo.ThisAddIn(new Excel.Application());
            Excel.Application excel = Globals.GetThisAddIn().Application;
            Excel.Worksheet main = excel.ActiveWorkbook.ActiveSheet;
            // The main sheet holds one header row and one data row; rows[1, 0] ("HZ-001") is the
            // key that selects detail rows below.
            main.Name = StringTable.GetString62();
            Write(main, new[,]
            {
                { "函证编号", "银行名称", "会计师事务所", "审计期间", "截止日期", "公司名称", "函证日期" },
                { "HZ-001", "中国银行", "某会计师事务所", "2026年度", "2026年12月31日", "甲公司", "2027年1月5日" },
            });
            Excel.Worksheet deposits = excel.Worksheets.Add(Type.Missing, main, Type.Missing, Type.Missing);
            deposits.Name = "1. 银行存款";
            // Two of the three detail rows carry HZ-001, so the filled table should end with a
            // header row and two value rows; the HZ-002 row must be left out.
            Write(deposits, new[,]
            {
                { "函证编号", "账户名称", "银行账号", "币种", "余额", "备注" },
                { "HZ-001", "基本户", "6222-01", "人民币", "100.00", null },
                { "HZ-002", "基本户", "6222-09", "人民币", "5.00", null },
                { "HZ-001", "一般户", "6222-02", "美元", "20.00", "定期" },
            });
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(dir);
            string dest = Path.Combine(dir, "HZ-001" + StringTable.GetString70());
            File.Copy(Path.Combine(Templates, StringTable.GetString81()), dest);

            string[,] rows = ExcelHelper.ReadUsedRange(main);
            Document doc = new Application().Documents.Open(dest);
            WordHelper.ReplacePlaceholders(doc, Enumerable.Range(0, rows.GetLength(1)).ToDictionary(j => rows[0, j], j => rows[1, j]),
                StringTable.GetString72(), StringTable.GetString73());
            var values = new Dictionary<int, string[,]>();
            foreach (KeyValuePair<string, int> table in WordHelper.FindTableIndexes(StringTable.GetString64(), doc))
            {
                // A table's title is matched to a sheet only after the same sheet-name cleanup, so
                // a title with characters Excel refuses still finds its sheet.
                foreach (Excel.Worksheet sheet in excel.ActiveWorkbook.Sheets.Where(s => s.Name == ExcelHelper.MakeValidExcelSheetName(table.Key)))
                {
                    values.Add(table.Value, ExcelHelper.FilterRowsByValue(sheet, 1, rows[1, 0]));
                }
            }
            WordHelper.FillTables(doc, values);
            WordHelper.ReplacePlaceholders(doc, new Dictionary<string, string> { { StringTable.GetString74(), StringTable.GetString1() } },
                StringTable.GetString75(), StringTable.GetString75());
            doc.Save();
            ((_Document)doc).Close();

            // The saved file is reopened so the checks see only what Save wrote into
            // word/document.xml, not the text held in memory.
            Document saved = new Application().Documents.Open(dest);
            Directory.Delete(dir, true);
            // No placeholder braces and no table marker may remain anywhere in the saved text.
            Assert.DoesNotContain("{{", saved.Content.Text);
            Assert.DoesNotContain(StringTable.GetString64(), saved.Content.Text);
            Assert.Contains("中国银行：", saved.Content.Text);
            Table filled = saved.Tables[1];
            Assert.Equal(3, filled.Rows.Count);
            Assert.Equal("基本户\r\a", filled.Cell(2, 1).Range.Text);
            Assert.Equal("一般户\r\a", filled.Cell(3, 1).Range.Text);
            Assert.Equal("定期\r\a", filled.Cell(3, 5).Range.Text);
            // The second table got no values, and its second row's first cell must now be empty.
            Assert.Equal("\r\a", saved.Tables[2].Cell(2, 1).Range.Text);
        }

        [Fact]
        public void ParseValuesTrimsNamesDropsEmptyOnesAndMergesRepeats()
        {
            // The names are " 甲 ", "", "  ", "甲" and "乙": trimming makes the first and fourth the
            // same, and the empty and blank ones are dropped, leaving two.
            string[] names = WordHelper.ParseValues("{{ 甲 }}，{{}}，{{  }}，{{甲}}，{{乙}}");

            Assert.Equal(new[] { "乙", "甲" }, names.OrderBy(n => n, StringComparer.Ordinal));
        }

        [Fact]
        public void FillTablesAddsRowsAboveTheMarkerRowUntilAllValuesFit()
        {
            Document doc = new Application().Documents.Open(Path.Combine(Templates, StringTable.GetString81()));

            // The first column of each value row is the key and is not written: the table's first
            // column gets a1, a2, a3.
            WordHelper.FillTables(doc, new Dictionary<int, string[,]>
            {
                { 1, new[,] { { "k", "a1", "b1" }, { "k", "a2", "b2" }, { "k", "a3", "b3" } } },
            });

            Table table = doc.Tables[1];
            // The header row plus one row per value: 1 + 3 = 4 rows.
            Assert.Equal(4, table.Rows.Count);
            Assert.Equal(new[] { "a1", "a2", "a3" }, Enumerable.Range(2, 3).Select(i => table.Cell(i, 1).Range.Text.Replace(StringTable.GetString89(), "")));
            Assert.Equal("b3\r\a", table.Cell(4, 2).Range.Text);
            Assert.Equal("账户名称\r\a", table.Cell(1, 1).Range.Text);
        }

        [Fact]
        public void ExcelHelperReadsTheUsedRangeAndFiltersItsRows()
        {
            Excel.Worksheet sheet = new Excel.Application().ActiveWorkbook.ActiveSheet;
            // The used range starts at B2, not A1: rows 2 to 5 and columns B to D give a 4 by 3
            // array, with null for empty cells and 1.5 read back as "1.5".
            sheet.Cells[2, 2] = "key";
            sheet.Cells[2, 4] = "amount";
            sheet.Cells[3, 2] = "A";
            sheet.Cells[3, 4] = 1.5;
            sheet.Cells[4, 2] = "B";
            sheet.Cells[5, 2] = "A";
            sheet.Cells[5, 3] = "x";

            string[,] used = ExcelHelper.ReadUsedRange(sheet);
            // Column 1 is the first column of the used range (B); only data rows equal to "A" are
            // kept, and the header row is not.
            string[,] filtered = ExcelHelper.FilterRowsByValue(sheet, 1, "A");

            Assert.Equal(new[,] { { "key", null, "amount" }, { "A", null, "1.5" }, { "B", null, null }, { "A", "x", null } }, used);
            Assert.Equal(new[,] { { "A", null, "1.5" }, { "A", "x", null } }, filtered);
            Excel.Worksheet single = new Excel.Application().ActiveWorkbook.ActiveSheet;
            single.Cells[1, 1] = "only";
            Assert.Equal(new[,] { { "only" } }, ExcelHelper.ReadUsedRange(single));
        }

        [Fact]
        public void SheetNamesLoseTheCharactersExcelRefusesAndAreCutTo31()
        {
            // Each of : \ / ? * [ ] becomes "_".
            Assert.Equal("a_b_c_d_e_f_g_h", ExcelHelper.MakeValidExcelSheetName(@"a:b\c/d?e*f[g]h"));
            // A 40-character name is cut to Excel's 31-character limit.
            Assert.Equal(new string('表', 31), ExcelHelper.MakeValidExcelSheetName(new string('表', 40)));
        }
    }
}

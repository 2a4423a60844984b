// Stand-in for Excel's interop assembly (Microsoft.Office.Interop.Excel), which cannot be had here: an
// in-memory application, workbook and sheets with the members that FenvaTo calls.
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public class Application
    {
        /// <summary>
        /// Holds one workbook with one sheet, as Excel starts for a user.
        /// </summary>
        public Application()
        {
            // Excel started through interop opens no workbook, so its ActiveWorkbook is null until
            // one is added; this stub always starts with one workbook holding a sheet.
            ActiveWorkbook = new Workbook(this);
        }

        public Workbook ActiveWorkbook { get; }

        /// <summary>
        /// Nothing here moves the selection, so the active cell is where a new sheet has it: A1.
        /// </summary>
        public Range ActiveCell => ActiveWorkbook.ActiveSheet.Cells.Cell(1, 1);

        /// <summary>
        /// Nothing in this stub reads this flag. SaveAs overwrites an existing file and Delete
        /// removes a sheet without the prompts Excel shows when alerts are on.
        /// </summary>
        public bool DisplayAlerts { get; set; } = true;

        /// <summary>
        /// A text, or false to give the status bar back to Excel.
        /// </summary>
        public object StatusBar { get; set; } = false;

        public Sheets Worksheets => ActiveWorkbook.Sheets;
    }

    public class Workbook
    {
        private int sheetsMade;

        internal Workbook(Application application)
        {
            Sheets = new Sheets(application, this);
            ActiveSheet = Sheets.Add(Type.Missing, Type.Missing, Type.Missing, Type.Missing);
        }

        public Sheets Sheets { get; }

        public Worksheet ActiveSheet { get; internal set; }

        internal string NextSheetName() => "Sheet" + ++sheetsMade;

        /// <summary>
        /// Writes the workbook as an .xlsx package whose cells hold their values as text.
        /// </summary>
        public void SaveAs(object Filename)
        {
            XNamespace main = "http://schemas.openxmlformats.org/spreadsheetml/2006/main";
            XNamespace rel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships";
            XNamespace pkg = "http://schemas.openxmlformats.org/package/2006/relationships";
            XNamespace types = "http://schemas.openxmlformats.org/package/2006/content-types";
            string officeRel = "http://schemas.openxmlformats.org/officeDocument/2006/relationships/";
            string sheetType = "application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml";
            List<Worksheet> sheets = Sheets.ToList();

            // Every cell is written as an inline string and formats set through NumberFormatLocal
            // are not saved, so numbers come back as text; Excel keeps numbers as numbers and
            // saves formats.
            using (var zip = new ZipArchive(File.Create((string)Filename), ZipArchiveMode.Create))
            {
                void Write(string name, XElement root)
                {
                    using (Stream stream = zip.CreateEntry(name).Open())
                    {
                        new XDocument(root).Save(stream);
                    }
                }

                Write("[Content_Types].xml", new XElement(types + "Types",
                    new XElement(types + "Default", new XAttribute("Extension", "rels"), new XAttribute("ContentType", "application/vnd.openxmlformats-package.relationships+xml")),
                    new XElement(types + "Override", new XAttribute("PartName", "/xl/workbook.xml"), new XAttribute("ContentType", "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml")),
                    sheets.Select((s, i) => new XElement(types + "Override", new XAttribute("PartName", "/xl/worksheets/sheet" + (i + 1) + ".xml"), new XAttribute("ContentType", sheetType)))));
                Write("_rels/.rels", new XElement(pkg + "Relationships",
                    new XElement(pkg + "Relationship", new XAttribute("Id", "rId1"), new XAttribute("Type", officeRel + "officeDocument"), new XAttribute("Target", "xl/workbook.xml"))));
                Write("xl/_rels/workbook.xml.rels", new XElement(pkg + "Relationships",
                    sheets.Select((s, i) => new XElement(pkg + "Relationship", new XAttribute("Id", "rId" + (i + 1)), new XAttribute("Type", officeRel + "worksheet"), new XAttribute("Target", "worksheets/sheet" + (i + 1) + ".xml")))));
                Write("xl/workbook.xml", new XElement(main + "workbook", new XAttribute(XNamespace.Xmlns + "r", rel),
                    new XElement(main + "sheets", sheets.Select((s, i) => new XElement(main + "sheet", new XAttribute("name", s.Name), new XAttribute("sheetId", i + 1), new XAttribute(rel + "id", "rId" + (i + 1)))))));
                for (int i = 0; i < sheets.Count; i++)
                {
                    Write("xl/worksheets/sheet" + (i + 1) + ".xml", new XElement(main + "worksheet", new XElement(main + "sheetData",
                        sheets[i].Values.Where(c => c.Value != null).GroupBy(c => c.Key.Item1).OrderBy(r => r.Key).Select(r => new XElement(main + "row", new XAttribute("r", r.Key),
                            r.OrderBy(c => c.Key.Item2).Select(c => new XElement(main + "c", new XAttribute("r", ColumnName(c.Key.Item2) + r.Key), new XAttribute("t", "inlineStr"),
                                new XElement(main + "is", new XElement(main + "t", c.Value.ToString())))))))));
                }
            }
        }

        private static string ColumnName(int column)
        {
            string name = "";
            for (; column > 0; column = (column - 1) / 26)
            {
                name = (char)('A' + (column - 1) % 26) + name;
            }
            return name;
        }
    }

    public class Sheets : OfficeCollection<Worksheet>
    {
        private readonly Workbook workbook;

        internal Sheets(Application application, Workbook workbook) : base(new List<Worksheet>())
        {
            Application = application;
            this.workbook = workbook;
        }

        public Application Application { get; }

        /// <summary>
        /// Adds one sheet after After, or before Before, or else before the active sheet, and makes
        /// it the active sheet.
        /// </summary>
        public Worksheet Add(object Before, object After, object Count, object Type)
        {
            // Count and Type are ignored, so exactly one worksheet is added; Excel adds Count
            // sheets.
            Worksheet sheet = new Worksheet(workbook, workbook.NextSheetName());
            int at = After is Worksheet after ? Items.IndexOf(after) + 1
                : Items.IndexOf(Before as Worksheet ?? workbook.ActiveSheet);
            Items.Insert(Math.Max(at, 0), sheet);
            workbook.ActiveSheet = sheet;
            return sheet;
        }

        internal void Remove(Worksheet sheet)
        {
            Items.Remove(sheet);
            if (workbook.ActiveSheet == sheet)
            {
                workbook.ActiveSheet = Items.FirstOrDefault();
            }
        }
    }

    public class Worksheet
    {
        private readonly Workbook workbook;

        /// <summary>
        /// Cell values by (row, column), both 1-based.
        /// </summary>
        internal readonly Dictionary<Tuple<int, int>, object> Values = new Dictionary<Tuple<int, int>, object>();

        internal readonly Dictionary<Tuple<int, int>, string> Formats = new Dictionary<Tuple<int, int>, string>();

        internal Worksheet(Workbook workbook, string name)
        {
            this.workbook = workbook;
            Name = name;
        }

        public string Name { get; set; }

        public Range Cells => new Range(this, 1, 1, int.MaxValue, int.MaxValue);

        /// <summary>
        /// From the first to the last row and column that hold a value; A1 on an empty sheet.
        /// </summary>
        public Range UsedRange
        {
            get
            {
                // Only cells holding a value count here; Excel's used range also takes in cells
                // that are only formatted.
                var used = Values.Where(c => c.Value != null).Select(c => c.Key).ToList();
                if (used.Count == 0)
                {
                    return new Range(this, 1, 1, 1, 1);
                }
                int row = used.Min(c => c.Item1);
                int column = used.Min(c => c.Item2);
                return new Range(this, row, column, used.Max(c => c.Item1) - row + 1, used.Max(c => c.Item2) - column + 1);
            }
        }

        public void Delete()
        {
            // Excel refuses to delete a workbook's only visible sheet; here it is removed, leaving
            // ActiveSheet null.
            workbook.Sheets.Remove(this);
        }
    }

    public class Range
    {
        private readonly Worksheet sheet;
        private readonly int rows;
        private readonly int columns;

        internal Range(Worksheet sheet, int row, int column, int rows, int columns)
        {
            this.sheet = sheet;
            Row = row;
            Column = column;
            this.rows = rows;
            this.columns = columns;
        }

        public int Row { get; }

        public int Column { get; }

        /// <summary>
        /// Get: the cell at (RowIndex, ColumnIndex) counted from this range's first cell, as a Range.
        /// Set: that cell's value.
        /// </summary>
        public object this[int RowIndex, int ColumnIndex]
        {
            get => Cell(RowIndex, ColumnIndex);
            set => sheet.Values[Cell(RowIndex, ColumnIndex).Key] = value;
        }

        internal Range Cell(int rowIndex, int columnIndex) => new Range(sheet, Row + rowIndex - 1, Column + columnIndex - 1, 1, 1);

        private Tuple<int, int> Key => Tuple.Create(Row, Column);

        public string NumberFormatLocal
        {
            // An unset cell gives the fixed English "General", whereas Excel gives the general
            // format's name in the user's language.
            get => sheet.Formats.TryGetValue(Key, out string format) ? format : "General";
            set => sheet.Formats[Key] = value;
        }

        /// <summary>
        /// One cell gives its value; more give an object[rows, columns] whose bounds start at 1.
        /// </summary>
        public object Value2
        {
            get
            {
                if (rows == 1 && columns == 1)
                {
                    return sheet.Values.TryGetValue(Key, out object value) ? value : null;
                }
                var values = (object[,])Array.CreateInstance(typeof(object), new[] { rows, columns }, new[] { 1, 1 });
                for (int i = 1; i <= rows; i++)
                {
                    for (int j = 1; j <= columns; j++)
                    {
                        values[i, j] = Cell(i, j).Value2;
                    }
                }
                return values;
            }
        }
    }
}

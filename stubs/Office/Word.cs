// Stand-in for Word's interop assembly (Microsoft.Office.Interop.Word), which cannot be had here: in-memory
// documents read from a .docx body (paragraphs and tables, with their style names), with the members that
// FenvaTo and ZalteTra call. Shapes, headers, footers and comments are not read from the file; a test adds
// them with the Add members Word has for them.
using Microsoft.Office.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Microsoft.Office.Interop.Word
{
    public enum WdUnits
    {
        wdParagraph = 4,
    }

    public enum WdInlineShapeType
    {
        wdInlineShapeLinkedOLEObject = 2,
        wdInlineShapePicture = 3,
        wdInlineShapeLinkedPicture = 4,
        wdInlineShapeOLEControlObject = 5,
        wdInlineShapeHorizontalLine = 6,
    }

    public enum WdHeaderFooterIndex
    {
        wdHeaderFooterPrimary = 1,
        wdHeaderFooterFirstPage = 2,
        wdHeaderFooterEvenPages = 3,
    }

    public interface _Application
    {
        Documents Documents { get; }

        void Quit();

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Application : _Application
    {
        public Documents Documents { get; } = new Documents();

        /// <summary>
        /// The document opened last of those still open.
        /// </summary>
        public Document ActiveDocument => Documents.Items.LastOrDefault();

        /// <summary>
        /// Closes every document without saving.
        /// </summary>
        public void Quit()
        {
            Documents.Items.Clear();
        }

        public void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Quit();
        }
    }

    public class Documents : OfficeCollection<Document>
    {
        internal Documents() : base(new List<Document>())
        {
        }

        /// <summary>
        /// Reads the .docx body and its styles; the document is then the active one.
        /// </summary>
        public Document Open(string FileName)
        {
            using (var zip = new ZipArchive(File.OpenRead(FileName), ZipArchiveMode.Read))
            {
                XDocument Load(string name)
                {
                    ZipArchiveEntry entry = zip.GetEntry(name);
                    if (entry == null)
                    {
                        return null;
                    }
                    using (Stream stream = entry.Open())
                    {
                        return XDocument.Load(stream);
                    }
                }

                return Activate(new Document(this, FileName, Load("word/document.xml"), Load("word/styles.xml")));
            }
        }

        /// <summary>
        /// A new blank document: one empty paragraph in the Normal style; it is then the active one.
        /// </summary>
        public Document Add()
        {
            XNamespace w = Document.W;
            return Activate(new Document(this, null, new XDocument(new XElement(w + "document", new XElement(w + "body", new XElement(w + "p")))), null));
        }

        private Document Activate(Document document)
        {
            Items.Add(document);
            return document;
        }
    }

    public interface _Document
    {
        Range Content { get; }

        void Close();

        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Document : _Document
    {
        internal static readonly XNamespace W = "http://schemas.openxmlformats.org/wordprocessingml/2006/main";

        private readonly Documents documents;
        private readonly string path;
        private readonly XDocument xml;
        private readonly Dictionary<string, Style> stylesById = new Dictionary<string, Style>();

        /// <summary>
        /// The body's paragraphs (as their Range) and tables, in order.
        /// </summary>
        private readonly List<object> body;

        internal Document(Documents documents, string path, XDocument xml, XDocument stylesXml)
        {
            this.documents = documents;
            this.path = path;
            this.xml = xml;
            Styles = new Styles();
            foreach (XElement style in stylesXml?.Root.Elements(W + "style") ?? Enumerable.Empty<XElement>())
            {
                string id = (string)style.Attribute(W + "styleId");
                // Word marks the styles that users made with customStyle; the others are built in.
                stylesById[id] = Styles.Add((string)style.Element(W + "name")?.Attribute(W + "val") ?? id, (string)style.Attribute(W + "customStyle") != "1");
                if ((string)style.Attribute(W + "type") == "paragraph" && (string)style.Attribute(W + "default") == "1")
                {
                    Normal = stylesById[id];
                }
            }
            Normal = Normal ?? Styles.Add("Normal", true);
            body = xml.Root.Element(W + "body").Elements()
                .Select(e => e.Name == W + "tbl" ? (object)ReadTable(e) : e.Name == W + "p" ? Leaf(e, "\r") : null)
                .Where(b => b != null).ToList();
            InlineShapes = new InlineShapes(Normal);
            Shapes = new Shapes(Normal);
            Sections = new OfficeCollection<Section>(new List<Section> { new Section(Normal) });
            Comments = new Comments(Normal);
        }

        internal Style Normal { get; }

        public Range Content => new Range(() => body.Select(b => b as Range ?? ((Table)b).Range), null);

        public Tables Tables => new Tables(body.OfType<Table>().ToList());

        /// <summary>
        /// Every paragraph, those in table cells too; a cell counts as one paragraph here.
        /// </summary>
        public OfficeCollection<Paragraph> Paragraphs => new OfficeCollection<Paragraph>(Content.Leaves.Select(r => new Paragraph(r)).ToList());

        public InlineShapes InlineShapes { get; }

        public Shapes Shapes { get; }

        public OfficeCollection<Section> Sections { get; }

        public Comments Comments { get; }

        public Styles Styles { get; }

        /// <summary>
        /// Writes the text of each changed paragraph and cell back into the file it was opened from.
        /// </summary>
        public void Save()
        {
            foreach (Range leaf in Content.Leaves)
            {
                leaf.WriteBack();
            }
            using (var zip = new ZipArchive(File.Open(path, FileMode.Open), ZipArchiveMode.Update))
            {
                zip.GetEntry("word/document.xml").Delete();
                using (Stream stream = zip.CreateEntry("word/document.xml").Open())
                {
                    xml.Save(stream);
                }
            }
        }

        /// <summary>
        /// Closes the document without saving it.
        /// </summary>
        public void Close()
        {
            documents.Items.Remove(this);
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            Close();
        }

        internal Range ParagraphBefore(Table table)
        {
            int index = body.IndexOf(table);
            return index > 0 ? body[index - 1] as Range : null;
        }

        /// <summary>
        /// The text of a paragraph (w:p), or of a cell (w:tc) whose paragraphs are joined by "\r".
        /// </summary>
        internal static string TextOf(XElement element)
        {
            return string.Join("\r", element.DescendantsAndSelf(W + "p").Select(p => string.Concat(p.Elements(W + "r").Elements(W + "t").Select(t => t.Value))));
        }

        private Style StyleOf(XElement properties, string name)
        {
            string id = (string)properties?.Element(W + name)?.Attribute(W + "val");
            return id != null && stylesById.TryGetValue(id, out Style style) ? style : null;
        }

        private Range Leaf(XElement element, string mark)
        {
            XElement paragraph = element.DescendantsAndSelf(W + "p").FirstOrDefault();
            return new Range(element, mark, TextOf(element), StyleOf(paragraph?.Element(W + "pPr"), "pStyle") ?? Normal);
        }

        private Table ReadTable(XElement element)
        {
            Table table = new Table(this, StyleOf(element.Element(W + "tblPr"), "tblStyle"));
            foreach (XElement row in element.Elements(W + "tr"))
            {
                table.Rows.Items.Add(new Row(row, row.Elements(W + "tc").Select(cell => Leaf(cell, "\r\a"))));
            }
            return table;
        }
    }

    public class Range
    {
        /// <summary>
        /// For a range over other ranges (the document's content, a table): those ranges.
        /// </summary>
        private readonly Func<IEnumerable<Range>> parts;

        /// <summary>
        /// The w:p or w:tc that a paragraph's or cell's text is saved into; null for text kept in memory.
        /// </summary>
        private readonly XElement xml;

        /// <summary>
        /// What Word ends the text of a paragraph ("\r") or a cell ("\r\a") with.
        /// </summary>
        private readonly string mark;

        internal string text;
        private Style style;

        /// <summary>
        /// Set once the range is narrowed to a piece of one paragraph or cell.
        /// </summary>
        private Range within;
        private int start;
        private int length;

        internal Table Table;

        internal Range(XElement xml, string mark, string text, Style style)
        {
            this.xml = xml;
            this.mark = mark;
            this.text = text;
            this.style = style;
        }

        internal Range(Func<IEnumerable<Range>> parts, Style style)
        {
            this.parts = parts;
            this.style = style;
        }

        private Range(Range within, int start, int length)
        {
            this.within = within;
            this.start = start;
            this.length = length;
        }

        /// <summary>
        /// The paragraphs and cells that this range spans.
        /// </summary>
        internal IEnumerable<Range> Leaves => parts != null ? parts().SelectMany(p => p.Leaves) : new[] { within ?? this };

        public string Text
        {
            get
            {
                if (within != null)
                {
                    return within.text.Substring(start, length);
                }
                return parts != null ? string.Concat(parts().Select(p => p.Text)) : text + mark;
            }
            set
            {
                // Word takes null as empty text.
                value = value ?? "";
                if (within != null)
                {
                    within.text = within.text.Remove(start, length).Insert(start, value);
                    length = value.Length;
                }
                else if (parts == null)
                {
                    text = value;
                }
                else
                {
                    throw new NotSupportedException("The stand-in sets the text of a paragraph, a cell or a found piece only.");
                }
            }
        }

        public Style Style
        {
            get => within != null ? within.style : style;
            set
            {
                if (within != null)
                {
                    within.style = value;
                }
                else
                {
                    style = value;
                }
            }
        }

        public Find Find => new Find(this);

        /// <summary>
        /// The cells of the table that this range is.
        /// </summary>
        public OfficeCollection<Cell> Cells => new OfficeCollection<Cell>(Table.Rows.SelectMany(r => r.Cells).ToList());

        /// <summary>
        /// One range a character, each with the style of its paragraph or cell.
        /// </summary>
        public IEnumerable<Range> Characters => within != null
            ? Enumerable.Range(start, length).Select(i => new Range(within, i, 1))
            : Leaves.SelectMany(leaf => Enumerable.Range(0, leaf.text.Length).Select(i => new Range(leaf, i, 1)));

        /// <summary>
        /// For the range of a table: the paragraph right before the table, or null where there is none.
        /// </summary>
        public Range Previous(WdUnits Unit) => Table.Document.ParagraphBefore(Table);

        /// <summary>
        /// Narrows the range to the next hit, ignoring case as Word's Find does by default; once narrowed,
        /// the search goes on after the hit.
        /// </summary>
        internal bool FindNext(string findText)
        {
            bool searching = within == null;
            foreach (Range leaf in Leaves)
            {
                int from = 0;
                if (!searching)
                {
                    if (leaf != within)
                    {
                        continue;
                    }
                    searching = true;
                    from = start + length;
                }
                int at = leaf.text.IndexOf(findText, from, StringComparison.OrdinalIgnoreCase);
                if (at >= 0)
                {
                    within = leaf;
                    start = at;
                    length = findText.Length;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Puts changed text back into the paragraph, or into the cell one paragraph a line, each
        /// paragraph and run formatted as the first.
        /// </summary>
        internal void WriteBack()
        {
            if (text == Document.TextOf(xml))
            {
                return;
            }
            if (xml.Name == Document.W + "p")
            {
                SetRun(xml, text);
                return;
            }
            XElement first = xml.Element(Document.W + "p");
            xml.Elements(Document.W + "p").Remove();
            xml.Add(text.Split('\r').Select(line => SetRun(new XElement(first), line)));
        }

        private static XElement SetRun(XElement paragraph, string text)
        {
            XNamespace w = Document.W;
            XElement properties = paragraph.Elements(w + "r").Elements(w + "rPr").FirstOrDefault();
            paragraph.Elements(w + "r").Remove();
            paragraph.Add(new XElement(w + "r", properties, new XElement(w + "t", new XAttribute(XNamespace.Xml + "space", "preserve"), text)));
            return paragraph;
        }
    }

    public class Find
    {
        private readonly Range range;

        internal Find(Range range)
        {
            this.range = range;
        }

        public bool Execute(string FindText) => range.FindNext(FindText);
    }

    public class Paragraph
    {
        internal Paragraph(Range range)
        {
            Range = range;
        }

        public Range Range { get; }
    }

    public class Tables : OfficeCollection<Table>
    {
        internal Tables(List<Table> tables) : base(tables)
        {
        }
    }

    public class Table
    {
        internal readonly Document Document;

        internal Table(Document document, Style style)
        {
            Document = document;
            Range = new Range(() => Rows.SelectMany(r => r.Cells).Select(c => c.Range), style) { Table = this };
        }

        public Range Range { get; }

        public Rows Rows { get; } = new Rows();

        public Columns Columns => new Columns(Rows.Max(r => r.Cells.Count));

        public Cell Cell(int Row, int Column) => Rows[Row].Cells[Column];
    }

    public class Columns
    {
        internal Columns(int count)
        {
            Count = count;
        }

        public int Count { get; }
    }

    public class Rows : OfficeCollection<Row>
    {
        internal Rows() : base(new List<Row>())
        {
        }

        /// <summary>
        /// Inserts a copy of BeforeRow, with its text and styles, right before it.
        /// </summary>
        public Row Add(ref object BeforeRow)
        {
            Row before = (Row)BeforeRow;
            XElement copy = new XElement(before.Xml);
            before.Xml.AddBeforeSelf(copy);
            Row row = new Row(copy, copy.Elements(Document.W + "tc").Zip(before.Cells, (xml, cell) => new Range(xml, "\r\a", cell.Range.text, cell.Range.Style)));
            Items.Insert(Items.IndexOf(before), row);
            return row;
        }
    }

    public class Row
    {
        internal readonly XElement Xml;

        internal Row(XElement xml, IEnumerable<Range> cells)
        {
            Xml = xml;
            Cells = new OfficeCollection<Cell>(cells.Select(range => new Cell(range)).ToList());
        }

        public OfficeCollection<Cell> Cells { get; }
    }

    public class Cell
    {
        internal Cell(Range range)
        {
            Range = range;
        }

        public Range Range { get; }
    }

    public class InlineShapes : OfficeCollection<InlineShape>
    {
        private readonly Style normal;

        internal InlineShapes(Style normal) : base(new List<InlineShape>())
        {
            this.normal = normal;
        }

        /// <summary>
        /// A picture in the text: one character, "/" as Word gives it, in the Normal style. The file
        /// itself is not kept.
        /// </summary>
        public InlineShape AddPicture(string FileName) => Add(WdInlineShapeType.wdInlineShapePicture);

        public InlineShape AddHorizontalLineStandard() => Add(WdInlineShapeType.wdInlineShapeHorizontalLine);

        private InlineShape Add(WdInlineShapeType type)
        {
            InlineShape shape = new InlineShape(type, new Range(null, "", "/", normal));
            Items.Add(shape);
            return shape;
        }
    }

    public class InlineShape
    {
        internal InlineShape(WdInlineShapeType type, Range range)
        {
            Type = type;
            Range = range;
        }

        public WdInlineShapeType Type { get; }

        public Range Range { get; }
    }

    public class Shapes : OfficeCollection<Shape>
    {
        private readonly Style normal;

        internal Shapes(Style normal) : base(new List<Shape>())
        {
            this.normal = normal;
        }

        /// <summary>
        /// An empty text box; where it stands is not kept.
        /// </summary>
        public Shape AddTextbox(MsoTextOrientation Orientation, float Left, float Top, float Width, float Height) => Add(MsoShapeType.msoTextBox);

        /// <summary>
        /// An auto shape, which can hold text too; its kind and where it stands are not kept.
        /// </summary>
        public Shape AddShape(int Type, float Left, float Top, float Width, float Height) => Add(MsoShapeType.msoAutoShape);

        private Shape Add(MsoShapeType type)
        {
            Shape shape = new Shape(type, new TextFrame(new Range(null, "", "", normal)));
            Items.Add(shape);
            return shape;
        }
    }

    public class Shape
    {
        internal Shape(MsoShapeType type, TextFrame textFrame)
        {
            Type = type;
            TextFrame = textFrame;
        }

        public MsoShapeType Type { get; }

        public TextFrame TextFrame { get; }
    }

    public class TextFrame
    {
        internal TextFrame(Range textRange)
        {
            TextRange = textRange;
        }

        public Range TextRange { get; }

        /// <summary>
        /// Office's tri-state: -1 (true) where the frame holds text, else 0.
        /// </summary>
        public int HasText => TextRange.Text.Length > 0 ? -1 : 0;
    }

    public class Section
    {
        internal Section(Style normal)
        {
            Headers = new HeadersFooters(normal);
            Footers = new HeadersFooters(normal);
        }

        public HeadersFooters Headers { get; }

        public HeadersFooters Footers { get; }
    }

    /// <summary>
    /// A section's primary, first-page and even-page headers, or footers; each starts empty.
    /// </summary>
    public class HeadersFooters
    {
        private readonly HeaderFooter[] items;

        internal HeadersFooters(Style normal)
        {
            items = Enumerable.Range(0, 3).Select(i => new HeaderFooter(new Range(null, "", "", normal))).ToArray();
        }

        public HeaderFooter this[WdHeaderFooterIndex Index] => items[(int)Index - 1];
    }

    public class HeaderFooter
    {
        internal HeaderFooter(Range range)
        {
            Range = range;
        }

        public Range Range { get; }
    }

    public class Comments : OfficeCollection<Comment>
    {
        private readonly Style normal;

        internal Comments(Style normal) : base(new List<Comment>())
        {
            this.normal = normal;
        }

        /// <summary>
        /// A comment on Range whose own text is Text, in the Normal style; the range it is on is not kept.
        /// </summary>
        public Comment Add(Range Range, object Text)
        {
            Comment comment = new Comment(new Range(null, "", Convert.ToString(Text), normal));
            Items.Add(comment);
            return comment;
        }
    }

    public class Comment
    {
        internal Comment(Range range)
        {
            Range = range;
        }

        /// <summary>
        /// The comment's own text.
        /// </summary>
        public Range Range { get; }
    }

    public class Styles : OfficeCollection<Style>
    {
        internal Styles() : base(new List<Style>())
        {
        }

        /// <summary>
        /// The style of that name; as in Word, a COMException where there is none.
        /// </summary>
        public Style this[string Index] => Items.FirstOrDefault(s => s.NameLocal == Index)
            ?? throw new COMException("The requested member of the collection does not exist.");

        public Style Add(string Name) => Add(Name, false);

        internal Style Add(string name, bool builtIn)
        {
            Style style = new Style(this, name, builtIn);
            Items.Add(style);
            return style;
        }
    }

    public class Style
    {
        private readonly Styles styles;

        internal Style(Styles styles, string nameLocal, bool builtIn)
        {
            this.styles = styles;
            NameLocal = nameLocal;
            BuiltIn = builtIn;
        }

        public string NameLocal { get; }

        public bool BuiltIn { get; }

        /// <summary>
        /// As in Word, deleting a built-in style fails.
        /// </summary>
        public void Delete()
        {
            if (BuiltIn)
            {
                throw new COMException("A built-in style cannot be deleted.");
            }
            styles.Items.Remove(this);
        }
    }
}

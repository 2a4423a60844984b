/*
 * Exercises StyleScanner.CollectStyleNames on live Word documents. Each test opens Word through
 * Open, styles pictures, shapes, headers, footers or comments, then checks which style names the
 * scan returns or how it reports progress. The scan is given no document, so every test depends on
 * the document it just opened being the active one.
 */
using DocumentStyles;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xunit;

namespace Tests
{
    public class StyleScannerTests
    {
        /// <summary>
        /// Word as the host starts it, with the add-in loaded and the document at path (or a blank one) active.
        /// </summary>
        private static Document Open(string path = null)
        {
            Application word = new Application();
            new ZalteTra.ThisAddIn(word);
            // A null path gives a new blank document instead of opening a file.
            return path == null ? word.Documents.Add() : word.Documents.Open(path);
        }

        private static Range Styled(Range range, string text, Style style)
        {
            // Text is set first because assigning it replaces the range's content, and the style
            // applied next then covers that new text.
            range.Text = text;
            range.Style = style;
            return range;
        }

        [Fact]
        public void CollectsTheStylesOfTablesPicturesTextBoxesHeadersAndComments()
        {
            Document doc = Open(Path.Combine(ConfirmationTests.Templates, "银行询证函.docx"));
            doc.InlineShapes.AddPicture("scan.png").Range.Style = doc.Styles.Add("Picture");
            Styled(doc.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 50).TextFrame.TextRange, "注", doc.Styles.Add("Box"));
            Styled(doc.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range, "页眉", doc.Styles.Add("Page Header"));
            doc.Comments.Add(doc.Paragraphs[1].Range, "check").Range.Style = doc.Styles.Add("Remark");

            // A null worker means no progress can be reported; 0 and 100 are only the progress
            // bounds.
            HashSet<string> names = StyleScanner.CollectStyleNames(null, 0, 100);

            // The comment's own text counts; the title it is on does not, as the main text is not walked here.
            Assert.Equal(new[] { "Box", "Normal", "Page Header", "Picture", "Remark", "Table Grid" }, names.OrderBy(n => n));
        }

        [Fact]
        public void ReadsOnlyListedInlineShapesTextBoxesWithTextAndPrimaryHeadersAndFooters()
        {
            Document doc = Open();
            doc.InlineShapes.AddHorizontalLineStandard().Range.Style = doc.Styles.Add("Line");
            // AddShape gives a shape that is not a text box, and its text is expected to be
            // ignored even though it has some.
            Styled(doc.Shapes.AddShape(1, 0, 0, 100, 50).TextFrame.TextRange, "形", doc.Styles.Add("Auto Shape"));
            // This text box is styled but left empty, so Empty Box must not appear.
            doc.Shapes.AddTextbox(MsoTextOrientation.msoTextOrientationHorizontal, 0, 0, 100, 50).TextFrame.TextRange.Style = doc.Styles.Add("Empty Box");
            Section section = doc.Sections[1];
            // The first-page header and even-page footer are expected to be skipped; only the
            // primary footer counts.
            Styled(section.Headers[WdHeaderFooterIndex.wdHeaderFooterFirstPage].Range, "首页", doc.Styles.Add("First Header"));
            Styled(section.Footers[WdHeaderFooterIndex.wdHeaderFooterEvenPages].Range, "偶数页", doc.Styles.Add("Even Footer"));
            Styled(section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range, "页脚", doc.Styles.Add("Footer"));

            Assert.Equal(new[] { "Footer" }, StyleScanner.CollectStyleNames(null, 0, 100));
        }

        [Fact]
        public void CharStylesCountAsTheirBaseStyle()
        {
            Document doc = Open();
            Styled(doc.Sections[1].Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range, "页眉", doc.Styles.Add("Quote"));
            // Only Quote is expected, so the _Char style on the comment must fold into its base
            // name.
            doc.Comments.Add(doc.Paragraphs[1].Range, "引文").Range.Style = doc.Styles.Add("Quote_Char");

            Assert.Equal(new[] { "Quote" }, StyleScanner.CollectStyleNames(null, 0, 100));
        }

        [Fact]
        public void ProgressEndsAtMaxAndACancelledScanGivesNull()
        {
            Document doc = Open();
            doc.InlineShapes.AddPicture("a.png");
            doc.InlineShapes.AddPicture("b.png");
            doc.Comments.Add(doc.Paragraphs[1].Range, "check");
            // ReportProgress throws unless WorkerReportsProgress is set, and CancelAsync throws
            // unless WorkerSupportsCancellation is set.
            BackgroundWorker bw = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            List<int> progress = new List<int>();
            bw.ProgressChanged += (sender, e) => progress.Add(e.ProgressPercentage);

            StyleScanner.CollectStyleNames(bw, 10, 20);
            // CancelAsync only sets CancellationPending, so the next scan sees a cancelled worker
            // from its start.
            bw.CancelAsync();

            // Two pictures, a comment and the document's one section: 2.5 a step, floored, then max.
            Assert.Equal(new[] { 10, 12, 15, 17, 20, 20 }, progress);
            Assert.Null(StyleScanner.CollectStyleNames(bw, 10, 20));
        }
    }
}

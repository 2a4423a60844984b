/*
 * Gathers the names of styles applied inside a Word document's tables, certain inline shapes, text
 * boxes, primary headers and footers, and comments, while driving an optional BackgroundWorker
 * progress bar. The active document comes from the host add-in. Items in each collection are
 * counted first to size the progress steps, and then each collection is walked in turn. Every item
 * adds one equal step to a float accumulator running from min to max. A pending cancellation
 * returns null instead of a result, and the collected names are normalized by stripping "_Char"
 * before the set is returned.
 */
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.ComponentModel;
using System;

namespace DocumentStyles
{
    internal partial class StyleScanner
    {
        /// <summary>
        /// Returns null if the worker asks to cancel between items; otherwise returns a set of
        /// distinct style names. bw may be null, in which case progress and cancellation are
        /// skipped; when given, it must allow progress reports, since ReportProgress throws
        /// otherwise.
        /// </summary>
        public static HashSet<string> CollectStyleNames(BackgroundWorker bw, int min, int max)
        {
            // get document
            Document doc = HostContext.GetAddIn().Application.ActiveDocument;

            HashSet<string> usedStyles = new HashSet<string>();

            // get total elements count
            int tablesTotal = doc.Tables.Count;
            int inlineShapesTotal = doc.InlineShapes.Count;
            int shapesTotal = doc.Shapes.Count;
            int sectionsTotal = doc.Sections.Count;
            int commentsTotal = doc.Comments.Count;
            // The total counts tables, shapes, sections and comments themselves, not their cells
            // or characters, so each item is one progress step however much text it holds.
            int total = tablesTotal + inlineShapesTotal + shapesTotal + sectionsTotal + commentsTotal;

            float barValue = min;
            bw?.ReportProgress((int)Math.Floor(barValue));

            // Step per item, e.g. min 0, max 100 and total 8 give 12.5, so after three items
            // barValue is 37.5 and 37 is reported. With total 0 the float division gives infinity,
            // or NaN when min equals max, instead of throwing; the value is never used because no
            // loop runs.
            float percentage = (float)(max - min) / total;
            int count = 0;

            // check worddocument and get styles
            // Ranges
            foreach (Table table in HostContext.GetAddIn().Application.ActiveDocument.Tables)
            {
                // Cancellation is only checked between items, so a long character walk inside one
                // table or shape finishes before the scan stops.
                if (bw != null && bw.CancellationPending == true)
                {
                    return null;
                }

                count++;
                barValue += percentage;
                bw?.ReportProgress((int)Math.Floor(barValue), "Таблиці: " + count.ToString() + " з " + tablesTotal.ToString() + " оброблено.");

                // Both the table's whole range and each of its cells are read, and a null style is
                // skipped.
                Microsoft.Office.Interop.Word.Style tableStyle = table.Range.Style;
                if (tableStyle != null)
                {
                    usedStyles.Add(tableStyle.NameLocal);
                }

                foreach (Cell cell in table.Range.Cells)
                {
                    Microsoft.Office.Interop.Word.Style cellStyle = cell.Range.Style;
                    if (cellStyle != null)
                    {
                        usedStyles.Add(cellStyle.NameLocal);
                    }
                }
            }

            // InlineShapes
            count = 0;
            foreach (Microsoft.Office.Interop.Word.InlineShape inlineShape in doc.InlineShapes)
            {
                if (bw != null && bw.CancellationPending == true)
                {
                    return null;
                }

                count++;
                barValue += percentage;
                bw?.ReportProgress((int)Math.Floor(barValue), "Об'єкти InlineShapes: " + count.ToString() + " з " + inlineShapesTotal.ToString() + " оброблено.");

                // Only these four inline shape types are scanned character by character; other
                // types still count as a progress step.
                if (inlineShape.Type == WdInlineShapeType.wdInlineShapeOLEControlObject
                    || inlineShape.Type == WdInlineShapeType.wdInlineShapePicture
                    || inlineShape.Type == WdInlineShapeType.wdInlineShapeLinkedPicture
                    || inlineShape.Type == WdInlineShapeType.wdInlineShapeLinkedOLEObject)
                {
                    foreach (Microsoft.Office.Interop.Word.Range character in inlineShape.Range.Characters)
                    {
                        Microsoft.Office.Interop.Word.Style s = character.Style;
                        if (s != null)
                        {
                            usedStyles.Add(s.NameLocal);
                        }
                    }
                }
            }

            // Shapes
            count = 0;
            foreach (Microsoft.Office.Interop.Word.Shape shape in doc.Shapes)
            {
                if (bw != null && bw.CancellationPending == true)
                {
                    return null;
                }

                count++;
                barValue += percentage;
                bw?.ReportProgress((int)Math.Floor(barValue), "Об'єкти Shapes: " + count.ToString() + " з " + shapesTotal.ToString() + " оброблено.");

                if (shape.Type == Microsoft.Office.Core.MsoShapeType.msoTextBox)
                {
                    var textFrame = shape.TextFrame;
                    // -1 is the Office true value for HasText, so empty text boxes are passed
                    // over.
                    if (textFrame.HasText == -1)
                    {
                        foreach (Microsoft.Office.Interop.Word.Range character in textFrame.TextRange.Characters)
                        {
                            Microsoft.Office.Interop.Word.Style s = character.Style;
                            if (s != null)
                            {
                                usedStyles.Add(s.NameLocal);
                            }
                        }
                    }
                }
            }

            // Sections
            count = 0;
            foreach (Section section in doc.Sections)
            {
                if (bw != null && bw.CancellationPending == true)
                {
                    return null;
                }

                count++;
                barValue += percentage;
                bw?.ReportProgress((int)Math.Floor(barValue), "Колонтитули: " + count.ToString() + " з " + sectionsTotal.ToString() + " оброблено.");
                // Only the primary header and footer of each section are read; first-page and
                // even-page variants are not visited.
                foreach (Microsoft.Office.Interop.Word.Range character in section.Headers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Characters)
                {
                    Microsoft.Office.Interop.Word.Style s = character.Style;
                    if (s != null)
                    {
                        usedStyles.Add(s.NameLocal);
                    }
                }

                foreach (Microsoft.Office.Interop.Word.Range character in section.Footers[WdHeaderFooterIndex.wdHeaderFooterPrimary].Range.Characters)
                {
                    Microsoft.Office.Interop.Word.Style s = character.Style;
                    if (s != null)
                    {
                        usedStyles.Add(s.NameLocal);
                    }
                }
            }

            // Comments
            count = 0;
            foreach (Microsoft.Office.Interop.Word.Comment comment in doc.Comments)
            {
                if (bw != null && bw.CancellationPending == true)
                {
                    return null;
                }

                count++;
                barValue += percentage;
                bw?.ReportProgress((int)Math.Floor(barValue), "Примітки: " + count.ToString() + " з " + commentsTotal.ToString() + " оброблено.");
                foreach (Microsoft.Office.Interop.Word.Range character in comment.Range.Characters)
                {
                    Microsoft.Office.Interop.Word.Style s = character.Style;
                    if (s != null)
                    {
                        usedStyles.Add(s.NameLocal);
                    }
                }
            }

            HashSet<string> styles = new HashSet<string>();
            foreach (string style in usedStyles)
            {
                // Removes every "_Char" occurrence, so names that differ only by it merge:
                // "Quote_Char" and "Quote" both become "Quote".
                styles.Add(style.Replace("_Char", ""));
            }
            // Reports max explicitly, since the floored float sum can land below it.
            bw?.ReportProgress(max, "Завантаження завершено.");

            return styles;
        }
    }
}

/*
 * Scans and cleans up the styles of Word's active document, which it reaches through HostContext.
 * It can report progress to a BackgroundWorker and stop when that worker asks to cancel.
 * GetWordStyles collects the style names found on paragraphs, adds the names from
 * CollectStyleNames, then lists every document style with a used flag. DeleteStyles deletes the
 * given styles one by one and keeps those that fail. Both spread progress over the caller's
 * min..max range by flooring a float accumulator, and both return null as soon as cancellation is
 * seen; styles already deleted stay deleted.
 */
using Microsoft.Office.Interop.Word;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System;
using ZalteTra.StyleManager;

namespace DocumentStyles
{
    internal partial class StyleScanner
    {
        /// <summary>
        /// Lists the active document's styles, each marked used when the main text or one of the
        /// parts that CollectStyleNames walks carries it. The paragraphs take the first half of the
        /// progress range and CollectStyleNames the rest. Returns null when cancelled.
        /// </summary>
        public static ObservableCollection<StyleManager.StyleInfo> GetWordStyles(BackgroundWorker bw, int min, int max)
        {
            // get document
            Document doc = HostContext.GetAddIn().Application.ActiveDocument;

            HashSet<string> usedStyles = new HashSet<string>();

            int paragraphsTotal = doc.Paragraphs.Count;
            // Integer midpoint of the range. For example, 0..100 gives 50, and 0..5 gives 2, so
            // the paragraphs get the smaller share.
            int middle = min + (max - min) / 2;

            float barValue = min;
            bw?.ReportProgress((int)Math.Floor(barValue));

            // Progress added per paragraph: 200 paragraphs over 0..50 add 0.25 each, so the
            // reported value rises every fourth paragraph. With no paragraphs the quotient is not
            // a finite number, but the loop then never adds it.
            float percentage = (float)(middle - min) / paragraphsTotal;
            int count = 0;

            // Paragraphs
            foreach (Paragraph paragraph in doc.Paragraphs)
            {
                if (bw != null && bw.CancellationPending == true)
                {
                    return null;
                }

                count++;
                barValue += percentage;
                bw?.ReportProgress((int)Math.Floor(barValue), "Абзаци: " + count.ToString() + " з " + paragraphsTotal.ToString() + " оброблено.");

                Microsoft.Office.Interop.Word.Style s = paragraph.Range.Style;
                if (s != null)
                {
                    // The "_Char" text is removed here and again at the IsUsed test. As a result,
                    // a style named X_Char counts as used when X is used, and the reverse. Every
                    // occurrence is removed, not only a trailing one.
                    usedStyles.Add(s.NameLocal.Replace("_Char", ""));
                }
            }

            // The second half of the range goes to CollectStyleNames; a null from it means
            // cancellation and is passed up unchanged.
            HashSet<string> otherStyles = CollectStyleNames(bw, middle, max);
            if (otherStyles == null)
            {
                return null;
            }
            usedStyles.UnionWith(otherStyles);

            ObservableCollection<StyleManager.StyleInfo> styles = new ObservableCollection<StyleManager.StyleInfo>();
            // Every style in the document is listed, used or not; only the IsUsed flag depends on
            // the scan.
            foreach (Microsoft.Office.Interop.Word.Style style in doc.Styles)
            {
                styles.Add(new StyleManager.StyleInfo
                {
                    StyleName = style.NameLocal,
                    IsBuiltIn = style.BuiltIn,
                    IsUsed = usedStyles.Contains(style.NameLocal.Replace("_Char", "")),
                });
            }

            return styles;
        }

        /// <summary>
        /// Deletes each listed style from the active document and returns those that could not be
        /// deleted, such as built-in ones. Returns null when cancelled.
        /// </summary>
        public static List<StyleManager.StyleInfo> DeleteStyles(List<StyleManager.StyleInfo> styles, BackgroundWorker bw, int min, int max)
        {
            // get document
            Document doc = HostContext.GetAddIn().Application.ActiveDocument;

            List<StyleManager.StyleInfo> remainingStyles = new List<StyleManager.StyleInfo>();

            float barValue = min;
            bw?.ReportProgress((int)Math.Floor(barValue));

            // Share added per style: 4 styles over 0..100 add 25 each and report 25, 50, 75 and
            // 100. An empty list divides by zero, but the loop never runs, so only min and then
            // max are reported.
            float percentage = (float)(max - min) / styles.Count;
            int count = 0;

            foreach (StyleManager.StyleInfo styleInfo in styles)
            {
                if (bw != null && bw.CancellationPending == true)
                {
                    return null;
                }

                count++;
                barValue += percentage;
                bw?.ReportProgress((int)Math.Floor(barValue), "Стилі: " + count.ToString() + " з " + styles.Count.ToString() + " оброблено.");

                try
                {
                    // Any COMException, whether from looking up the name or from Delete, keeps the
                    // entry in the returned list, and the loop moves on to the next style.
                    doc.Styles[styleInfo.StyleName].Delete();
                }
                catch (COMException)
                {
                    remainingStyles.Add(styleInfo);
                }
            }

            // Reported even when every delete failed, and taken straight from max rather than from
            // the accumulator.
            bw?.ReportProgress(max, "Видалення завершено.");

            return remainingStyles;
        }
    }
}

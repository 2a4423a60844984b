/*
 * A WPF panel inside an Excel add-in that builds confirmation documents from a Word template. The
 * state it shares is the output folder in outputPathText and the template picked in
 * templateComboBox. Every action first copies the template into that folder through CopyTemplate.
 * GenExcel_Click reads the template's placeholders and marked tables and lays them out as header
 * rows on worksheets. Gen_Click_1 then reads the mapping sheet back, makes one copy of the
 * template per data row, fills its placeholders and tables from the sheets, and saves it in a
 * timestamped subfolder. So GenExcel_Click and the user's sheet edits must come before
 * Gen_Click_1.
 */
using App.Core;
using Resources;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;

namespace FenvaTo.GenerateConfirmations
{
    using System.Threading;
    using System.Windows;
    using System.Windows.Controls;

    public partial class GenerateConfirmationsForm : UserControl
    {
        public GenerateConfirmationsForm()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Besides setting the output folder, this saves the add-in's active workbook into it under
        /// the string table's file name. The sheets built later therefore live in a workbook stored
        /// beside the template.
        /// </summary>
        private void ChooseWordFileButton_Click(object sender, RoutedEventArgs e)
        {
            var browserDialog = new System.Windows.Forms.FolderBrowserDialog()
            {
                Description = StringTable.GetString56(),
            };

            if (browserDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                outputPathText.Text = browserDialog.SelectedPath;
                Globals.GetThisAddIn().Application.ActiveWorkbook.SaveAs(Path.Combine(outputPathText.Text, StringTable.GetString57()));
            }
        }

        /// <summary>
        /// Resets the output folder text to the string table's value, which the other handlers then
        /// test with IsNullOrEmpty.
        /// </summary>
        private void ExcelTemplateBtn_Click(object sender, RoutedEventArgs e)
        {
            outputPathText.Text = StringTable.GetString1();
        }

        /// <summary>
        /// Ensures the template copy exists in the output folder and opens it with the program the
        /// shell associates with the file. Nothing happens without a selected template.
        /// </summary>
        private void Gen_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(outputPathText.Text))
            {
                System.Windows.MessageBox.Show(StringTable.GetString58());
                return;
            }

            if (templateComboBox.SelectedItem != null && !string.IsNullOrEmpty(outputPathText.Text) && this.CopyTemplate())
            {
                Process.Start(Path.Combine(outputPathText.Text, this.GetWordFileName()));
            }
        }

        /// <summary>
        /// Builds a fresh set of worksheets from the template copy. The mapping sheet holds one
        /// header cell per placeholder variable, and there is one sheet per matching table holding
        /// that table's first-row texts. Existing sheets with the same names are deleted first, so
        /// their data is lost, and that is why the user is asked to confirm.
        /// </summary>
        private void GenExcel_Click(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(outputPathText.Text))
            {
                System.Windows.MessageBox.Show(StringTable.GetString58());
                return;
            }

            if (System.Windows.MessageBox.Show(StringTable.GetString59(), StringTable.GetString60(), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            // With no template selected, or when its copy failed, there is nothing to read.
            if (!this.CopyTemplate())
            {
                return;
            }

            this.DoStatusBarInfo(StringTable.GetString61(), true);
            string filePath = Path.Combine(outputPathText.Text, this.GetWordFileName());

            string[] keys = WordHelper.ReadDocumentValues(filePath);

            Microsoft.Office.Interop.Excel.Application excel = Globals.GetThisAddIn().Application;

            // remove old temp sheet
            foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in excel.ActiveWorkbook.Sheets)
            {
                // DisplayAlerts is switched off only around Delete, which stops Excel from asking
                // to confirm the deletion.
                if (sheet.Name == StringTable.GetString62())
                {
                    excel.DisplayAlerts = false;
                    sheet.Delete();
                    excel.DisplayAlerts = true;
                }
            }

            // create new temp sheet
            Microsoft.Office.Interop.Excel.Worksheet lastSheet =
                (Microsoft.Office.Interop.Excel.Worksheet)excel.ActiveWorkbook
                .Sheets[excel.ActiveWorkbook.Sheets.Count];
            // Passing lastSheet as After places the new sheet at the end of the workbook.
            Microsoft.Office.Interop.Excel.Worksheet mainSheet =
                (Microsoft.Office.Interop.Excel.Worksheet)excel.ActiveWorkbook.Sheets.Application.Worksheets
                .Add(Type.Missing, lastSheet, Type.Missing, Type.Missing);

            mainSheet.Name = StringTable.GetString62(); // sheetName

            // write header
            mainSheet.Cells[1, 1] = StringTable.GetString63();

            int valid_cnt = 0;
            for (int j = 0; j < keys.Length; j++)
            {
                // Column A already holds the string-table header, so a variable with that same
                // name is skipped, and the rest go to columns B onward. Example: keys "H", "Name",
                // "Date", where "H" equals that header, put Name in B1 and Date in C1.
                if (keys[j] != StringTable.GetString63())
                {
                    mainSheet.Cells[1, valid_cnt + 2] = keys[j];
                    valid_cnt++;
                }
            }

            // write content
            foreach (var kv in WordHelper.ReadTablesFromDocument(filePath, StringTable.GetString64()))
            {
                // A table title is turned into a sheet name by
                // ExcelHelper.MakeValidExcelSheetName. Gen_Click_1 uses the same call to find this
                // sheet again, so both sides must sanitise titles identically.
                string valid_key = ExcelHelper.MakeValidExcelSheetName(kv.Key);

                // remove old temp sheet
                foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in excel.ActiveWorkbook.Sheets)
                {
                    if (sheet.Name == valid_key)
                    {
                        excel.DisplayAlerts = false;
                        sheet.Delete();
                        excel.DisplayAlerts = true;
                    }
                }

                // create new temp sheet
                Microsoft.Office.Interop.Excel.Worksheet previousSheet =
                    (Microsoft.Office.Interop.Excel.Worksheet)excel.ActiveWorkbook
                    .Sheets[excel.ActiveWorkbook.Sheets.Count];
                Microsoft.Office.Interop.Excel.Worksheet tableSheet =
                    (Microsoft.Office.Interop.Excel.Worksheet)excel.ActiveWorkbook.Sheets.Application.Worksheets
                    .Add(Type.Missing, previousSheet, Type.Missing, Type.Missing);

                tableSheet.Name = valid_key; // sheetName

                // write header
                tableSheet.Cells[1, 1] = StringTable.GetString63();

                // The table's first-row texts start at column B, after the fixed header in A1, in
                // table column order.
                for (int j = 0; j < kv.Value.Count; j++)
                {
                    tableSheet.Cells[1, j + 2] = kv.Value[j];
                }
            }
            this.DoStatusBarInfo(StringTable.GetString65(), false);
            System.Windows.MessageBox.Show(StringTable.GetString66());
        }

        /// <summary>
        /// Produces one filled document per data row of the mapping sheet, in a new subfolder named
        /// from the string-table prefix and the current time. Each row's column A value becomes the
        /// document's file name, and the row's other cells become placeholder values keyed by their
        /// header.
        /// </summary>
        private void Gen_Click_1(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(outputPathText.Text))
            {
                System.Windows.MessageBox.Show(StringTable.GetString58());
                return;
            }

            // Each document is copied from the template in the output folder, so it must be there.
            if (!this.CopyTemplate())
            {
                return;
            }

            this.DoStatusBarInfo(StringTable.GetString67(), true);

            string dirMarker = StringTable.GetString68();

            DateTime created = DateTime.Now;
            string dirName = dirMarker + created.ToString(StringTable.GetString69());


            // create new directory
            string output = Path.Combine(outputPathText.Text, dirName);
            Directory.CreateDirectory(output);

            // read map sheet
            Dictionary<string, Dictionary<string, string>> map = new Dictionary<string, Dictionary<string, string>>();
            Microsoft.Office.Interop.Excel.Application excel = Globals.GetThisAddIn().Application;
            foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in excel.ActiveWorkbook.Sheets)
            {
                if (sheet.Name == StringTable.GetString62())
                {
                    string[,] values = ExcelHelper.ReadUsedRange(sheet);

                    // Row 0 of the used range holds the headers, so data starts at row 1. Every
                    // column goes into valMap, column A included. A header that repeats makes
                    // valMap.Add throw, and so does a column A value that repeats across rows,
                    // through map.Add.
                    for (int i = 1; i < values.GetLength(0); i++)
                    {
                        Dictionary<string, string> valMap = new Dictionary<string, string>();
                        for (int j = 0; j < values.GetLength(1); j++)
                        {
                            valMap.Add(values[0, j], values[i, j]);
                        }
                        map.Add(values[i, 0], valMap);
                    }
                }
            }

            // for each word file replace variables with the map value
            foreach (KeyValuePair<string, Dictionary<string, string>> keyValuePair in map)
            {

                string src = Path.Combine(outputPathText.Text, this.GetWordFileName());
                string wordName = keyValuePair.Key + StringTable.GetString70();
                string dest = Path.Combine(output, wordName);
                // File.Copy without overwrite throws if dest already exists. Because the subfolder
                // is new and the map keys are distinct, each name is written once per run.
                File.Copy(src, dest);


                var wordType = Marshal.GetTypeFromCLSID(new Guid(StringTable.GetString71()));
                // A separate Word instance is started for each document. Quit sits in finally, so
                // a failure on one row still shuts down that row's instance before the exception
                // leaves the loop.
                Microsoft.Office.Interop.Word._Application word = (Microsoft.Office.Interop.Word._Application)Activator.CreateInstance(wordType);

                try
                {
                    var documents = word.Documents;

                    Microsoft.Office.Interop.Word.Document doc = documents.Open(dest);

                    // Placeholders are replaced before the tables are filled. Table titles are
                    // read from the text before each table, so they are looked up after this step.
                    WordHelper.ReplacePlaceholders(doc, keyValuePair.Value, StringTable.GetString72(), StringTable.GetString73());

                    // find tables
                    Dictionary<string, int> tables = WordHelper.FindTableIndexes(StringTable.GetString64(), doc);

                    Dictionary<int, string[,]> values = new Dictionary<int, string[,]>();

                    // fetch table values from excel sheets
                    foreach (KeyValuePair<string, int> kv in tables)
                    {
                        string valid_key = ExcelHelper.MakeValidExcelSheetName(kv.Key);
                        foreach (Microsoft.Office.Interop.Excel.Worksheet sheet in excel.ActiveWorkbook.Sheets)
                        {
                            if (sheet.Name == valid_key)
                            {
                                // The table sheet, column 1 and the row's document name are passed
                                // to ExcelHelper.FilterRowsByValue. The grid it returns is written
                                // into the Word table with that index.
                                string[,] tableRows = ExcelHelper.FilterRowsByValue(sheet, 1, keyValuePair.Key);
                                values.Add(kv.Value, tableRows);
                            }
                        }
                    }

                    // replace tables
                    WordHelper.FillTables(doc, values);

                    // replace structured contents
                    Dictionary<string, string> markers = new Dictionary<string, string>
                    {
                        {StringTable.GetString74(), StringTable.GetString1()},
                    };
                    // A final pass replaces the marker key, wrapped on both sides by the same
                    // string-table delimiter, with the string table's value.
                    WordHelper.ReplacePlaceholders(doc, markers, StringTable.GetString75(), StringTable.GetString75());

                    doc.Save();

                    ((Microsoft.Office.Interop.Word._Document)doc).Close();
                }
                finally
                {
                    word.Quit();
                }
            }

            this.DoStatusBarInfo(StringTable.GetString76(), false);
            if (System.Windows.MessageBox.Show(StringTable.GetString77(), StringTable.GetString60(), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
            {
                Process.Start(output);
            }
        }

        /// <summary>
        /// Nothing needs to happen on selection change, because every action reads templateComboBox
        /// at the time it runs.
        /// </summary>
        private void ComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Copies the bundled template from the add-in's base directory into dstDir, creating the
        /// folder if needed. An existing copy is kept untouched, so user edits to it survive
        /// repeated calls. Returns false when the copy failed.
        /// </summary>
        private bool CopyTemplate(string fileName, string dstDir)
        {
            try
            {
                string src = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, StringTable.GetString78(), fileName);

                if (!Directory.Exists(dstDir))
                {
                    Directory.CreateDirectory(dstDir);
                }

                string dst = Path.Combine(dstDir, fileName);

                if (File.Exists(dst))
                {
                    return true;
                }

                File.Copy(src, dst, true);
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(StringTable.GetString79() + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Does nothing unless a template is selected, an output folder is set and the template
        /// name is non-empty. Returns whether the template's copy is in the output folder.
        /// </summary>
        private bool CopyTemplate()
        {
            if (templateComboBox.SelectedItem != null && !string.IsNullOrEmpty(outputPathText.Text) && !string.IsNullOrEmpty(this.GetWordFileName()))
            {
                return this.CopyTemplate(this.GetWordFileName(), outputPathText.Text);
            }

            return false;
        }

        /// <summary>
        /// Maps the selected item's caption to a template file name. A caption that matches neither
        /// known caption, or no selection at all, yields the string table's fallback value.
        /// CopyTemplate and DeleteDocBtn_Click then reject that value when it is empty.
        /// </summary>
        private string GetWordFileName()
        {
            if (templateComboBox.SelectedItem != null)
            {
                string caption = ((ComboBoxItem)templateComboBox.SelectedItem).Content.ToString();
                string fileName = StringTable.GetString1();
                if (caption == StringTable.GetString80())
                {
                    fileName = StringTable.GetString81();
                }
                else if (caption == StringTable.GetString82())
                {
                    fileName = StringTable.GetString83();
                }
                return fileName;
            }
            else
            {
                return StringTable.GetString1();
            }
        }

        private void DeleteDocBtn_Click(object sender, RoutedEventArgs e)
        {
            if (templateComboBox.SelectedItem != null && !string.IsNullOrEmpty(outputPathText.Text) && !string.IsNullOrEmpty(this.GetWordFileName()))
            {
                this.DeleteTemplateFile(this.GetWordFileName(), outputPathText.Text);
            }
        }

        /// <summary>
        /// The emptiness check reads outputPathText rather than dir. The caller passes that same
        /// text as dir. When the folder is missing, the method returns without any message.
        /// File.Delete does not throw for a file that does not exist, so the success message is
        /// also shown in that case.
        /// </summary>
        private void DeleteTemplateFile(string fileName, string dir)
        {
            if (string.IsNullOrEmpty(outputPathText.Text))
            {
                System.Windows.MessageBox.Show(StringTable.GetString58());
                return;
            }

            if (System.Windows.MessageBox.Show(StringTable.GetString84(), StringTable.GetString60(), MessageBoxButton.YesNo) == MessageBoxResult.No)
            {
                return;
            }

            try
            {
                if (!Directory.Exists(dir))
                {
                    return;
                }
                File.Delete(Path.Combine(dir, fileName));
                System.Windows.MessageBox.Show(StringTable.GetString85());
            }
            catch (Exception ex)
            {
                System.Windows.MessageBox.Show(StringTable.GetString86() + ex.Message);
            }
        }

        /// <summary>
        /// Shows message in Excel's status bar. When working is false, the calling UI thread is
        /// blocked for 2000 ms so the final message stays visible. StatusBar is then set to false,
        /// which hands the status bar back to Excel.
        /// </summary>
        private void DoStatusBarInfo(string message, bool working)
        {
            Microsoft.Office.Interop.Excel.Application application = Globals.GetThisAddIn().Application;

            application.StatusBar = message;

            if (!working)
            {
                Thread.Sleep(2000);
                application.StatusBar = false;
            }
        }

    }
}

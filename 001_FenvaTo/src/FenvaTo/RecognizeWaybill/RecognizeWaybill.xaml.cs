/*
 * Lets the user pick scanned waybill files, send each one to a recognition service and copy the
 * results into the active Excel worksheet. Picked files become RecognizeTaskItem rows in
 * TaskItems, which the grid binds to through the control's own DataContext. RecognizeWaybillItem
 * posts one file as multipart form data, reads the JSON reply and fills that item's status and its
 * sender and recipient fields in place. The buttons recognize every row or one selected row, open
 * the selected scan in an image window, or write all rows to Excel starting at the active cell.
 */
using System;
using Microsoft.Win32;
using Microsoft.Office.Interop.Excel;
using RestSharp;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Newtonsoft.Json.Linq;
using System.Net;
using App.Core;
using Application = Microsoft.Office.Interop.Excel.Application;
namespace FenvaTo.RecognizeWaybill
{
    public partial class RecognizeWaybill : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Backing list shown in the grid. Adds and removes reach the UI through the collection's
        /// own change events, while replacing the whole collection goes through the setter.
        /// </summary>
        private ObservableCollection<RecognizeTaskItem> _taskItems = new ObservableCollection<RecognizeTaskItem>();
        public ObservableCollection<RecognizeTaskItem> TaskItems
        {
            get { return _taskItems; }
            set
            {
                // PropertyChanged is raised only when a different instance is assigned, so
                // assigning the same collection again does not rebind the grid.
                if (_taskItems != value)
                {
                    _taskItems = value;
                    OnPropertyChanged();
                }
            }
        }
        public RecognizeWaybill()
        {
            InitializeComponent();
            // Binding paths in the XAML resolve against this control itself, so TaskItems is found
            // without a separate view model.
            DataContext = this;
        }

        private async void btnSelectFiles_Click(object sender, RoutedEventArgs e)
        {
            var openFileDialog = new OpenFileDialog
            {
                Multiselect = true,
                Title = "选择扫描件"
            };

            if (openFileDialog.ShowDialog() == true)
            {
                foreach(var item in openFileDialog.FileNames){
                    // Paths are compared as exact strings, so a file already in the list is not
                    // added twice. The same file reached through a differently cased path would
                    // still be added.
                    if(TaskItems.Any(x=>x.FilePath == item))
                    {
                        continue;
                    }
                    TaskItems.Add(new RecognizeTaskItem { FilePath = item, Status = "待识别" });
                }
                
                // Every item in the list is recognized again, including ones that already
                // succeeded earlier, one request at a time in list order. The loop walks a copy, so
                // files picked while it still runs do not break it.
                foreach(var item in TaskItems.ToList())
                {
                    await RecognizeWaybillItem(item);
                }
            }
        }

        private void recognizeBtn_Click(object sender, RoutedEventArgs e)
        {
            // Zero selected rows and several selected rows both lead to the warning, so only a
            // single row is ever recognized here.
            if(taskGrid.SelectedItems.Count == 1)
            {
                if(taskGrid.SelectedItem is RecognizeTaskItem selectItem)
                {
                    // The returned task is not awaited, so the handler returns at once and the
                    // row's status changes when the request finishes.
                    RecognizeWaybillItem(selectItem);
                }
            }
            else
            {
                MessageBox.Show("请注意：每次只能选择一行记录。");
                return;
            }
        }

        private void writeExcelBtn_Click(object sender, RoutedEventArgs e)
        {
            // Cells go into whichever workbook and sheet are active in the host Excel at the
            // moment of the click.
            var app = Globals.GetThisAddIn().Application;
            Workbook workbook = app.ActiveWorkbook;

                if (workbook != null)
                {
                    Worksheet worksheet = (Worksheet)workbook.ActiveSheet;
                    
                    // 获取当前选中的单元格区域
                    Range targetRange = app.ActiveCell;
                    if (targetRange == null)
                    {
                        MessageBox.Show("请选择一个目标区域");
                        return;
                    }
                    
                    // 从选中的起始单元格开始写入
                    int startRow = targetRange.Row;
                    // Example: with C5 as the active cell, the headers fill C5 to K5, the first
                    // item goes to row 6 and each later item takes the next row, in list order.
                    int startCol = targetRange.Column;
                    
                    // 写入表头
                    worksheet.Cells[startRow, startCol] = "文件路径";
                    worksheet.Cells[startRow, startCol + 1] = "状态";
                    worksheet.Cells[startRow, startCol + 2] = "快递单号";
                    worksheet.Cells[startRow, startCol + 3] = "收件人名称";
                    worksheet.Cells[startRow, startCol + 4] = "收件人地址";
                    worksheet.Cells[startRow, startCol + 5] = "收件人电话";
                    worksheet.Cells[startRow, startCol + 6] = "寄件人名称";
                    worksheet.Cells[startRow, startCol + 7] = "寄件人地址";
                    worksheet.Cells[startRow, startCol + 8] = "寄件人电话";
                    
                    // 写入数据
                    startRow = startRow + 1;
                    // Rows in every status are written. Each cell gets the text format "@" before
                    // its value is set, so waybill numbers and phone numbers keep their leading
                    // zeros and are not turned into numbers or scientific notation.
                    foreach (var item in TaskItems)
                    {
                        ((Range)worksheet.Cells[startRow, startCol]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 1]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 2]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 3]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 4]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 5]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 6]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 7]).NumberFormatLocal = "@";
                        ((Range)worksheet.Cells[startRow, startCol + 8]).NumberFormatLocal = "@";
                        // The column order here must match the header row written above.
                        worksheet.Cells[startRow, startCol] = item.FilePath;
                        worksheet.Cells[startRow, startCol + 1] = item.Status;
                        worksheet.Cells[startRow, startCol + 2] = item.OrderNumber;
                        worksheet.Cells[startRow, startCol + 3] = item.RecipientName;
                        worksheet.Cells[startRow, startCol + 4] = item.RecipientAddress;
                        worksheet.Cells[startRow, startCol + 5] = item.RecipientPhone;
                        worksheet.Cells[startRow, startCol + 6] = item.SenderName;
                        worksheet.Cells[startRow, startCol + 7] = item.SenderAddress;
                        worksheet.Cells[startRow, startCol + 8] = item.SenderPhone;
                        startRow = startRow + 1;
                    }
                }
                else
                {
                    MessageBox.Show("请打开Excel");
                    return;
                }
        }

        public async Task<RecognizeTaskItem> RecognizeWaybillItem(RecognizeTaskItem taskItem)
        {
                // The status changes before the request is sent, so the row shows as in progress
                // while it waits.
                taskItem.Status = "识别中";

                // 1. 创建RestClient实例
                using var client = new RestClient(new RestClientOptions("http://203.0.113.10:39010") { MaxTimeout = -1 }, configureSerialization: null);

                // 2. 创建请求对象
                var request = new RestRequest("/api/scan", Method.Post);
                
                // 3. 添加文件参数（多部分表单数据）
                request.AlwaysMultipartFormData = true;
                // AddFile reads the file at this path from disk and sends it under the form field
                // name "file".
                request.AddFile("file", taskItem.FilePath);
                
                // 4. 异步执行请求并获取响应
                var response = await client.ExecuteAsync(request);

                // 5. 处理响应
                Console.WriteLine(response.Content);

                // Only HTTP 200 goes on to parsing. Any other status code marks the row as failed
                // without reading the body.
                if (response.StatusCode == System.Net.HttpStatusCode.OK)
                {
                    // Parsing, the code check and every field read sit inside this try. A missing
                    // code or data key, or a data value that is not an object, ends in the failed
                    // status instead of an exception. The code is compared as text, so both a JSON
                    // number 1 and a string "1" count as success.
                    try
                    {
                        // 解析JSON
                        JObject Response=JObject.Parse(response.Content);

                        // 获取code字段
                        if(Response["code"].ToString()=="1")
                        {
                            JObject Data=JObject.Parse(Response["data"].ToString());

                            // Success is set before the fields are read. If a later field is
                            // missing, the catch overwrites the status with failure, but the
                            // fields already read before that point stay filled.
                            taskItem.Status = "识别成功";
                            // Each field takes the first entry of the first direction; if the response
                            // lacks any of these arrays or keys, the indexing throws and the catch
                            // below marks the item as failed.
                            taskItem.OrderNumber=Data["direction"][0]["waybillNoInfo"][0]["text"].ToString();
                            taskItem.RecipientName=Data["direction"][0]["consigneeName"][0]["text"].ToString();
                            taskItem.RecipientAddress=Data["direction"][0]["consigneeAddress"][0]["text"].ToString();
                            taskItem.RecipientPhone=Data["direction"][0]["consigneePhone"][0]["text"].ToString();
                            taskItem.SenderName=Data["direction"][0]["consignerName"][0]["text"].ToString();
                            taskItem.SenderAddress=Data["direction"][0]["consignerAddress"][0]["text"].ToString();
                            taskItem.SenderPhone=Data["direction"][0]["consignerPhone"][0]["text"].ToString();
                        }
                        else
                        {
                            // A 200 reply whose code is not "1" is a failure reported by the
                            // service itself.
                            taskItem.Status = "识别失败";
                        }
                    }
                    catch (Exception)
                    {
                        // A body that is not JSON, or lacks a field read above, is a failed recognition.
                        taskItem.Status = "识别失败";
                    }
                }
                else
                {
                    taskItem.Status = "识别失败";
                }

                // Returns the same instance it updated in place. The callers here use only that
                // side effect.
                return taskItem;
        }

        private void btnViewPicture_Click(object sender, RoutedEventArgs e)
        {
            if(taskGrid.SelectedItems.Count == 1)
            {
                if(taskGrid.SelectedItem is RecognizeTaskItem selectItem)
                {
                    // Opens the selected row's file in an ImageFormContainer window. As with
                    // recognition, only a single selected row is accepted.
                    ImageFormContainer imageForm=new ImageFormContainer(selectItem.FilePath);
                    imageForm.Show();
                }
            }
            else
            {
               MessageBox.Show("请注意：每次只能选择一行记录。");
               return; 
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName=null)
        {
            // The null-conditional call skips raising the event when nothing has subscribed to it.
            PropertyChanged?.Invoke(this,new PropertyChangedEventArgs(propertyName));
        }
    }
}

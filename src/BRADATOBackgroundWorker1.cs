/*
 * Reads an .xls or .xlsx workbook on a background thread and returns it through e.Result as a
 * dictionary from sheet name to a list of rows. Each row is a dictionary from column name to cell
 * text. The file path arrives as the worker argument and NPOI parses it, with progress messages
 * marking each stage; the final report carries the time from Elapsed. Failures are reported only
 * as progress, 1 for an unsupported extension and 2 for a missing file, and the result is then an
 * empty dictionary.
 */
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace SelmeLia
{
    public class BRADATOBackgroundWorker1 : BackgroundWorker
    {
        public string Filename { get; set; }
        /// <summary>
        /// OnDoWork compares these by exact string, so an upper-case ".XLSX" counts as unsupported.
        /// </summary>
        public string[] AllowExtension { get; set; } = { ".xls", ".xlsx" };
        /// <summary>
        /// When true, the first row of each sheet supplies column names and is skipped as data;
        /// when false, every column is named "C" plus its index.
        /// </summary>
        public bool HasHead { get; set; } = true;

        private IContainer components = null;

        public BRADATOBackgroundWorker1()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Divides the milliseconds into the largest of seconds, minutes, hours or days that keeps
        /// the value at least 1, and returns it in that unit. For example, 90000 ms becomes 90 s
        /// and then 1.5, giving "約 1.5 分鐘。" and a return value of 1.5.
        /// </summary>
        double Elapsed(long milliseconds, out string message)
        {
            double elapsedTime = System.Convert.ToDouble(milliseconds);
            message = "共耗時";

            if (elapsedTime >= 1000)
            {
                elapsedTime /= 1000;

                if (elapsedTime >= 60)
                {
                    elapsedTime /= 60;

                    if (elapsedTime >= 60)
                    {
                        elapsedTime /= 60;

                        if (elapsedTime >= 24)
                        {
                            elapsedTime /= 24;

                            message = message + "約 " + elapsedTime.ToString() + " 天。";
                            return elapsedTime;
                        }
                        else
                        {
                            message = message + "約 " + elapsedTime.ToString() + " 小時。";
                            return elapsedTime;
                        }
                    }
                    else
                    {
                        message = message + "約 " + elapsedTime.ToString() + " 分鐘。";
                        return elapsedTime;
                    }
                }
                else
                {
                    message = message + "約 " + elapsedTime.ToString() + " 秒。";
                    return elapsedTime;
                }
            }
            else
            {
                message = message + " " + elapsedTime.ToString() + " 毫秒。";
                return elapsedTime;
            }
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            #region 建構物件 Dictionary<名稱, List<欄位名稱, 內容>>
            Dictionary<string, List<Dictionary<string, string>>> result = new Dictionary<string, List<Dictionary<string, string>>>();

            List<string> extension = new List<string>(AllowExtension);
            string path = Filename = e.Argument as string;
            string ex = Path.GetExtension(path);

            if (extension.Contains(ex))
            {
                if (File.Exists(path))
                {
                    Stopwatch sp = Stopwatch.StartNew();
                    string message = "";
                    ReportProgress(0, "檔案讀取中...");
                    // FileShare.ReadWrite lets the workbook be read while another program still
                    // has it open for writing.
                    using (var file = new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {
                        IWorkbook wb = null;
                        // Only the two allowed extensions reach this point, so one of these lines
                        // always sets wb.
                        if (ex == ".xls") wb = new HSSFWorkbook(file);
                        if (ex == ".xlsx") wb = new XSSFWorkbook(file);

                        ReportProgress(0, "建立結構化物件...");
                        for (int i = 0; i < wb.NumberOfSheets; i++)
                        {
                            List<Dictionary<string, string>> sheetList = new List<Dictionary<string, string>>();
                            ISheet sheet = wb.GetSheetAt(i);
                            for (int j = HasHead ? sheet.FirstRowNum + 1 : sheet.FirstRowNum; j <= sheet.LastRowNum; j++)
                            {
                                Dictionary<string, string> rowContent = new Dictionary<string, string>();
                                IRow row = sheet.GetRow(j);
                                // Without a header, each row names its own columns, falling back
                                // to the first row when this row is missing. With a header, a
                                // missing row still yields a row of empty strings.
                                IRow headRow = HasHead ? sheet.GetRow(sheet.FirstRowNum) : row ?? sheet.GetRow(sheet.FirstRowNum);
                                if (headRow == null) // 無表頭的空白工作表
                                    continue;

                                // LastCellNum is one past the last cell, hence the strict < bound.
                                for (int k = headRow.FirstCellNum; k < headRow.LastCellNum; k++)
                                {
                                    ICell headCel = headRow.GetCell(k);
                                    ICell cell = row != null ? row.GetCell(k) : null;
                                    // Numeric headers are turned into text. A missing header cell,
                                    // or any column when HasHead is false, gets "C" plus the
                                    // column index, e.g. "C3".
                                    string cellName = headCel != null && HasHead ? headCel.CellType == CellType.Numeric ? headCel.NumericCellValue.ToString() : headCel.StringCellValue : "C" + k.ToString();
                                    // Only numeric and string cells keep their content; every
                                    // other cell type, and a missing cell, becomes an empty
                                    // string.
                                    string cellValue = cell != null ? cell.CellType == CellType.Numeric ? cell.NumericCellValue.ToString() : cell.CellType == CellType.String? cell.StringCellValue:"" : "";

                                    // Two columns with the same header name share one key, so the
                                    // later column's value wins.
                                    if (!rowContent.ContainsKey(cellName))
                                        rowContent.Add(cellName, cellValue);
                                    else
                                        rowContent[cellName] = cellValue;
                                }
                                sheetList.Add(rowContent);
                            }

                            result.Add(sheet.SheetName, sheetList);
                        }
                        ReportProgress(0, "建立結構化物建完成，清除暫存記憶體。");
                        file.Close();

                        sp.Stop();
                    }
                    // The progress value is the elapsed figure in its unit times 100, so 2500 ms,
                    // which is 2.5 s, reports 250.
                    ReportProgress(System.Convert.ToInt32(Elapsed(sp.ElapsedMilliseconds, out message) * 100), "檔案讀取，" + message);
                }
                else
                    ReportProgress(2, "檔案不存在於指定位置。");
            }
            else
                ReportProgress(1, "不支援此檔案格式。");
            // This is set on every path, so callers always receive a dictionary, empty when the
            // file was rejected.
            e.Result = result;
            #endregion
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// ReportProgress throws InvalidOperationException unless WorkerReportsProgress is true, so
        /// this must run before OnDoWork.
        /// </summary>
        private void InitializeComponent()
        {
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }
    }
}

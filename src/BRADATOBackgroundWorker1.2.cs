using NPOI.HSSF.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Json;

namespace SelmeLia
{
    public class BRADATOBackgroundWorker1 : BackgroundWorker
    {
        public string[] AllowExtension { get; set; } = new string[] { ".xls", ".xlsx" };

        public string Filename { get; set; }

        public bool HasHead { get; set; } = true;

        private IContainer components = null;

        public BRADATOBackgroundWorker1() : base()
        {
            InitializeComponent();
        }

        private double Elapsed(long milliseconds, out string message)
        {
            double result = Convert.ToDouble(milliseconds);
            message = "共耗時";

            if (result >= 1000)
            {
                result /= 1000;
                if (result >= 60)
                {
                    result /= 60;
                    if (result >= 60)
                    {
                        result /= 60;
                        if (result >= 24)
                        {
                            result /= 24;
                            message += $"約 {result} 天。";
                        }
                        else
                        {
                            message += $"約 {result} 小時。";
                        }
                    }
                    else
                    {
                        message += $"約 {result} 分鐘。";
                    }
                }
                else
                {
                    message += $"約 {result} 秒。";
                }
            }
            else
            {
                message += $" {result} 毫秒。";
            }

            return result;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Dictionary<string, List<Dictionary<string, string>>> result = new Dictionary<string, List<Dictionary<string, string>>>();
            List<string> extension = new List<string>(AllowExtension);
            string filename = Filename = e.Argument as string;
            string ext = Path.GetExtension(filename);

            if (extension.Contains(ext))
            {
                if (File.Exists(filename))
                {
                    Stopwatch sw = Stopwatch.StartNew();
                    string message;
                    ReportProgress(0, $"檔案讀取中...");
                    using (FileStream file = new FileStream(filename, FileMode.Open))
                    {
                        NPOI.SS.UserModel.IWorkbook book = null;
                        if (ext == ".xls") book = new HSSFWorkbook(file);
                        if (ext == ".xlsx") book = new XSSFWorkbook(file);
                        ReportProgress(0, $"建立結構化物件...");
                        for (int i = 0; i < book.NumberOfSheets; i++)
                        {
                            List<Dictionary<string, string>> sheet = new List<Dictionary<string, string>>();

                            NPOI.SS.UserModel.ISheet rawsheet = book.GetSheetAt(i);

                            for (int j = HasHead ? rawsheet.FirstRowNum + 1 : rawsheet.FirstRowNum; j <= rawsheet.LastRowNum; j++)
                            {
                                Dictionary<string, string> record = new Dictionary<string, string>();
                                NPOI.SS.UserModel.IRow row = rawsheet.GetRow(j);
                                NPOI.SS.UserModel.IRow head = HasHead ? rawsheet.GetRow(rawsheet.FirstRowNum) : row;

                                for (int k = head.FirstCellNum; k <= head.LastCellNum; k++)
                                {
                                    NPOI.SS.UserModel.ICell cell_head = head.GetCell(k);
                                    NPOI.SS.UserModel.ICell cell_value = row != null ? row.GetCell(k) : null;

                                    string result1 = !(cell_head == null || !HasHead) ? (cell_head.CellType == NPOI.SS.UserModel.CellType.Numeric ? cell_head.NumericCellValue.ToString() : cell_head.StringCellValue) : "C" + k.ToString();
                                    string result2 = cell_value != null ? (cell_value.CellType == NPOI.SS.UserModel.CellType.Numeric ? cell_value.NumericCellValue.ToString() : cell_value.CellType == NPOI.SS.UserModel.CellType.String ? cell_value.StringCellValue : "") : "";

                                    if (!record.ContainsKey(result1)) record.Add(result1, result2); else record[result1] = result2;
                                }

                                sheet.Add(record);
                            }

                            result.Add(rawsheet.SheetName, sheet);
                        }
                        ReportProgress(0, $"建立結構化物建完成，清除暫存記憶體。");
                        file.Close();
                        sw.Stop();
                    }
                    ReportProgress(Convert.ToInt32(Elapsed(sw.ElapsedMilliseconds, out message) * 100), $"檔案讀取，{message}");
                }
                else ReportProgress(2, "檔案不存在於指定位置。");
            }
            else ReportProgress(1, "不支援此檔案格式。");

            e.Result = result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }
    }
}

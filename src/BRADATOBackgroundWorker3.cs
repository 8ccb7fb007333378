/*
 * Runs a cancellable background job in one of two modes, chosen by what has been loaded. When Data
 * holds a non-empty list under SelectedKey, it reads the plate in each record's image with
 * HyperLPR and compares the candidates with the record's 車牌號碼. It then moves each handled key from
 * Images to Processed, and afterwards reports every image still left in Images as lacking
 * comparison data. Otherwise it reads a Code39 barcode from each file in Images and looks the code
 * up in the ETC二次寄存主檔 table. Each item is reported as a Json result plus a timing string, and
 * e.Result holds the next index so a later run can resume there.
 */
using Aspose.BarCode.BarCodeRecognition;
using DuoVia.FuzzyStrings;
using Emgu.CV;
using Emgu.CV.CvEnum;
using Emgu.CV.Structure;
using NPOI.HSSF.UserModel;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;

namespace SelmeLia
{
    /// <summary>
    /// Callers fill Data, Images and SelectedKey before starting the worker and pass the start
    /// index as its argument. The progress handler receives both Json objects and plain strings, so
    /// it must tell them apart by type.
    /// </summary>
    public class BRADATOBackgroundWorker3 : BackgroundWorker
    {
        public string SelectedKey { get; set; }
        /// <summary>
        /// Maps a key to a list of rows, each row being a column-name to value dictionary. The
        /// plate pass reads 帳單編號 and 車牌號碼 from every row.
        /// </summary>
        public Dictionary<string, List<Dictionary<string, string>>> Data = new Dictionary<string, List<Dictionary<string, string>>>();
        /// <summary>
        /// Keyed by 帳單編號, with an image path as the value. The plate pass removes keys as it
        /// handles them, so whatever remains afterwards has no matching row.
        /// </summary>
        public Dictionary<string, string> Images = new Dictionary<string, string>();
        /// <summary>
        /// Receives the keys moved out of Images and serves as the second lookup, so a rerun over
        /// the same rows still finds their files.
        /// </summary>
        public Dictionary<string, string> Processed = new Dictionary<string, string>();

        private IContainer components = null;

        public BRADATOBackgroundWorker3() : base ()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Divides through seconds, minutes and hours, stopping at the first unit whose value is
        /// under the next threshold. For example, 90000 ms becomes 90 s, then 1.5, giving 約 1.5 分鐘.
        /// The return value is the input milliseconds unchanged, so callers can sum raw times.
        /// </summary>
        private double Elapsed(long milliseconds, out string message)
        {
            double result = Convert.ToDouble(milliseconds);

            message = "";
            if (result >= 1000)
            {
                if ((result /= 1000) >= 60)
                {
                    if ((result /= 60) >= 60)
                    {
                        if ((result /= 60) >= 24)
                        {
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

            return milliseconds;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // The plate mode runs only when the selected list exists and has rows; every other
            // case, including an empty Data, falls through to barcode scanning.
            if (Data.Count > 0 && Data.ContainsKey(SelectedKey) && Data[SelectedKey].Count > 0)
            {
                List<Dictionary<string, string>> data = Data[SelectedKey];
                HyperLPR hyperlpr = new HyperLPR();
                double elapsed = 0;
                // e.Argument is the index to start from, which can be a previous run's e.Result.
                int startIndex = Convert.ToInt32(e.Argument);
                // output.txt is overwritten on each run and gets one line per non-empty plate
                // candidate, with its fuzzy score.
                using (StreamWriter swl = new StreamWriter("output.txt"))
                {
                    for (int i = startIndex; i < data.Count && !CancellationPending; i++)
                    {
                        Stopwatch sw = Stopwatch.StartNew();
                        string key = data[i]["帳單編號"];
                        // Looks in Images first, then Processed. A key found in neither yields the
                        // placeholder name, which File.Exists rejects, so the record is marked
                        // with 影像遺失 and lost1.
                        string filename = Images.ContainsKey(key) ? Images[key] : (Processed.ContainsKey(key) ? Processed[key] : "找無檔案");
                        // Hyphens are dropped for the exact and substring checks, while FuzzyMatch
                        // below still receives the value with its hyphens.
                        string plateNo = data[i]["車牌號碼"].Replace("-", "");
                        Json processed = File.Exists(filename) ? hyperlpr.Process(filename) : new Json() 
                        { 
                            message2 = "影像遺失",
                            lost1    = true,
                        };

                        #region 記錄處理
                        // Moving the key leaves Images holding only images that no row has
                        // claimed, which the leftover pass after the loop relies on.
                        if (Images.ContainsKey(key) && !Processed.ContainsKey(key))
                        {
                            Processed.Add(key, Images[key]);
                            Images.Remove(key);
                        }
                        // Zero-pads the index to the digit count of the list size; with 250 rows,
                        // Log10 gives 2.397, plus 1 rounds to 3, so row 7 becomes "007".
                        processed.index    = Convert.ToString(i).PadLeft(Convert.ToInt32(Math.Log10(data.Count) + 1), '0');
                        processed.filename = filename;
                        // Every record starts as failed and ticked off; only a matching candidate
                        // below clears these flags.
                        processed.failed   = processed.tickoff = true;
                        processed.success  = !processed.tickoff;
                        if (File.Exists(filename))
                        {
                            using (FileStream fs = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                            {
                                // content records whether the image file has any bytes.
                                processed.content = fs.Length > 0 ? true : false;
                                fs.Close();
                            }
                        }

                        if (processed.result != null && processed.result.Count > 0)
                        {
                            processed.lost1 = processed.lost2 = false;

                            // The break below only leaves the inner candidate loop, so this
                            // success check is what ends the outer one. roi is copied from each
                            // result that has plates, so it ends up as the last one examined.
                            for (int pi = 0; pi < processed.result.Count && !processed.success; pi++)
                            {
                                if (processed.result[pi].plate != null && processed.result[pi].plate.Count > 0)
                                {
                                    processed.roi = processed.result[pi].roi;

                                    for (int ppi = 0; ppi < processed.result[pi].plate.Count; ppi++)
                                    {
                                        string ppiString = processed.result[pi].plate[ppi];

                                        if (ppiString.Length > 0)
                                        {
                                            double fuzzy = ppiString.FuzzyMatch(data[i]["車牌號碼"]);
                                            swl.WriteLine(String.Format("{0}. {1} fuzzy {2} = {3}", i, data[i]["車牌號碼"], ppiString, fuzzy));
                                            swl.Flush();

                                            // An exact or contained match counts as success
                                            // without failure. A FuzzyMatch score above 0.1 counts
                                            // as success but leaves failed true. Anything else
                                            // keeps the record failed and moves on to the next
                                            // candidate.
                                            if (ppiString == plateNo || plateNo.Contains(ppiString))
                                            {
                                                processed.message1 = data[i]["車牌號碼"];
                                                processed.success  = true;
                                                processed.failed   = false;
                                                processed.tickoff  = false;
                                                break;
                                            }
                                            else if (fuzzy > 0.1)
                                            {
                                                processed.message1 = data[i]["車牌號碼"];
                                                processed.success  = true;
                                                processed.failed   = true;
                                                processed.tickoff  = false;
                                                break;
                                            }
                                            else
                                            {
                                                processed.success  = false;
                                                processed.failed   = true;
                                                processed.tickoff  = true;

                                                processed.lost1    = processed.lost2 = false;
                                                processed.message1 = data[i]["車牌號碼"];
                                                processed.message2 = "車牌定位無結果";
                                            }
                                        }
                                        else
                                        {
                                            processed.message2 = "車牌辨識無結果";
                                        }
                                    }
                                }
                                else
                                {
                                    processed.message2 = "車牌辨識無結果";
                                }
                            }
                        }
                        else if (!processed.lost1)
                        {
                            processed.success  = false;
                            processed.failed   = true;
                            processed.tickoff  = true;

                            processed.lost1    = processed.lost2 = false;
                            processed.message1 = data[i]["車牌號碼"];
                            processed.message2 = "車牌定位無結果";
                        }
                        #endregion

                        // Percent with rounding on the way; for i = 1 of 3 rows, 10000 / 3 rounds
                        // to 3333, and dividing by 100 gives 33.33, so 33.
                        int progress = Convert.ToInt32(Math.Round(Convert.ToDouble(i) * 10000 / data.Count) / 100);

                        // Sums raw milliseconds per record; the second call only formats the
                        // running total.
                        elapsed += Elapsed(sw.ElapsedMilliseconds, out string message);
                        Elapsed(Convert.ToInt64(elapsed), out string message2);

                        // Two reports per record: the Json result first, then the timing text.
                        ReportProgress(progress, processed);
                        ReportProgress(progress, $"車牌辨識，{message}，目前累積耗時{message2}");
                        sw.Restart();

                        // Holds the index after the last finished record, so passing it back as
                        // the argument resumes from there.
                        e.Result = (i + 1);

                        // The pause falls after the stopwatch is restarted, and each record starts
                        // its own stopwatch, so it is not counted in the timings.
                        Thread.Sleep(100);
                    }

                    #region 比對個案遺失檔案
                    // Keys still in Images had no row in the selected list; each one is reported
                    // at 100 percent as lost2 with 缺少比對資料.
                    foreach (string key in Images.Keys)
                    {
                        if (!CancellationPending)
                        {
                            string filename = Images[key];
                            Json processed = new Json()
                            {
                                filename  = filename,
                                message2  = "缺少比對資料",
                                lost2     = true,
                                tickoff   = true,
                                content   = true,
                            };

                            ReportProgress(100, processed);
                            Thread.Sleep(500);
                        }
                        else
                        {
                            break;
                        }
                    }
                    #endregion
                    swl.Close();
                }
            }
            else
            {
                #region 條碼掃描
                // Server, user and password come from appSettings; the database name is fixed.
                SqlConnectionStringBuilder connStrBuilder = new SqlConnectionStringBuilder()
                {
                    DataSource = System.Configuration.ConfigurationManager.AppSettings["SqlServer"],
                    InitialCatalog = "dalnerex",
                    UserID = System.Configuration.ConfigurationManager.AppSettings["SqlServerUser"],
                    Password = System.Configuration.ConfigurationManager.AppSettings["SqlServerPassword"]
                };
                D1 d1                  = D1.Load();
                D1.Code39 code39       = new D1.Code39();
                // Snapshots the keys so that index i maps to a fixed order through the loop.
                string[] imgs          = Images.Keys.ToArray();
                int startIndex         = Convert.ToInt32(e.Argument);
                double elapsed         = 0;

                using (SqlConnection connection = new SqlConnection(connStrBuilder.ConnectionString))
                {
                    connection.Open();
                    for (int i = startIndex; i < imgs.Length && !CancellationPending; i++)
                    {
                        Stopwatch sw = Stopwatch.StartNew();
                        string img = Images[imgs[i]];
                        Json processed = new Json()
                        {
                            index   = Convert.ToString(i).PadLeft(Convert.ToInt32(Math.Log10(Images.Count) + 1), '0'),
                            filename = img,
                            success = true,
                            failed  = false,
                            tickoff = false,
                            roi     = new JsonPlateROI()
                            {
                                x   = d1.ROI.X,
                                y   = d1.ROI.Y,
                                w   = d1.ROI.Width,
                                h   = d1.ROI.Height,
                            }
                        };

                        // Copies the file into memory and closes it at once, so the file handle is
                        // released before decoding.
                        FileStream fs = new FileStream(img, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
                        MemoryStream ms = new MemoryStream();
                        fs.CopyTo(ms);
                        fs.Close();
                        ms.Flush();

                        processed.content = ms.Length > 0;
                        try
                        {
                            using (Bitmap bmp = new Bitmap(ms))
                                processed.message1 = code39.ProcessMethod1(d1.ROI, bmp);
                            // Strips $ and ? characters; only a 9-character remainder counts as a
                            // valid scan, and anything else is flagged for isolation.
                            processed.message1 = processed.message1.Replace("$", "");
                            processed.message1 = processed.message1.Replace("?", "");

                            processed.message2 = processed.message1.Length != 9 ? "掃描異常，已移入隔離資料夾" : processed.message1;
                            processed.success  = processed.message1.Length == 9;
                            processed.failed   = processed.tickoff = (processed.message1.Length != 9);
                        }
                        catch (Exception ex)
                        {
                            // Any exception while decoding marks the item as failed with the
                            // exception text, and message1 may then still be null, hence the ?? in
                            // the query parameter.
                            processed.message2 = ex.Message;
                            processed.success = false;
                            processed.failed = true;
                            processed.tickoff = true;
                            processed.content = false;
                        }
                        ms.Close();

                        SqlDataAdapter adapter = new SqlDataAdapter("SELECT * FROM ETC二次寄存主檔 WHERE tkt_no=@tkt_no", connection);
                        // The code goes in as a parameter; an empty or unmatched code simply
                        // returns no rows.
                        adapter.SelectCommand.Parameters.AddWithValue("@tkt_no", processed.message1 ?? "");
                        DataTable table = new DataTable();
                        int progress = Convert.ToInt32(Math.Round(Convert.ToDouble(i) * 10000 / Images.Count) / 100);

                        adapter.Fill(table);
                        // On a hit, appends columns 0 and 11 of the first row to message1,
                        // separated by full-width commas.
                        if (table.Rows.Count > 0 && !table.Rows[0].HasErrors)
                        {
                            processed.message1 = processed.message1 + "，" + table.Rows[0][0]?.ToString() + "，" + table.Rows[0][11]?.ToString();
                        }

                        elapsed += Elapsed(sw.ElapsedMilliseconds, out string message);
                        Elapsed(Convert.ToInt64(elapsed), out string message2);

                        ReportProgress(progress, processed);
                        ReportProgress(progress, $"條碼掃描，{message}，目前累積耗時{message2}");
                        sw.Restart();

                        // The index after the last finished image, usable as the start argument of
                        // a later run.
                        e.Result = (i + 1);
                    }
                }
                #endregion
            }
        }

        /// <summary>
        /// Writes every row of the selected list to an .xls sheet with no header row, and throws
        /// KeyNotFoundException if SelectedKey is absent from Data.
        /// </summary>
        public void SaveExcel()
        {
            List<Dictionary<string, string>> data = Data[SelectedKey];
            HSSFWorkbook workbook = new HSSFWorkbook();

            workbook.CreateSheet("Sheet1");

            HSSFSheet sheet = (HSSFSheet)workbook.GetSheet("Sheet1");
            for (int i = 0; i < data.Count; i++)
            {
                sheet.CreateRow(i);

                for (int j = 0; j < data[i].Count; j++)
                {
                    // Cells follow the enumeration order of each row's Values, so the columns line
                    // up only if every row's keys were added in the same order.
                    sheet.GetRow(i).CreateCell(j).SetCellValue(data[i].Values.ElementAt(j));
                }
            }

            FileStream fs = new FileStream("C:\\Users\\admin\\e-eye\\eee.xls", FileMode.Create);
            workbook.Write(fs);
            fs.Close();
            workbook.Close();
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
        /// ReportProgress throws InvalidOperationException unless WorkerReportsProgress is true,
        /// and CancellationPending needs WorkerSupportsCancellation set to be of use.
        /// </summary>
        private void InitializeComponent()
        {
            WorkerReportsProgress = true;
            WorkerSupportsCancellation = true;
        }
    }
}

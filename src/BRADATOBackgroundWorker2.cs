/*
 * Searches a folder tree for JPEG images on a background thread and returns, through e.Result, a
 * dictionary from a key derived from each file name to the file's full path. The folder arrives as
 * the worker argument, and GetFiles scans each of its immediate subfolders recursively. Progress
 * messages report the running count and finally the time from Elapsed. A missing folder yields an
 * empty dictionary and no progress reports.
 */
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
    public class BRADATOBackgroundWorker2 : BackgroundWorker
    {
        public string Filename { get; set; }
        /// <summary>
        /// GetFiles lower-cases each file's extension before comparing, so ".JPG" files match, but
        /// the entries here must stay lower-case.
        /// </summary>
        public string[] AllowExtension { get; set; } = { ".jpg", ".jpeg" };

        private IContainer components = null;

        public BRADATOBackgroundWorker2()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses the same unit scaling as the workbook reader: 3600000 ms becomes 3600 s, then 60
        /// minutes, then 1, returned as 1 with "約 1 小時。".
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

        /// <summary>
        /// Returns subfolder matches first, depth first, and then this folder's own matches.
        /// </summary>
        string[] GetFiles(string path)
        {
            List<string> extension = new List<string>(AllowExtension);
            List<string> files = new List<string>();

            var rawFiles = Directory.GetFiles(path).Where(f => extension.Contains(Path.GetExtension(f).ToLower()));

            foreach (var dir in Directory.GetDirectories(path))
            {
                files.AddRange(GetFiles(dir));
            }
            files.AddRange(rawFiles.ToArray());

            return files.ToArray();
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string path = Filename = e.Argument as string;

            if (Directory.Exists(path))
            {
                Stopwatch sp = Stopwatch.StartNew();
                ReportProgress(0, "檔案搜尋中...");

                // Only subfolders are searched, so images lying directly in the chosen folder are
                // not collected.
                foreach (var dir in Directory.GetDirectories(path))
                {
                    var files = GetFiles(dir);
                    for (int i = 0; i < files.Length; i++)
                    {
                        string fileWithoutEx = Path.GetFileNameWithoutExtension(files[i]);
                        // The key is the name after the first underscore. With no underscore,
                        // IndexOf gives -1 and the whole name is used, so "A_123.jpg" and
                        // "123.jpg" both give "123".
                        int start = fileWithoutEx.IndexOf('_') + 1;
                        string filename = fileWithoutEx.Substring(start, fileWithoutEx.Length - start);

                        // A repeated name gets "#" plus the file's index, then higher numbers
                        // until the key is free. A second "123" at index 5 becomes "123#5", or
                        // "123#6" if that is taken. The index restarts for each subfolder, hence
                        // the probing loop.
                        string key = result.ContainsKey(filename) ? filename + "#" + i.ToString() : filename;
                        for (int n = i + 1; result.ContainsKey(key); n++)
                            key = filename + "#" + n.ToString();
                        result.Add(key, files[i]);
                    }

                    // The count is cumulative over all subfolders scanned so far.
                    ReportProgress(0, "找到 " + result.Count.ToString() + " 個影像檔。");
                }

                ReportProgress(0, "檔案搜尋完成。");
                sp.Stop();

                // The progress value is the elapsed figure times 100, as in the workbook reader.
                ReportProgress(System.Convert.ToInt32(Elapsed(sp.ElapsedMilliseconds, out string message) * 100), "檔案搜尋，" + message);
            }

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

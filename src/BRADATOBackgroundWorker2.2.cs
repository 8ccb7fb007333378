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
        public string[] AllowExtension { get; set; } = new string[] { ".jpg", ".jpeg" };
        public string Filename { get; set; }

        private IContainer components = null;

        public BRADATOBackgroundWorker2() : base()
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

        private string[] GetFiles(string path)
        {
            List<string> extension = new List<string>(AllowExtension);
            List<string> temporary = new List<string>();
            IEnumerable<string> files = Directory.GetFiles(path).Where((f) => extension.Contains(Path.GetExtension(f)));

            foreach (string d in Directory.GetDirectories(path))
            {
                temporary.AddRange(GetFiles(d));
            }

            temporary.AddRange(files.ToArray());

            return temporary.ToArray();
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            string filename = Filename = e.Argument as string;

            if (Directory.Exists(filename))
            {
                Stopwatch sw = Stopwatch.StartNew();
                string message;

                ReportProgress(0, $"檔案搜尋中...");
                foreach (string d in Directory.GetDirectories(filename))
                {
                    string[] files = GetFiles(d);

                    for (int i = 0; i < files.Length; i++)
                    {
                        string file = Path.GetFileNameWithoutExtension(files[i]);
                        int position = file.IndexOf('_') + 1;
                        string key = file.Substring(position, file.Length - position);
                        result.Add(result.ContainsKey(key) ? $"{key}#{i}" : key, files[i]);
                    }

                    ReportProgress(0, $"找到 {result.Count} 個影像檔。");
                }
                ReportProgress(0, $"檔案搜尋完成。");
                sw.Stop();

                ReportProgress(Convert.ToInt32(Elapsed(sw.ElapsedMilliseconds, out message) * 100), $"檔案搜尋，{message}");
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

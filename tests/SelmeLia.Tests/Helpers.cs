/*
 * Shared test plumbing. Run starts a BackgroundWorker on a Windows Forms message loop and pumps
 * until it completes, returning every progress report. Other helpers create temp folders, draw
 * JPEGs, write two-sheet billing workbooks and run one scalar query against MariaDB. Tests share
 * the thread's synchronization context, databases and fixed output paths, so parallel runs are
 * switched off.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SelmeLia.Tests
{
    static class Helpers
    {
        /// <summary>
        /// Used when starting the worker is just RunWorkerAsync with an argument.
        /// </summary>
        public static List<object> Run(BackgroundWorker worker, object argument, out RunWorkerCompletedEventArgs completed)
        {
            return Run(worker, () => worker.RunWorkerAsync(argument), out completed);
        }

        /// <summary>Starts a worker as the program does, on a Windows Forms message loop; returns its reports.</summary>
        public static List<object> Run(BackgroundWorker worker, System.Action start, out RunWorkerCompletedEventArgs completed)
        {
            // With this context, ProgressChanged and RunWorkerCompleted are posted to this
            // thread's message queue, which is why the loop below must pump messages.
            SynchronizationContext.SetSynchronizationContext(new WindowsFormsSynchronizationContext());
            List<object> reports = new List<object>();
            RunWorkerCompletedEventArgs result = null;
            // Handlers are attached before start so no early report is missed. Each call adds its
            // own pair, so a worker run several times also feeds the lists of earlier calls.
            worker.ProgressChanged += (s, e) => reports.Add(e.UserState);
            worker.RunWorkerCompleted += (s, e) => result = e;
            start();
            // This loop has no timeout: a worker that never completes keeps the test waiting.
            while (result == null)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
            completed = result;
            return reports;
        }

        public static string NewFolder()
        {
            // A random name under the temp path gives each test its own empty folder.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>A white JPEG with black text or a drawn image placed at (x, y).</summary>
        public static void SaveJpeg(string path, string text, Bitmap drawing = null, int x = 20, int y = 20)
        {
            // Creating the parent first lets callers save into nested subfolders.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (Bitmap bitmap = new Bitmap(800, 300))
            using (Graphics graphics = Graphics.FromImage(bitmap))
            using (Font font = new Font(System.Drawing.FontFamily.GenericSansSerif, 48))
            {
                graphics.Clear(Color.White);
                // The image is drawn first, then any text on top at the same point. Passing null
                // text leaves only the image.
                if (drawing != null) graphics.DrawImage(drawing, x, y, drawing.Width, drawing.Height);
                if (text != null) graphics.DrawString(text, font, Brushes.Black, x, y);
                bitmap.Save(path, System.Drawing.Imaging.ImageFormat.Jpeg);
            }
        }

        /// <summary>A billing sheet named 一月 with the columns 帳單編號 and 車牌號碼.</summary>
        public static string SaveSheet(string path, params string[][] rows)
        {
            // A .xls path gets the binary HSSF format, and any other path gets XSSF.
            IWorkbook book = path.EndsWith(".xls") ? (IWorkbook)new HSSFWorkbook() : new XSSFWorkbook();
            ISheet sheet = book.CreateSheet("一月");
            string[] head = { "帳單編號", "車牌號碼" };
            // Row 0 is the header and row r holds rows[r - 1]. A null entry leaves its row
            // missing, so (B001, null, B003) writes rows 0, 1 and 3.
            for (int r = 0; r <= rows.Length; r++)
            {
                if (r > 0 && rows[r - 1] == null) continue;
                IRow row = sheet.CreateRow(r);
                string[] cells = r == 0 ? head : rows[r - 1];
                for (int c = 0; c < cells.Length; c++) row.CreateCell(c).SetCellValue(cells[c]);
            }
            // The empty second sheet makes readers see two sheet names.
            book.CreateSheet("二月");
            using (FileStream file = File.Create(path)) book.Write(file);
            return path;
        }

        public static object MariaDb(string database, string sql, params object[] values)
        {
            using (MySqlConnection connection = new MySqlConnection("server=" + System.Configuration.ConfigurationManager.AppSettings["MySqlServer"] + ";user=root;port=3306;password=YOUR_DB_PASSWORD;database=" + database))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                // Values bind in order to @p0, @p1 and so on.
                for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i]);
                connection.Open();
                // Returns the first column of the first row, or null when the statement yields no
                // rows.
                return command.ExecuteScalar();
            }
        }
    }
}

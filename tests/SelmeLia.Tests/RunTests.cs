/*
 * End-to-end runs of login, the barcode and plate runs of worker 3, and the main form's wiring.
 * Each test seeds the database or writes images to a temp folder. It then runs the worker through
 * Helpers.Run and checks the Json records it reported.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;

namespace SelmeLia.Tests
{
    /// <summary>Needs MariaDB with the schemas of db/ and the SQL Server stand-in (the README's test command starts both).</summary>
    public class RunTests
    {
        [Fact]
        public void LoginChecksThePasswordInMariaDb()
        {
            // REPLACE keeps the seed repeatable across runs.
            Helpers.MariaDb("eye", "REPLACE INTO account (username, password) VALUES (@p0, @p1)", "tester", "pw");

            Assert.True(Authentication.Authentication_1("tester", "pw"));
            string connections = "SELECT COUNT(*) FROM information_schema.PROCESSLIST WHERE DB = 'eye'";
            // Counting connections on eye before and after three logins shows that each login
            // leaves no connection open.
            object before = Helpers.MariaDb("eye", connections);
            for (int i = 0; i < 3; i++) Authentication.Authentication_1("tester", "pw");
            Assert.Equal(before, Helpers.MariaDb("eye", connections));

            // 帳號或密碼錯誤 shows a message box: a timer closes it
            Timer close = new Timer { Interval = 300 };
            close.Tick += (s, e) => Application.OpenForms.Cast<Form>().ToList().ForEach(f => f.Close());
            close.Start();
            Assert.False(Authentication.Authentication_1("tester", "wrong"));
            // Stopping at once keeps the timer from closing forms in later tests.
            close.Stop();
        }

        [Fact]
        public void BarcodeRunLooksEachTicketUpThroughTheSqlServer()
        {
            // T00000001 gets a status row and T00000002 is deleted, so exactly one ticket has a
            // record.
            Helpers.MariaDb("dalnerex", "REPLACE INTO ETC二次寄存主檔 (tkt_no, 寄存狀態) VALUES (@p0, @p1)", "T00000001", "已寄存");
            Helpers.MariaDb("dalnerex", "DELETE FROM ETC二次寄存主檔 WHERE tkt_no = @p0", "T00000002");
            string folder = Helpers.NewFolder();
            BRADATOBackgroundWorker3 worker = new BRADATOBackgroundWorker3();
            foreach (string ticket in new[] { "T00000001", "T00000002" })
            {
                // Files are named 01_<ticket>.jpg, the same naming worker 2 keys images by.
                worker.Images[ticket] = Path.Combine(folder, "01_" + ticket + ".jpg");
                Helpers.SaveJpeg(worker.Images[ticket], null, CheckTests.Code39(ticket));
            }
            worker.Images["unreadable"] = Path.Combine(folder, "01_unreadable.jpg");
            Helpers.SaveJpeg(worker.Images["unreadable"], "no code");

            // OfType drops progress reports that are not Json records.
            List<Json> records = Helpers.Run(worker, 0, out RunWorkerCompletedEventArgs done).OfType<Json>().ToList();

            // The result counts all three images, including the unreadable one.
            Assert.Equal(3, done.Result);
            // A found ticket joins the ticket, the ticket again and its status with full-width
            // commas. A ticket with no row yields only its number.
            Assert.Equal("T00000001，T00000001，已寄存", records[0].message1);
            Assert.Equal("T00000002", records[1].message1);
            Assert.True(records.Take(2).All(r => r.success && !r.tickoff && r.roi.w == 600));
            // The image with no barcode is ticked off as failed.
            Assert.True(records[2].tickoff && records[2].failed);
            Assert.Equal("掃描異常，已移入隔離資料夾", records[2].message2);
        }

        [Fact]
        public void PlateRunComparesEachRowWithItsImageAndReportsImagesWithoutRows()
        {
            string folder = Helpers.NewFolder();
            // SelectedKey picks which sheet's rows the images are compared against.
            BRADATOBackgroundWorker3 worker = new BRADATOBackgroundWorker3 { SelectedKey = "一月" };
            worker.Data["一月"] = new List<Dictionary<string, string>>
            {
                new Dictionary<string, string> { { "帳單編號", "B1" }, { "車牌號碼", "ABC-1234" } },
                new Dictionary<string, string> { { "帳單編號", "B2" }, { "車牌號碼", "XYZ-9876" } },
                new Dictionary<string, string> { { "帳單編號", "B3" }, { "車牌號碼", "DEF-1111" } },
            };
            // B1 matches its row and B2 shows another plate. B4 has no row, and row B3 has no
            // image.
            foreach (string[] image in new[] { new[] { "B1", "ABC-1234" }, new[] { "B2", "KLM-5555" }, new[] { "B4", "QRS-2222" } })
            {
                worker.Images[image[0]] = Path.Combine(folder, "01_" + image[0] + ".jpg");
                Helpers.SaveJpeg(worker.Images[image[0]], image[1]);
            }

            List<Json> records = Helpers.Run(worker, 0, out RunWorkerCompletedEventArgs done).OfType<Json>().ToList();

            // There is one record per row in sheet order, and the image without a row is reported
            // last.
            Assert.Equal(4, records.Count);
            Assert.True(records[0].success && !records[0].tickoff);
            Assert.Equal("ABC-1234", records[0].message1);
            Assert.True(records[1].tickoff && records[1].failed && records[1].content);
            Assert.Equal("車牌定位無結果", records[1].message2);
            Assert.True(records[2].tickoff && !records[2].content && records[2].lost1);
            Assert.Equal("找無檔案", records[2].filename);
            Assert.Equal("影像遺失", records[2].message2);
            Assert.True(records[3].lost2 && records[3].tickoff);
            Assert.Equal("缺少比對資料", records[3].message2);
            Assert.EndsWith("01_B4.jpg", records[3].filename);
            // Matched images are removed from Images, leaving only B4.
            Assert.Equal(new[] { "B4" }, worker.Images.Keys);
            // output.txt is read from the working directory.
            Assert.Contains("0. ABC-1234 fuzzy ABC1234 = ", File.ReadAllText("output.txt"));

            // SaveExcel writes to a fixed path. Its row 2 holds the row that had no image.
            worker.SaveExcel();
            using (FileStream excel = File.OpenRead(@"C:\Users\admin\e-eye\eee.xls"))
            {
                Assert.Equal(new[] { "B3", "DEF-1111" }, new HSSFWorkbook(excel).GetSheet("Sheet1").GetRow(2).Cells.Select(c => c.StringCellValue));
            }
        }

        [Fact]
        public void MainFormHandsTheSheetToWorker3ItsReportsToThePanelAndResumesAfterStop()
        {
            MainForm form = new MainForm("op1");
            ToolStripItemCollection items = form.Controls.OfType<ToolStrip>().Single().Items;
            string sheet = Helpers.SaveSheet(Path.Combine(Helpers.NewFolder(), "bill.xlsx"), new[] { "B1", "A-1" }, new[] { "B2", "B-2" }, new[] { "B3", "C-3" });
            // Worker 1's completion hands the loaded sheets to worker 3 and selects the first
            // sheet.
            Helpers.Run(form.bradatoBackgroundWorker1, sheet, out _);
            Assert.Equal(new[] { "一月", "二月" }, form.bradatoBackgroundWorker3.Data.Keys);
            Assert.Equal("一月", form.bradatoBackgroundWorker3.SelectedKey);

            // Clicking Stop on every report makes each start process one row and then halt.
            ProgressChangedEventHandler stop = (s, e) => items["toolStripButton4"].PerformClick();
            form.bradatoBackgroundWorker3.ProgressChanged += stop;
            Helpers.Run(form.bradatoBackgroundWorker3, () => items["toolStripButton3"].PerformClick(), out _);
            // No images exist, so each row is reported as 資料異常.
            Assert.Equal(new object[] { "0. 資料異常" }, form.bradatoPictureCheckBox1.Item1.Cast<object>());
            Assert.StartsWith("車牌辨識", form.bradatoPictureCheckBox1.ToolStripStatusLabel1);

            // Each further start resumes at the next row instead of starting over.
            Helpers.Run(form.bradatoBackgroundWorker3, () => items["toolStripButton3"].PerformClick(), out _);
            Helpers.Run(form.bradatoBackgroundWorker3, () => items["toolStripButton3"].PerformClick(), out _);
            Assert.Equal(new object[] { "0. 資料異常", "1. 資料異常", "2. 資料異常" }, form.bradatoPictureCheckBox1.Item1.Cast<object>());

            form.bradatoBackgroundWorker3.ProgressChanged -= stop;
            // With the stop handler removed, both runs add nothing, because every row is already
            // done.
            Helpers.Run(form.bradatoBackgroundWorker3, () => items["toolStripButton3"].PerformClick(), out _);
            Helpers.Run(form.bradatoBackgroundWorker3, () => items["toolStripButton3"].PerformClick(), out _);
            Assert.Equal(3, form.bradatoPictureCheckBox1.Item1.Count);
        }
    }
}

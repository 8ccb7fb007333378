/*
 * Tests the two loading workers. Worker 1 reads a billing workbook into sheet name → rows, with
 * each row a dictionary keyed by header. Worker 2 collects JPEG paths under a folder's subfolders,
 * keyed by the part of the name after the underscore.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using Xunit;

namespace SelmeLia.Tests
{
    public class WorkerTests
    {
        [Fact]
        public void Worker1ReadsXlsAndXlsxSheetsAndReportsOtherFiles()
        {
            string folder = Helpers.NewFolder();
            // Both workbook formats must give the same result.
            foreach (string extension in new[] { ".xls", ".xlsx" })
            {
                string path = Helpers.SaveSheet(Path.Combine(folder, "bill" + extension), new[] { "B001", "ABC-1234" }, new[] { "B002" });

                RunWorkerCompletedEventArgs done;
                // the sheet is still open for writing in a spreadsheet program
                using (File.Open(path, FileMode.Open, FileAccess.ReadWrite, FileShare.Read))
                    Helpers.Run(new BRADATOBackgroundWorker1(), path, out done);

                var sheets = (Dictionary<string, List<Dictionary<string, string>>>)done.Result;
                Assert.Equal(new[] { "一月", "二月" }, sheets.Keys);
                Assert.Equal(2, sheets["一月"].Count);
                Assert.Equal("ABC-1234", sheets["一月"][0]["車牌號碼"]);
                // B002's row has no plate cell, which is read as an empty string.
                Assert.Equal("", sheets["一月"][1]["車牌號碼"]);
            }

            string gap = Helpers.SaveSheet(Path.Combine(folder, "gap.xlsx"), new[] { "B001" }, null, new[] { "B003" });
            // Without a header, the header row becomes data keyed C0 and the gap row reads as "",
            // giving four rows.
            Helpers.Run(new BRADATOBackgroundWorker1 { HasHead = false }, gap, out RunWorkerCompletedEventArgs noHead);
            Assert.Equal(new[] { "帳單編號", "B001", "", "B003" }, ((Dictionary<string, List<Dictionary<string, string>>>)noHead.Result)["一月"].Select(r => r["C0"]));

            List<object> unsupported = Helpers.Run(new BRADATOBackgroundWorker1(), Path.Combine(folder, "bill.csv"), out RunWorkerCompletedEventArgs csv);
            List<object> missing = Helpers.Run(new BRADATOBackgroundWorker1(), Path.Combine(folder, "none.xlsx"), out RunWorkerCompletedEventArgs none);
            // Each bad path reports a single message and completes with an empty dictionary.
            Assert.Equal(new object[] { "不支援此檔案格式。" }, unsupported);
            Assert.Equal(new object[] { "檔案不存在於指定位置。" }, missing);
            Assert.Empty((Dictionary<string, List<Dictionary<string, string>>>)csv.Result);
        }

        [Fact]
        public void Worker2KeysImagesOfSubfoldersByTheNameAfterTheUnderscore()
        {
            string root = Helpers.NewFolder();
            Helpers.SaveJpeg(Path.Combine(root, "a", "01_K1.jpg"), "1");
            Helpers.SaveJpeg(Path.Combine(root, "a", "deep", "02_K2.jpeg"), "2");
            Helpers.SaveJpeg(Path.Combine(root, "b", "03_K1.jpg"), "3");
            Helpers.SaveJpeg(Path.Combine(root, "04_K4.jpg"), "4");
            // The png and the root-level 04_K4.jpg are expected not to be collected, which leaves
            // three images.
            File.WriteAllText(Path.Combine(root, "a", "05_K5.png"), "");

            Helpers.Run(new BRADATOBackgroundWorker2(), root, out RunWorkerCompletedEventArgs done);

            var images = (Dictionary<string, string>)done.Result;
            Assert.Equal(3, images.Count);
            Assert.EndsWith("02_K2.jpeg", images["K2"]);
            Assert.Contains("K1", images.Keys);
            // The second K1 is stored under a key starting with K1#, so duplicates keep separate
            // paths.
            string twin = images.Keys.Single(k => k.StartsWith("K1#"));
            Assert.NotEqual(images["K1"], images[twin]);
        }
    }
}

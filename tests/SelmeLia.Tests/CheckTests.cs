/*
 * Checks that a Code 39 decoder reads a drawn barcode the same way on repeated calls. It also
 * checks that the picture-check panel sorts records by outcome, lets an operator confirm or skip
 * flagged entries, and writes its log and spreadsheet. The panel test has a fixed order: add five
 * records, check the counts and the two lists, drive the buttons, save, then clear. The Code39
 * helper is shared, because RunTests draws its ticket images with it.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using NPOI.HSSF.UserModel;
using Xunit;
using ZXing;
using ZXing.Common;

namespace SelmeLia.Tests
{
    public class CheckTests
    {
        /// <summary>
        /// Returns a 560x120 Code 39 image with a 10-pixel margin and no printed text, so only bars
        /// are drawn.
        /// </summary>
        public static Bitmap Code39(string text)
        {
            return new BarcodeWriter { Format = BarcodeFormat.CODE_39, Options = new EncodingOptions { Width = 560, Height = 120, Margin = 10, PureBarcode = true } }.Write(text);
        }

        [Fact]
        public void Code39ProcessMethod1DecodesADrawnBarcodeAgainAndAgain()
        {
            using (Bitmap image = new Bitmap(800, 300))
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.White);
                // The barcode drawn at (20, 40) ends at x 580 and y 160, which is inside the
                // 600x200 ROI.
                graphics.DrawImage(Code39("A12345678"), 20, 40);
                ROI roi = new ROI { X = 0, Y = 0, Width = 600, Height = 200 };

                // The decoded text comes back wrapped in dollar signs. A second, fresh decoder
                // must return the same value from the same image.
                Assert.Equal("$A12345678$", new D1.Code39().ProcessMethod1(roi, image));
                Assert.Equal("$A12345678$", new D1.Code39().ProcessMethod1(roi, image));
            }
        }

        [Fact]
        public void PanelCountsRecordsConfirmsSkipsAndSavesTheLog()
        {
            string folder = Helpers.NewFolder();
            string image = Path.Combine(folder, "01_B1.jpg");
            Helpers.SaveJpeg(image, "ABC-1234");
            BRADATOPictureCheckBox panel = new BRADATOPictureCheckBox { UsingID = "op1" };

            // A record that has an roi also fills Image2, and the test expects it to be 100x50.
            panel.Add(new Json { index = "0", filename = image, message1 = "ABC-1234", success = true, content = true, roi = new JsonPlateROI { x = 700, y = 250, w = 200, h = 60 } });
            Assert.Equal(new Size(100, 50), panel.Image2.Size);
            panel.Add(new Json { index = "1", filename = image, message1 = "XYZ-9876", message2 = "車牌定位無結果", failed = true, tickoff = true, content = true });
            panel.Add(new Json { index = "2", filename = "找無檔案", message2 = "影像遺失", lost1 = true, failed = true, tickoff = true });
            panel.Add(new Json { index = "3", filename = image, message1 = "DEF-1111", message2 = "車牌定位無結果", failed = true, tickoff = true, content = true });
            panel.Add(new Json { filename = image, message2 = "缺少比對資料", lost2 = true, tickoff = true, content = true });

            // The counts are one success, two plate-location failures (records 1 and 3), one lost
            // image (record 2) and one missing-data record (the last).
            Assert.Equal(new long[] { 1, 2, 1, 1 }, new[] { panel.Success, panel.Noplate, panel.Noimg, panel.Nodata });
            // Item1 shows the outcome. Lost records show 資料異常, and the record with no index gets
            // no "n. " prefix.
            Assert.Equal(new object[] { "0. ABC-1234", "1. 車牌定位無結果", "2. 資料異常", "3. 車牌定位無結果", "資料異常" }, panel.Item1.Cast<object>());
            // Item2 shows message1, or the filename when the image is lost. The unindexed record
            // shows the image path followed by 缺少比對資料.
            Assert.Equal(new object[] { "0. ABC-1234", "1. XYZ-9876", "2. 找無檔案", "3. DEF-1111", image + "，缺少比對資料" }, panel.Item2.Cast<object>());

            Button confirm = (Button)panel.Controls.Find("button1", true)[0];
            Button next = (Button)panel.Controls.Find("button2", true)[0];
            // Focusing selects the first ticked-off entry, index 1.
            panel.Listbox1_Focus();
            Assert.Equal(1, panel.SelectedIndex);
            Assert.Equal("正確", confirm.Text);
            // Confirming rewrites entry 1 with the operator id in brackets. Selection then lands
            // on 3, passing over the lost-image entry at 2.
            confirm.PerformClick();
            Assert.Equal("1.XYZ-9876[op1]", panel.Item1[1]);
            Assert.Equal(3, panel.SelectedIndex);
            panel.SelectedIndex = 0;
            // From 0, Next also reaches 3, because 1 is confirmed and 2 is passed over.
            next.PerformClick();
            Assert.Equal(3, panel.SelectedIndex);

            panel.SaveLogs(folder);
            panel.SaveExcel(folder);
            string[] log = File.ReadAllLines(Path.Combine(folder, "log.txt"), Encoding.Default);
            // The confirmed entry raises the success count from 1 to 2, and the log's last line
            // sums all four outcomes.
            Assert.Equal(new[] { "0. ABC-1234", "1. XYZ-9876[op1]", "2. 找無檔案", "3. 車牌定位無結果", image + ". 缺少比對資料", "完全正確:2 車牌定位無結果:1 找不到圖片:1 缺少比對資料:1" }, log);
            using (FileStream excel = File.OpenRead(Path.Combine(folder, "eee.xls")))
            {
                Assert.Equal(1, new HSSFWorkbook(excel).GetSheet("Sheet1").GetRow(12).GetCell(19).NumericCellValue);
            }

            // After Clear, confirming typed text with no selected record adds nothing to the list.
            panel.Clear();
            panel.Controls.Find("textBox1", true)[0].Text = "typed with no record";
            confirm.PerformClick();
            Assert.Empty(panel.Item1);
        }
    }
}

/*
 * Runs the recognition command set in App.config on one image file and turns the JSON it prints to
 * standard output into a Json object. The result list of that object is never null.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;

namespace SelmeLia
{
    public class HyperLPR
    {
        public Json Process(string filename)
        {
            // 辨識程式與其參數取自 App.config，影像路徑接在最後
            string[] command = ConfigurationManager.AppSettings["HyperLPR"].Split(new[] { ' ' }, 2);
            // The split has a limit of 2, so only the first space separates program from
            // arguments. For example, "python lpr.py -j" gives program "python" and arguments
            // "lpr.py -j " followed by the quoted file name.
            ProcessStartInfo info = new ProcessStartInfo(command[0], (command.Length > 1 ? command[1] + " " : "") + "\"" + filename + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                CreateNoWindow = true,
            };

            using (System.Diagnostics.Process recognizer = System.Diagnostics.Process.Start(info))
            {
                // Standard output is read to its end before WaitForExit. Empty output deserializes
                // to null, which is replaced by an empty Json.
                Json json = JsonConvert.DeserializeObject<Json>(recognizer.StandardOutput.ReadToEnd()) ?? new Json();
                recognizer.WaitForExit();

                json.result = json.result ?? new List<JsonPlate>();
                return json;
            }
        }
    }
}

/*
 * Defines the shapes Newtonsoft.Json fills from the recognizer's output: one Json record per
 * image, holding flags, messages, a region and a list of plates. Each plate carries candidate
 * strings and its own x, y, w, h region.
 */
using System.Collections.Generic;

namespace SelmeLia
{
    public class Json
    {
        public string index { get; set; }
        public string filename { get; set; }
        public string message1 { get; set; }
        public string message2 { get; set; }
        public bool success { get; set; }
        public bool failed { get; set; }
        public bool tickoff { get; set; }
        public bool content { get; set; }
        public bool lost1 { get; set; }
        public bool lost2 { get; set; }
        public JsonPlateROI roi { get; set; }
        public List<JsonPlate> result { get; set; }
    }

    public class JsonPlate
    {
        /// <summary>
        /// A list, so one region can carry several readings.
        /// </summary>
        public List<string> plate { get; set; }
        public JsonPlateROI roi { get; set; }
    }

    public class JsonPlateROI
    {
        public int x { get; set; }
        public int y { get; set; }
        public int w { get; set; }
        public int h { get; set; }
    }
}

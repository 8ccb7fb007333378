/*
 * Holds a rectangle as integer X, Y, Width and Height.
 */
namespace SelmeLia
{
    public class ROI
    {
        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
    }
}

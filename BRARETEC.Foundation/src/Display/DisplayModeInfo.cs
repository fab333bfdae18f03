/*
 * Describes one display mode: colour depth, resolution, flags and refresh rate, plus its index, a
 * current-mode flag, a description, a position, a make-primary flag and a fixed-output value.
 */
namespace BRARETEC.Foundation.Display
{
    public class DisplayModeInfo
    {
        public int dmBitsPerPel { get; set; }
        public int dmPelsWidth { get; set; }
        public int dmPelsHeight { get; set; }
        public int dmDisplayFlags { get; set; }
        public int dmDisplayFrequency { get; set; }

        /// <summary>
        /// The class does not tie these values to the mode fields above; each one is set on its
        /// own.
        /// </summary>
        public int dmIndex { get; set; }
        public bool dmCurrent { get; set; }
        public string Description { get; set; }

        public int dmPositionX { get; set; }
        public int dmPositionY { get; set; }
        public bool dmMakePrimary { get; set; }
        public DisplayFixedOutput dmDisplayFixedOutput { get; set; }
        
    }
}

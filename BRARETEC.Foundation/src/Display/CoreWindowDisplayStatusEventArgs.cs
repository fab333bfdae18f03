/*
 * Reports the core window's full-screen flag and its size.
 */
namespace BRARETEC.Foundation.Display
{
    public class CoreWindowDisplayStatusEventArgs
    {
        /// <summary>
        /// Width and Height start at -1 and stay there until they are assigned, so a value of -1
        /// means no size was reported.
        /// </summary>
        public CoreWindowDisplayStatusEventArgs()
        {
            Width = -1;
            Height = -1;
        }

        public bool IsWindowFullScreen { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }
    }
}

/*
 * Holds one display device's settings as a data model: its id, name, primary and active flags,
 * colour depth, resolution, display flags, refresh rate, position and fixed-output mode. Every
 * setter goes through the inherited SetProperty with a reference to its own backing field instead
 * of assigning the field directly, so any behaviour the base adds on a change applies to each
 * property alike.
 */
using BRARETEC.Foundation.Models;

namespace BRARETEC.Foundation.Display
{
    public class DisplayDeviceConfiguration : DataModel
    {
        #region Constructors

        public DisplayDeviceConfiguration()
        {
        }

        #endregion

        #region Public Properties

        private string m_Id;
        public string Id
        {
            get { return m_Id; }
            // Keep this pattern when adding properties, so that the new property gets the same
            // base behaviour on change as the others.
            set { SetProperty(ref m_Id, value); }
        }

        private string m_Name;
        public string Name
        {
            get { return m_Name; }
            set { SetProperty(ref m_Name, value); }
        }

        private bool m_Primary;
        public bool Primary
        {
            get { return m_Primary; }
            set { SetProperty(ref m_Primary, value); }
        }

        private bool m_Active;
        public bool Active
        {
            get { return m_Active; }
            set { SetProperty(ref m_Active, value); }
        }

        /// <summary>
        /// The dm-prefixed properties are named after members of the Win32 DEVMODE structure and
        /// keep those spellings as they stand.
        /// </summary>
        private int m_dmBitsPerPel;
        public int dmBitsPerPel
        {
            get { return m_dmBitsPerPel; }
            set { SetProperty(ref m_dmBitsPerPel, value); }
        }

        private int m_dmPelsWidth;
        public int dmPelsWidth
        {
            get { return m_dmPelsWidth; }
            set { SetProperty(ref m_dmPelsWidth, value); }
        }

        private int m_dmPelsHeight;
        public int dmPelsHeight
        {
            get { return m_dmPelsHeight; }
            set { SetProperty(ref m_dmPelsHeight, value); }
        }

        private int m_dmDisplayFlags;
        public int dmDisplayFlags
        {
            get { return m_dmDisplayFlags; }
            set { SetProperty(ref m_dmDisplayFlags, value); }
        }

        private int m_dmDisplayFrequency;
        public int dmDisplayFrequency
        {
            get { return m_dmDisplayFrequency; }
            set { SetProperty(ref m_dmDisplayFrequency, value); }
        }

        /// <summary>
        /// The position values are signed ints, so negative coordinates can be stored without any
        /// range check.
        /// </summary>
        private int m_dmPositionX;
        public int dmPositionX
        {
            get { return m_dmPositionX; }
            set { SetProperty(ref m_dmPositionX, value); }
        }

        private int m_dmPositionY;
        public int dmPositionY
        {
            get { return m_dmPositionY; }
            set { SetProperty(ref m_dmPositionY, value); }
        }

        /// <summary>
        /// Typed as DisplayFixedOutput rather than int, unlike the other dm values.
        /// </summary>
        private DisplayFixedOutput m_dmDisplayFixedOutput;
        public DisplayFixedOutput dmDisplayFixedOutput
        {
            get { return m_dmDisplayFixedOutput; }
            set { SetProperty(ref m_dmDisplayFixedOutput, value); }
        }
        #endregion
    }
}

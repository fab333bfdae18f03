/*
 * Carries a scroll change and the resulting vertical position to scroll event handlers.
 */
namespace BRARETEC.Mobile.POS.Controls.Common
{
    using System;

    public class ControlScrollEventArgs : EventArgs
    {
        #region Property
        public float Delta { get; set; }
        public float CurrentY { get; set; }
        #endregion

        #region Constructor
        /// <summary>
        /// Stores both values as given.
        /// </summary>
        public ControlScrollEventArgs(float delta, float currentY)
        {
            Delta = delta;
            CurrentY = currentY;
        }
        #endregion
    }
}

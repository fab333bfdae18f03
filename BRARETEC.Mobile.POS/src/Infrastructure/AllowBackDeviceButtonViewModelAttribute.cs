using System;

namespace BRARETEC.Mobile.POS.Infrastructure
{
    /// <summary>
    /// Attribute to add in a ViewModel ro specified which navigation is allowed.
    /// When used on a view than the view's ViewModel will be evaluated.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class AllowBackDeviceButtonViewModelAttribute : Attribute
    {
        private bool m_allowBack;

        /// <summary>
        /// Defaults to true, so the bare attribute allows back navigation. Pass false to block it.
        /// </summary>
        public AllowBackDeviceButtonViewModelAttribute(bool allowBack = true)
        {
            AllowBack = allowBack;
        }

        public bool AllowBack
        {
            get { return m_allowBack; }
            set { m_allowBack = value; }
        }

    }
}

/*
 * Exposes named theme colors and two string constants as static members, so other code can read
 * colors without touching the resource dictionary. Each color getter looks its key up in
 * Application.Current.Resources on every read and casts the result to Color. It therefore needs
 * Application.Current to be set and its resources loaded first, and it returns whatever value the
 * key holds at that moment. A missing key throws KeyNotFoundException, and a value of another type
 * throws InvalidCastException.
 */
namespace BRARETEC.Mobile.POS
{
    using Xamarin.Forms;

    public static class ThemeManager
    {
        /// <summary>
        /// Key name for the default culture preference; it names the setting, not the culture value
        /// itself.
        /// </summary>
        public const string PreferenceDefaultCulture = "BRARETEC.POS.DefaultCulture";

        /// <summary>
        /// Pattern for one or more consecutive decimal digits; a single Regex.Match on "T12B"
        /// yields "12".
        /// </summary>
        public const string RegularExpressionToExtractAlias = @"\d+";

        public static Color PrePaidRecentOpenBackground
        {
            get
            {
                return (Color)Application.Current.Resources["PrePaidRecentOpenBackgroundColor"];
            }
        }

        public static Color PrePaidBackgroundColor
        {
            get
            {
                return (Color)Application.Current.Resources["PrePaidBackgroundColor"];
            }
        }

        public static Color PostPaidBackgroundColor
        {
            get
            {
                return (Color)Application.Current.Resources["PostPaidBackgroundColor"];
            }
        }

        public static Color PostPaidAreaBackgroundColor
        {
            get
            {
                return (Color)Application.Current.Resources["PostPaidAreaBackgroundColor"];
            }
        }

        public static Color PostPaidBackgroundAvailableColor
        {
            get
            {
                return (Color)Application.Current.Resources["PostPaidBackgroundAvailableColor"];
            }
        }

        public static Color PostPaidBackgroundOpenColor
        {
            get
            {
                return (Color)Application.Current.Resources["PostPaidBackgroundOpenColor"];
            }
        }

        public static Color PostPaidBackgroundExpiredColor
        {
            get
            {
                return (Color)Application.Current.Resources["PostPaidBackgroundExpiredColor"];
            }
        }

        public static Color CreatePrePaidBackgroundColor
        {
            get
            {
                return (Color)Application.Current.Resources["CreatePrePaidBackgroundColor"];
            }
        }

        public static Color RegionCaptionBackgroundColor
        {
            get
            {
                return (Color)Application.Current.Resources["RegionCaptionBackgroundColor"];
            }
        }

        public static Color RemoteControlButtonStaticBackground
        {
            get
            {
                // Unlike most keys here, this one contains dots and has to match the resource key
                // exactly, dots included.
                return (Color)Application.Current.Resources["RemoteControl.Button.Static.Background"];
            }
        }

        public static Color RemoteControlButtonPressBackground
        {
            get
            {
                return (Color)Application.Current.Resources["RemoteControl.Button.Press.Background"];
            }
        }

        public static Color AccountRecentChangeBackgroundColor
        {
            get
            {
                // Like every getter here, nothing is cached, so a resource replaced at run time
                // shows up on the next read.
                return (Color)Application.Current.Resources["AccountRecentChangeBackgroundColor"];
            }
        }
    }
}

/*
 * Holds two cultures, one for formatting data and one for the user interface, and formats strings
 * with the data culture. Both start from the thread's current cultures reduced to their language
 * part, and each can later be replaced by a culture name. SetUICulture also puts the new UI
 * culture on the calling thread, while SetCultureToFormatData changes only the culture held here.
 */
using System.Globalization;
using BRARETEC.Mobile.POS.Infrastructure;
using System.Threading;
using System;

namespace BRARETEC.Mobile.POS.Shared.Infrastructure
{
    public class LocalizationService : ILocalizationService
    {
        private CultureInfo m_cultureToFormatData;
        private CultureInfo m_cultureToUI;

        public LocalizationService()
        {
            // Both stored cultures therefore start out as language-only cultures, not regional
            // ones.
            var cultureNameToUI = GetIdiomCultureName(Thread.CurrentThread.CurrentUICulture, '-');
            var cultureNameToData = GetIdiomCultureName(Thread.CurrentThread.CurrentCulture, '-');

            m_cultureToUI = new CultureInfo(cultureNameToUI);
            m_cultureToFormatData = new CultureInfo(cultureNameToData);
        }

        public CultureInfo GetCurrentCultureInfo()
        {
            return m_cultureToFormatData;
        }

        public CultureInfo GetCurrentUICultureInfo()
        {
            return m_cultureToUI;
        }

        public string StringFormat(string format, params object[] values)
        {
            return string.Format(m_cultureToFormatData, format, values);
        }

        public string StringFormatToCurrency(object value, int decimals = 0)
        {
            // Example: decimals 2 builds "{0:C2}", a currency string with two decimal places in
            // the data culture.
            var format = "{0:C" + decimals.ToString() + "}";

            return string.Format(m_cultureToFormatData, format, value); 
        }

        public void SetCultureToFormatData(string culture)
        {
            m_cultureToFormatData = new CultureInfo(culture);
        }

        public void SetUICulture(string culture)
        {
            m_cultureToUI = new CultureInfo(culture);

            // The calling thread gets the UI culture for both properties, while
            // m_cultureToFormatData keeps its earlier value.
            Thread.CurrentThread.CurrentCulture = m_cultureToUI;
            Thread.CurrentThread.CurrentUICulture = m_cultureToUI;
        }

        /// <summary>
        /// Example: "pt-BR" split on '-' gives "pt"; a name with no separator comes back whole.
        /// </summary>
        string GetIdiomCultureName(CultureInfo cultureInfo, char separator)
        {
            return cultureInfo.Name.Split(separator)[0];
        }

    }
}

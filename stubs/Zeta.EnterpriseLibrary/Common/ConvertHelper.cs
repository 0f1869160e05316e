// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): tolerant conversions of database
// and configuration values; null, DBNull and unreadable text give the default.
using System;
using System.Globalization;

namespace Zeta.EnterpriseLibrary.Common
{
    public static class ConvertHelper
    {
        public static string ToString(object value)
        {
            return value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        public static int ToInt32(object value)
        {
            return ToInt32(value, 0);
        }

        public static int ToInt32(object value, int defaultValue)
        {
            int result;
            if (value == null || value is DBNull)
                return defaultValue;
            if (value is IConvertible && !(value is string))
                return Convert.ToInt32(value, CultureInfo.InvariantCulture);
            return int.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out result) ? result : defaultValue;
        }

        public static bool ToBoolean(object value)
        {
            return ToBoolean(value, false);
        }

        /// <summary>True for true, non-zero numbers and the texts "true", "yes" and "on".</summary>
        public static bool ToBoolean(object value, bool defaultValue)
        {
            if (value == null || value is DBNull)
                return defaultValue;
            if (value is bool)
                return (bool)value;
            var text = Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
            int number;
            if (int.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out number))
                return number != 0;
            switch (text.ToLowerInvariant())
            {
                case "true": case "yes": case "on": return true;
                case "false": case "no": case "off": return false;
                default: return defaultValue;
            }
        }
    }
}

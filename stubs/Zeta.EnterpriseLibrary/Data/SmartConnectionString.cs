// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): a connection string and the field
// conversions between .NET values and database values.
using System;

namespace Zeta.EnterpriseLibrary.Data
{
    public sealed class SmartConnectionString
    {
        public SmartConnectionString(string connectionString)
        {
            ConnectionString = connectionString;
        }

        public string ConnectionString { get; private set; }
    }

    public enum NullBehaviour
    {
        DBNull
    }

    public static class DBHelper
    {
        /// <summary>The value to store in a field; null becomes DBNull.</summary>
        public static object WriteField(object value)
        {
            return WriteField(value, NullBehaviour.DBNull);
        }

        public static object WriteField(object value, NullBehaviour nullBehaviour)
        {
            return value ?? (object)DBNull.Value;
        }

        /// <summary>Reads a field into a variable of its .NET type; DBNull gives the type's default.</summary>
        public static void ReadField<T>(out T value, object field)
        {
            if (field == null || field is DBNull)
                value = default(T);
            else if (field is T)
                value = (T)field;
            else
                value = (T)Convert.ChangeType(field, Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T));
        }
    }
}

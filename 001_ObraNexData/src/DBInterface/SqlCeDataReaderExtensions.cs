using System;
using System.ComponentModel;
using System.Data.Common;

namespace ObraNex.Data.DBInterface
{
#pragma warning disable CA1012 // OK
    /// <summary />
    public static class SqlCeDataReaderExtensions
    {
        /// <summary>Returns the default value rather than throwing an exception when
        /// DBNull.Value is encountered.</summary>
        /// <typeparam name="T">The system type of the field.</typeparam>
        /// <param name="reader">The reader.</param>
        /// <param name="name">The field name to be read.</param>
        /// <returns>The value of the column.</returns>
        public static T Read<T>(this DbDataReader reader, [Localizable(false)] string name)
        {
            // Lookup is by column name, so a name that is not in the result set throws rather than
            // returning the default.
            var o = reader[name];
            // With NULL, a value type yields its default (0 for int, false for bool) and cannot be
            // told apart from a stored value. Use a nullable T to keep the difference.
            if (o is DBNull || o == null) return default(T);
            // This is an unboxing cast, so T must match the column's stored type exactly; for
            // example, an int column read as long throws.
            return (T)o;
        }
    }
#pragma warning restore CA1012
#pragma warning restore S109
}

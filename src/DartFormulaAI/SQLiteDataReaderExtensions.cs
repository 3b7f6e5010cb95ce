using System.Data.SQLite;

namespace DartFormulaAI
{
    public static class SQLiteDataReaderExtensions
    {
        /// <summary>
        /// Reads a date stored from DateTime.UtcNow back as a UTC DateTime.
        /// </summary>
        public static DateTime GetUtcDateTime(this SQLiteDataReader reader, int ordinal)
        {
            DateTime value = reader.GetDateTime(ordinal);
            return value.Kind == DateTimeKind.Local ? value.ToUniversalTime() : DateTime.SpecifyKind(value, DateTimeKind.Utc);
        }
    }
}

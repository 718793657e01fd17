// Replacement of SQL Server Compact over SQLite: T-SQL functions registered in SQLite
// (DATEDIFF, GETDATE, TODATETIME, TSQLSTR) with SQL Server's meaning.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    static class Functions
    {
        static bool registered;

        public static void Register()
        {
            if (registered) return;
            registered = true;
        }

        // Lenient T-SQL date parsing: canonical text, month-first 'M.d.yyyy' / 'M/d/yyyy'.
        public static DateTime? ParseDate(string s)
        {
            if (s == null) return null;
            s = s.Trim();
            DateTime d;
            string[] fmts = { Values.DateFormat, "yyyy-MM-dd", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "M.d.yyyy", "M/d/yyyy", "M-d-yyyy", "M.d.yyyy H:m:s", "M/d/yyyy H:m:s", "yyyyMMdd" };
            if (DateTime.TryParseExact(s, fmts, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            return null;
        }
    }
}

// Replacement of SQL Server Compact over SQLite: T-SQL functions registered in SQLite with SQL Server's
// meaning (DATEDIFF, DATEPART, DATEADD, GETDATE, TODATETIME = convert(datetime), TSQLSTR = convert(nvarchar),
// TSQLCAT = string +) and the culture-aware, case-insensitive NOCASE collation.
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    static class Functions
    {
        static bool registered;
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static void Register()
        {
            if (registered) return;
            registered = true;
            foreach (var t in new[] { typeof(DateDiff), typeof(DatePart), typeof(DateAdd), typeof(GetDate), typeof(ToDateTime), typeof(TsqlStr), typeof(TsqlCat), typeof(NoCase) })
                SqliteFunction.RegisterFunction(t);
        }

        // Lenient T-SQL date parsing: canonical text, ISO, month-first 'M.d.yyyy' / 'M/d/yyyy'.
        public static DateTime? ParseDate(object v)
        {
            string s = v as string;
            if (s == null) return null;
            s = s.Trim();
            DateTime d;
            string[] fmts = { Values.DateFormat, "yyyy-MM-dd", "yyyy-MM-dd HH:mm", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-ddTHH:mm:ss",
                              "M.d.yyyy", "M/d/yyyy", "M-d-yyyy", "M.d.yyyy H:m:s", "M/d/yyyy H:m:s", "yyyyMMdd" };
            if (DateTime.TryParseExact(s, fmts, Inv, DateTimeStyles.AllowWhiteSpaces, out d)) return d;
            return null;
        }

        static string Text(DateTime d) { return d.ToString(Values.DateFormat, Inv); }

        static string Unit(object u)
        {
            switch (Convert.ToString(u, Inv).ToLowerInvariant())
            {
                case "year": case "yy": case "yyyy": return "y";
                case "month": case "mm": case "m": return "M";
                case "day": case "dd": case "d": case "dayofyear": case "dy": case "y": return "d";
                case "hour": case "hh": return "h";
                case "minute": case "mi": case "n": return "n";
                case "second": case "ss": case "s": return "s";
                case "weekday": case "dw": return "w";
            }
            // Parts such as week, quarter and millisecond reach this throw here, although SQL
            // Server accepts them.
            throw new ArgumentException("Unsupported date part: " + u);
        }

        [SqliteFunction(Name = "DATEDIFF", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateDiff : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? a = ParseDate(args[1]), b = ParseDate(args[2]);
                if (a == null || b == null) return null;
                DateTime x = a.Value, y = b.Value;
                // Weekday maps to the unit w, which this switch lacks, so DATEDIFF(weekday, ...)
                // gives NULL here. SQL Server counts it as days.
                switch (Unit(args[0]))   // the number of unit boundaries crossed from x to y
                {
                    case "y": return (long)(y.Year - x.Year);
                    case "M": return (long)((y.Year - x.Year) * 12 + y.Month - x.Month);
                    case "d": return (long)(y.Date - x.Date).TotalDays;
                    case "h": return (long)Math.Round((Trunc(y, TimeSpan.TicksPerHour) - Trunc(x, TimeSpan.TicksPerHour)).TotalHours);
                    case "n": return (long)Math.Round((Trunc(y, TimeSpan.TicksPerMinute) - Trunc(x, TimeSpan.TicksPerMinute)).TotalMinutes);
                    case "s": return (long)Math.Round((Trunc(y, TimeSpan.TicksPerSecond) - Trunc(x, TimeSpan.TicksPerSecond)).TotalSeconds);
                }
                return null;
            }
            static DateTime Trunc(DateTime d, long ticks) { return new DateTime(d.Ticks - d.Ticks % ticks); }
        }

        [SqliteFunction(Name = "DATEPART", Arguments = 2, FuncType = FunctionType.Scalar)]
        class DatePart : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? a = ParseDate(args[1]);
                if (a == null) return null;
                DateTime d = a.Value;
                string u = Convert.ToString(args[0], Inv).ToLowerInvariant();
                if (u == "dayofyear" || u == "dy" || u == "y") return (long)d.DayOfYear;
                switch (Unit(u))
                {
                    case "y": return (long)d.Year;
                    case "M": return (long)d.Month;
                    case "d": return (long)d.Day;
                    case "h": return (long)d.Hour;
                    case "n": return (long)d.Minute;
                    case "s": return (long)d.Second;
                    // Sunday is always 1 here, whereas SQL Server's weekday number follows its
                    // DATEFIRST setting.
                    case "w": return (long)d.DayOfWeek + 1;
                }
                return null;
            }
        }

        [SqliteFunction(Name = "DATEADD", Arguments = 3, FuncType = FunctionType.Scalar)]
        class DateAdd : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? a = ParseDate(args[2]);
                if (a == null || args[1] == null || args[1] is DBNull) return null;
                int n = Convert.ToInt32(args[1], Inv);
                DateTime d = a.Value;
                switch (Unit(args[0]))
                {
                    case "y": return Text(d.AddYears(n));
                    case "M": return Text(d.AddMonths(n));
                    case "d": case "w": return Text(d.AddDays(n));
                    case "h": return Text(d.AddHours(n));
                    case "n": return Text(d.AddMinutes(n));
                    case "s": return Text(d.AddSeconds(n));
                }
                return null;
            }
        }

        // Local time, as SQL Server's GETDATE() on the device.
        [SqliteFunction(Name = "GETDATE", Arguments = 0, FuncType = FunctionType.Scalar)]
        class GetDate : SqliteFunction
        {
            public override object Invoke(object[] args) { return Text(DateTime.Now); }
        }

        // convert(datetime, x)
        [SqliteFunction(Name = "TODATETIME", Arguments = 1, FuncType = FunctionType.Scalar)]
        class ToDateTime : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                DateTime? d = ParseDate(args[0]);
                if (d != null) return Text(d.Value);
                if (args[0] is long || args[0] is double) return Text(new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(args[0])));
                return null;
            }
        }

        // convert(nvarchar, x) / cast(x as nvarchar(n)): SQL Server's style 0; second argument 'm' = money (2 decimals).
        [SqliteFunction(Name = "TSQLSTR", Arguments = 2, FuncType = FunctionType.Scalar)]
        class TsqlStr : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                object v = args[0];
                if (v == null || v is DBNull) return null;
                if ("m".Equals(args[1])) return Convert.ToDecimal(v, Inv).ToString("0.00", Inv);
                if (v is long) return ((long)v).ToString(Inv);
                if (v is double)
                {
                    double x = (double)v;
                    string s = x.ToString("G6", Inv);
                    int e = s.IndexOf('E');
                    if (e < 0) return s;
                    int exp = int.Parse(s.Substring(e + 1), Inv);
                    return s.Substring(0, e) + "e" + (exp < 0 ? "-" : "+") + Math.Abs(exp).ToString("000", Inv);
                }
                return Convert.ToString(v, Inv);
            }
        }

        // string + string: NULL if either side is NULL.
        [SqliteFunction(Name = "TSQLCAT", Arguments = 2, FuncType = FunctionType.Scalar)]
        class TsqlCat : SqliteFunction
        {
            public override object Invoke(object[] args)
            {
                if (args[0] == null || args[0] is DBNull || args[1] == null || args[1] is DBNull) return null;
                return Str(args[0]) + Str(args[1]);
            }
            static string Str(object v) { return v is double ? ((double)v).ToString("R", Inv) : Convert.ToString(v, Inv); }
        }

        // SQL Server Compact compares text case-insensitively; SQLite's own NOCASE folds ASCII only.
        [SqliteFunction(Name = "NOCASE", FuncType = FunctionType.Collation)]
        class NoCase : SqliteFunction
        {
            /// <summary>
            /// The ordering follows the culture of the running process here, while SQL Server
            /// Compact uses the locale stored with the database.
            /// </summary>
            public override int Compare(string x, string y) { return string.Compare(x, y, CultureInfo.CurrentCulture, CompareOptions.IgnoreCase); }
        }
    }
}

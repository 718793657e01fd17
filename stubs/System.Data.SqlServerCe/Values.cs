// Replacement of SQL Server Compact over SQLite: conversion of values between .NET and SQLite.
// Dates are stored as text 'yyyy-MM-dd HH:mm:ss'; bits as 0/1; money as REAL/INTEGER.
using System.Collections.Generic;
using System.Globalization;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    static class Values
    {
        public const string DateFormat = "yyyy-MM-dd HH:mm:ss";
        static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public static object ToSqlite(object v)
        {
            if (v == null || v is DBNull) return DBNull.Value;
            if (v is DateTime) return ((DateTime)v).ToString(DateFormat, Inv);
            if (v is bool) return (bool)v ? 1L : 0L;
            // SQL Server Compact keeps money and numeric values as exact decimals. This stub turns
            // a decimal into a double before storing it, so digits beyond double precision are
            // lost.
            if (v is decimal) return (double)(decimal)v;
            return v;
        }

        // The value as SQLite stored it: null, long, double, string or byte[].
        public static object Raw(SqliteDataReader r, int i)
        {
            if (r.IsDBNull(i)) return null;
            object v;
            try { v = r.GetValue(i); }
            catch (FormatException) { v = r.GetString(i); }         // e.g. '' in a datetime column
            catch (InvalidCastException) { v = r.GetString(i); }
            catch (OverflowException) { v = r.GetString(i); }
            if (v is DateTime) return ((DateTime)v).ToString(DateFormat, Inv);
            if (v is int || v is short || v is byte || v is bool) return Convert.ToInt64(v);
            if (v is decimal || v is float) return Convert.ToDouble(v);
            return v;
        }

        public static bool IsDate(string s)
        {
            DateTime d;
            return DateTime.TryParseExact(s, DateFormat, Inv, DateTimeStyles.None, out d);
        }

        // Type of an expression the translator could not type: decided from all values.
        public static Type Guess(List<object[]> rows, int i)
        {
            bool any = false, real = false, date = true, integer = true;
            foreach (var row in rows)
            {
                object v = row[i];
                if (v == null) continue;
                any = true;
                if (v is double) real = true;
                else if (!(v is long)) integer = false;
                if (!(v is string) || !IsDate((string)v)) date = false;
            }
            if (!any) return typeof(string);
            if (date) return typeof(DateTime);
            if (integer) return real ? typeof(double) : typeof(long);
            return typeof(string);
        }

        public static object To(object v, Type t)
        {
            if (v == null) return DBNull.Value;
            if (t == typeof(object) || v.GetType() == t) return v;
            if (t == typeof(DateTime))
            {
                string s = v as string;
                DateTime d;
                if (s != null && DateTime.TryParseExact(s, DateFormat, Inv, DateTimeStyles.None, out d)) return d;
                if (s != null && s.Length == 10 && DateTime.TryParseExact(s, "yyyy-MM-dd", Inv, DateTimeStyles.None, out d)) return d;
                if (s == "") return new DateTime(1900, 1, 1);
                if (v is long || v is double) return new DateTime(1900, 1, 1).AddDays(Convert.ToDouble(v));
                var p = Functions.ParseDate(s); return p == null ? (object)DBNull.Value : p.Value;
            }
            if (t == typeof(string))
            {
                if (v is double) return ((double)v).ToString("R", Inv);
                return Convert.ToString(v, Inv);
            }
            if (t == typeof(bool))
            {
                if (v is string) { double x; return double.TryParse((string)v, NumberStyles.Float, Inv, out x) ? x != 0 : Convert.ToBoolean(v, Inv); }
                return Convert.ToDouble(v) != 0;
            }
            if (v is string && ((string)v).Trim() == "") v = 0L;
            if (t == typeof(decimal)) return Math.Round(Convert.ToDecimal(v, Inv), 4);
            return Convert.ChangeType(v, t, Inv);
        }
    }
}

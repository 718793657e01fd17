// Replacement of SQL Server Compact over SQLite: translation of the program's T-SQL into SQLite SQL,
// and the .NET types of the result columns.
using System.Collections.Generic;

namespace System.Data.SqlServerCe
{
    class Translation
    {
        public string Sql;          // null = nothing to run (a no-op statement)
        public List<Type> Types;    // result column types, null entries = decide from the values
    }

    static class Translator
    {
        public static Translation Translate(string tsql, SqlCeConnection conn)
        {
            return new Translation { Sql = tsql };
        }
    }
}

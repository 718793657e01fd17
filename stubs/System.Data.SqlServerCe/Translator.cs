// Replacement of SQL Server Compact over SQLite: translation of the program's T-SQL into SQLite SQL,
// and the .NET types of the result columns (decided from the statement and the schema, not the values).
// The T-SQL is parsed with Microsoft.SqlServer.TransactSql.ScriptDom (which applies T-SQL join precedence
// and splits "2on"), the tree is edited, and the text is generated again.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using Microsoft.SqlServer.TransactSql.ScriptDom;

namespace System.Data.SqlServerCe
{
    class Translation
    {
        public string Sql;          // null = nothing to run (a no-op statement)
        public List<Type> Types;    // result column types; null (or a null entry) = decide from the values
        public bool Ddl;            // the statement may change the schema
    }

    class Col
    {
        public string Name; public Type Type;
        public Col(string name, Type type) { Name = name; Type = type; }
    }

    // Declared columns of every table, read from the database; also holds the translations made for it.
    class Schema
    {
        static readonly Dictionary<string, Schema> byPath = new Dictionary<string, Schema>();
        public readonly Dictionary<string, List<Col>> Tables = new Dictionary<string, List<Col>>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Type> ByName = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
        public readonly Dictionary<string, Translation> Cache = new Dictionary<string, Translation>();

        public static Schema Of(SqlCeConnection c)
        {
            Schema s;
            if (byPath.TryGetValue(c.DataSource, out s)) return s;
            s = new Schema();
            var names = new List<string>();
            using (var cmd = c.Lite.CreateCommand())
            {
                cmd.CommandText = "SELECT name FROM sqlite_master WHERE type='table'";
                using (var r = cmd.ExecuteReader()) while (r.Read()) names.Add(r.GetString(0));
            }
            var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (var t in names)
            {
                var cols = new List<Col>();
                using (var cmd = c.Lite.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA table_info([" + t + "])";
                    using (var r = cmd.ExecuteReader())
                        while (r.Read()) cols.Add(new Col(Convert.ToString(r["name"]), FromDecl(Convert.ToString(r["type"]))));
                }
                s.Tables[t] = cols;
                foreach (var col in cols)
                {
                    Type old;
                    if (!s.ByName.TryGetValue(col.Name, out old)) s.ByName[col.Name] = col.Type;
                    else if (old != col.Type) seen.Add(col.Name);
                }
            }
            foreach (var n in seen) s.ByName.Remove(n);
            byPath[c.DataSource] = s;
            return s;
        }

        public static void Forget(SqlCeConnection c) { byPath.Remove(c.DataSource); }

        public static Type FromDecl(string decl)
        {
            decl = (decl ?? "").ToLowerInvariant();
            if (decl.Contains("int")) return typeof(int);
            if (decl.Contains("money") || decl.Contains("dec") || decl.Contains("numeric")) return typeof(decimal);
            if (decl.Contains("float") || decl.Contains("real") || decl.Contains("doub")) return typeof(double);
            if (decl.Contains("bit") || decl.Contains("bool")) return typeof(bool);
            if (decl.Contains("date") || decl.Contains("time")) return typeof(DateTime);
            if (decl.Contains("char") || decl.Contains("text") || decl.Contains("clob")) return typeof(string);
            return null;
        }
    }

    // The tables visible in a query: each source is a table or alias with its columns.
    class Scope
    {
        public Scope Parent;
        public readonly List<KeyValuePair<string, List<Col>>> Sources = new List<KeyValuePair<string, List<Col>>>();
    }

    class Translator
    {
        static readonly TSql160Parser parser = new TSql160Parser(true);
        static readonly Sql160ScriptGenerator generator = new Sql160ScriptGenerator();
        static readonly Dictionary<Type, PropertyInfo[]> props = new Dictionary<Type, PropertyInfo[]>();
        static readonly Regex dateLit = new Regex(@"^\s*(\d{1,2})[./](\d{1,2})[./](\d{4})\s*$");
        static readonly object gate = new object();

        readonly Schema schema;
        Translator(Schema schema) { this.schema = schema; }

        public static Translation Translate(string tsql, SqlCeConnection conn)
        {
            lock (gate)
            {
                var schema = Schema.Of(conn);
                Translation t;
                if (schema.Cache.TryGetValue(tsql ?? "", out t)) return t;
                t = new Translator(schema).Run(tsql ?? "");
                if (t.Ddl) Schema.Forget(conn);
                else { if (schema.Cache.Count > 20000) schema.Cache.Clear(); schema.Cache[tsql ?? ""] = t; }
                return t;
            }
        }

        Translation Run(string text)
        {
            var result = new Translation();
            IList<ParseError> errors;
            var script = parser.Parse(new StringReader(text), out errors) as TSqlScript;
            // Text the T-SQL parser rejects goes to SQLite as written instead of failing here,
            // whereas SQL Server Compact raises a SqlCeException for a syntax error. Any create,
            // alter or drop word in it marks the result as schema-changing, which drops the cached
            // schema.
            if (errors.Count > 0 || script == null)
            {
                // Not T-SQL (e.g. the SQLite DDL of homebuh.sql): run as written.
                result.Sql = text;
                result.Ddl = Regex.IsMatch(text, @"\b(create|alter|drop)\b", RegexOptions.IgnoreCase);
                return result;
            }
            var parts = new List<string>();
            foreach (var batch in script.Batches)
                foreach (var st in batch.Statements)
                {
                    string raw = text.Substring(st.StartOffset, st.FragmentLength);
                    if (st is SelectStatement || st is InsertStatement || st is UpdateStatement || st is DeleteStatement)
                    {
                        var sel = st as SelectStatement;
                        if (sel != null && result.Types == null) result.Types = QueryColumns(sel.QueryExpression, null).Select(c => c.Type).ToList();
                        if (sel != null) LatestFirst(sel);
                        Walk(st, null);
                        parts.Add(Generate(st));
                    }
                    else if (st is AlterTableAlterColumnStatement) { }          // the script has the final column types
                    else if (st is AlterTableAddTableElementStatement && ((AlterTableAddTableElementStatement)st).Definition.ColumnDefinitions.Count == 0) { } // ADD CONSTRAINT: the script has the keys
                    else
                    {
                        result.Ddl = true;
                        // With IF EXISTS, dropping an index that does not exist succeeds silently,
                        // whereas SQL Server Compact reports an error for a missing index.
                        raw = Regex.Replace(raw, @"^\s*DROP\s+INDEX\s+\w+\.(\w+)", "DROP INDEX IF EXISTS $1", RegexOptions.IgnoreCase);
                        // The IDENTITY seed and increment are dropped, and the column becomes the
                        // table's primary key. In SQL Server Compact, IDENTITY alone does not make
                        // a column the key, and the seed and step are honoured.
                        raw = Regex.Replace(raw, @"\bint\s+NOT\s+NULL\s+IDENTITY\s*\(\s*\d+\s*,\s*\d+\s*\)", "INTEGER PRIMARY KEY AUTOINCREMENT", RegexOptions.IgnoreCase);
                        parts.Add(raw);
                    }
                }
            // ALTER COLUMN and ADD CONSTRAINT statements add nothing to parts, so they change
            // nothing in the database, unlike SQL Server Compact, which alters the column or adds
            // the key. A batch made only of them gives a null Sql, which the field's comment
            // treats as nothing to run.
            result.Sql = parts.Count == 0 ? null : string.Join(";\n", parts);
            return result;
        }

        static string Generate(TSqlFragment f)
        {
            string s;
            var del = f as DeleteStatement;
            if (del != null)   // the generator writes "DELETE t", SQLite needs "DELETE FROM t"
            {
                var d = del.DeleteSpecification;
                return "DELETE FROM " + Generate(d.Target) + (d.WhereClause == null ? "" : " " + Generate(d.WhereClause));
            }
            generator.GenerateScript(f, out s);
            return s;
        }

        // ---------- the walk: rewrites applied top-down, so every decision sees the original subtrees ----------

        void Walk(TSqlFragment node, Scope scope)
        {
            var qs = node as QuerySpecification;
            if (qs != null) { scope = MakeScope(qs.FromClause, scope); BindNames(qs); NameColumns(qs, scope); }
            var up = node as UpdateSpecification;
            if (up != null)
            {
                scope = MakeScope(up.FromClause, scope);
                AddSource(scope, up.Target, null);
                foreach (var sc in up.SetClauses.OfType<AssignmentSetClause>())
                    if (sc.Column != null && TypeOf(sc.Column, scope) == typeof(DateTime)) FixDate(sc.NewValue);
            }
            var de = node as DeleteSpecification;
            if (de != null) { scope = MakeScope(de.FromClause, scope); AddSource(scope, de.Target, null); }
            if (node is InsertSpecification) FixInsert((InsertSpecification)node);
            var bq = node as BinaryQueryExpression;
            if (bq != null) FixUnion(bq, QueryColumns(bq, scope).Select(c => c.Type).ToList());
            var from = node as FromClause;
            if (from != null && from.TableReferences.Count > 1)   // comma binds weaker than JOIN in T-SQL
                for (int i = 0; i < from.TableReferences.Count; i++)
                    if (from.TableReferences[i] is JoinTableReference)
                        from.TableReferences[i] = new JoinParenthesisTableReference { Join = from.TableReferences[i] };
            var join = node as JoinTableReference;
            if (join != null && join.SecondTableReference is JoinTableReference)   // "A join B join C on x on y"
                join.SecondTableReference = new JoinParenthesisTableReference { Join = join.SecondTableReference };
            var cmp = node as BooleanComparisonExpression;
            if (cmp != null)
            {
                if (TypeOf(cmp.FirstExpression, scope) == typeof(DateTime)) FixDate(cmp.SecondExpression);
                if (TypeOf(cmp.SecondExpression, scope) == typeof(DateTime)) FixDate(cmp.FirstExpression);
            }
            var tern = node as BooleanTernaryExpression;
            if (tern != null && TypeOf(tern.FirstExpression, scope) == typeof(DateTime)) { FixDate(tern.SecondExpression); FixDate(tern.ThirdExpression); }
            var fc = node as FunctionCall;
            if (fc != null) FixFunction(fc);
            if (node is CaseExpression) FixCase((CaseExpression)node, scope);

            foreach (var p in Props(node.GetType()))
            {
                object v = p.GetValue(node, null);
                var child = v as TSqlFragment;
                if (child != null)
                {
                    var repl = Replace(child, scope);
                    if (repl != child && p.CanWrite) p.SetValue(node, repl, null); else repl = child;
                    Walk(repl, scope);
                }
                else if (v is IList && !(v is string))
                {
                    var list = (IList)v;
                    for (int i = 0; i < list.Count; i++)
                    {
                        var item = list[i] as TSqlFragment;
                        if (item == null) continue;
                        var repl = Replace(item, scope);
                        if (repl != item) list[i] = repl;
                        Walk(repl, scope);
                    }
                }
            }
        }

        static IEnumerable<PropertyInfo> Props(Type t)
        {
            PropertyInfo[] ps;
            if (!props.TryGetValue(t, out ps))
            {
                ps = t.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                      .Where(p => p.GetIndexParameters().Length == 0 && p.Name != "ScriptTokenStream"
                               && (typeof(TSqlFragment).IsAssignableFrom(p.PropertyType) || typeof(IEnumerable).IsAssignableFrom(p.PropertyType))
                               && p.PropertyType != typeof(string)).ToArray();
                props[t] = ps;
            }
            return ps;
        }

        // Expression rewrites.
        TSqlFragment Replace(TSqlFragment f, Scope scope)
        {
            var e = f as ScalarExpression;
            if (e == null) return f;
            DataTypeReference dt = null; ScalarExpression arg = null;
            if (e is ConvertCall) { dt = ((ConvertCall)e).DataType; arg = ((ConvertCall)e).Parameter; }
            if (e is CastCall) { dt = ((CastCall)e).DataType; arg = ((CastCall)e).Parameter; }
            if (dt != null)
            {
                Type t = DataType(dt);
                // Only the target type and the argument of CONVERT are kept, so a style argument
                // is ignored. In SQL Server Compact, the style chooses the text format of a date
                // or number.
                if (t == typeof(string)) return Call("TSQLSTR", arg, Str(TypeOf(arg, scope) == typeof(decimal) ? "m" : ""));
                if (t == typeof(DateTime)) return Call("TODATETIME", arg);
                // Converting to money, decimal or numeric becomes a cast to SQLite REAL, a binary
                // floating value, so exact decimal arithmetic and the declared precision and scale
                // are lost, unlike SQL Server Compact.
                if (t == typeof(decimal) || t == typeof(double)) return Cast(arg, SqlDataTypeOption.Real);
                // A cast to bit becomes a cast to integer, so a value such as 5 stays 5. SQL
                // Server Compact's conversion to bit turns any nonzero value into 1.
                if (t == typeof(int) || t == typeof(bool)) return Cast(arg, SqlDataTypeOption.Int);
                return e;
            }
            var bin = e as BinaryExpression;
            if (bin != null && bin.BinaryExpressionType == BinaryExpressionType.Add
                && (TypeOf(bin.FirstExpression, scope) == typeof(string) || TypeOf(bin.SecondExpression, scope) == typeof(string)))
                return Call("TSQLCAT", bin.FirstExpression, bin.SecondExpression);
            var gv = e as GlobalVariableExpression;
            if (gv != null && gv.Name.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase)) return Call("last_insert_rowid");
            return e;
        }

        static FunctionCall Call(string name, params ScalarExpression[] args)
        {
            var fc = new FunctionCall { FunctionName = new Identifier { Value = name } };
            foreach (var a in args) fc.Parameters.Add(a);
            return fc;
        }

        static CastCall Cast(ScalarExpression arg, SqlDataTypeOption type)
        {
            return new CastCall { Parameter = arg, DataType = new SqlDataTypeReference { SqlDataTypeOption = type } };
        }

        static StringLiteral Str(string v) { return new StringLiteral { Value = v }; }

        // Quote the unit of datediff/datepart/dateadd (SQLite would read it as a column); date literals.
        void FixFunction(FunctionCall fc)
        {
            string n = fc.FunctionName.Value.ToLowerInvariant();
            if (n != "datediff" && n != "datepart" && n != "dateadd") return;
            var unit = fc.Parameters.Count > 0 ? fc.Parameters[0] : null;
            if (unit is IdentifierLiteral) fc.Parameters[0] = Str(((IdentifierLiteral)unit).Value.ToLowerInvariant());
            if (unit is ColumnReferenceExpression) fc.Parameters[0] = Str(((ColumnReferenceExpression)unit).MultiPartIdentifier.Identifiers.Last().Value.ToLowerInvariant());
            for (int i = 1; i < fc.Parameters.Count; i++) FixDate(fc.Parameters[i]);
        }

        // A 'M.d.yyyy' / 'M/d/yyyy' literal in a date context becomes 'yyyy-MM-dd 00:00:00'.
        static void FixDate(ScalarExpression e)
        {
            while (e is ParenthesisExpression) e = ((ParenthesisExpression)e).Expression;
            var s = e as StringLiteral;
            if (s == null) return;
            var m = dateLit.Match(s.Value);
            if (!m.Success) return;
            try
            {
                var d = new DateTime(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[1].Value), int.Parse(m.Groups[2].Value));
                s.Value = d.ToString(Values.DateFormat, Globalization.CultureInfo.InvariantCulture);
            }
            catch (ArgumentOutOfRangeException) { }
        }

        // CASE with a datetime branch: '' becomes 1900-01-01 (SQL Server's conversion of '').
        void FixCase(CaseExpression c, Scope scope)
        {
            var branches = Branches(c).ToList();
            if (!branches.Any(b => TypeOf(b, scope) == typeof(DateTime))) return;
            foreach (var b in branches)
            {
                var s = b as StringLiteral;
                if (s != null && s.Value.Trim() == "") s.Value = "1900-01-01 00:00:00";
                else FixDate(b);
            }
        }

        static IEnumerable<ScalarExpression> Branches(CaseExpression c)
        {
            var sc = c as SearchedCaseExpression;
            var simple = c as SimpleCaseExpression;
            var whens = sc != null ? sc.WhenClauses.Cast<WhenClause>() : simple.WhenClauses.Cast<WhenClause>();
            foreach (var w in whens) yield return w.ThenExpression;
            var els = sc != null ? sc.ElseExpression : simple.ElseExpression;
            if (els != null) yield return els;
        }

        // Literals at the date positions of INSERT (cols) VALUES / SELECT.
        void FixInsert(InsertSpecification ins)
        {
            var target = ins.Target as NamedTableReference;
            List<Col> cols;
            if (target == null || !schema.Tables.TryGetValue(target.SchemaObject.BaseIdentifier.Value, out cols)) return;
            var types = ins.Columns.Count == 0 ? cols.Select(c => c.Type).ToList()
                : ins.Columns.Select(c => { var col = cols.FirstOrDefault(x => x.Name.Equals(c.MultiPartIdentifier.Identifiers.Last().Value, StringComparison.OrdinalIgnoreCase)); return col == null ? null : col.Type; }).ToList();
            var values = ins.InsertSource as ValuesInsertSource;
            if (values != null)
                foreach (var row in values.RowValues)
                    for (int i = 0; i < row.ColumnValues.Count && i < types.Count; i++)
                        if (types[i] == typeof(DateTime)) FixDate(row.ColumnValues[i]);
            var sel = ins.InsertSource as SelectInsertSource;
            if (sel != null) FixUnion(sel.Select, types);
        }

        // A date literal in a column that is a date in the union (or insert target).
        static void FixUnion(QueryExpression q, List<Type> types)
        {
            while (q is QueryParenthesisExpression) q = ((QueryParenthesisExpression)q).QueryExpression;
            var b = q as BinaryQueryExpression;
            if (b != null) { FixUnion(b.FirstQueryExpression, types); FixUnion(b.SecondQueryExpression, types); return; }
            var qs = q as QuerySpecification;
            if (qs == null) return;
            for (int i = 0; i < qs.SelectElements.Count && i < types.Count; i++)
            {
                var se = qs.SelectElements[i] as SelectScalarExpression;
                if (se != null && types[i] == typeof(DateTime)) FixDate(se.Expression);
            }
        }

        // An unqualified GROUP BY / ORDER BY name that is a "T.name" item of the select list
        // is bound to that item (SQL Server did; SQLite reports it ambiguous).
        static void BindNames(QuerySpecification qs)
        {
            if (qs.GroupByClause != null)
                foreach (var g in qs.GroupByClause.GroupingSpecifications.OfType<ExpressionGroupingSpecification>())
                    g.Expression = BindName(qs, g.Expression);
            if (qs.OrderByClause != null)
                foreach (var o in qs.OrderByClause.OrderByElements) o.Expression = BindName(qs, o.Expression);
        }

        static ScalarExpression BindName(QuerySpecification qs, ScalarExpression e)
        {
            var c = e as ColumnReferenceExpression;
            if (c == null || c.MultiPartIdentifier == null || c.MultiPartIdentifier.Identifiers.Count != 1) return e;
            string name = c.MultiPartIdentifier.Identifiers[0].Value;
            foreach (var se in qs.SelectElements.OfType<SelectScalarExpression>())
            {
                var item = se.Expression as ColumnReferenceExpression;
                if (item == null || item.MultiPartIdentifier == null || item.MultiPartIdentifier.Identifiers.Count < 2) continue;
                string output = se.ColumnName != null ? se.ColumnName.Value : item.MultiPartIdentifier.Identifiers.Last().Value;
                if (output.Equals(name, StringComparison.OrdinalIgnoreCase))
                    return new ColumnReferenceExpression { ColumnType = ColumnType.Regular, MultiPartIdentifier = item.MultiPartIdentifier };
            }
            return e;
        }

        // SQLite names a column of a parenthesised join "Account:1"; SQL CE gave the column's name.
        void NameColumns(QuerySpecification qs, Scope scope)
        {
            foreach (var se in qs.SelectElements.OfType<SelectScalarExpression>())
            {
                var c = se.Expression as ColumnReferenceExpression;
                if (se.ColumnName != null || c == null || c.MultiPartIdentifier == null || c.MultiPartIdentifier.Identifiers.Count < 2) continue;
                string name = c.MultiPartIdentifier.Identifiers.Last().Value;
                string qual = c.MultiPartIdentifier.Identifiers[c.MultiPartIdentifier.Identifiers.Count - 2].Value;
                foreach (var src in scope.Sources.Where(x => x.Key.Equals(qual, StringComparison.OrdinalIgnoreCase)))
                    foreach (var col in src.Value.Where(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase))) name = col.Name;
                se.ColumnName = new IdentifierOrValueExpression { Identifier = new Identifier { Value = name, QuoteType = QuoteType.SquareBracket } };
            }
        }

        // "select rate from rate where ... and mydate<='d'" read as the first row = the latest rate.
        void LatestFirst(SelectStatement sel)
        {
            var qs = sel.QueryExpression as QuerySpecification;
            if (qs == null || qs.OrderByClause != null || qs.WhereClause == null || qs.FromClause == null
                || qs.FromClause.TableReferences.Count != 1 || !(qs.FromClause.TableReferences[0] is NamedTableReference)) return;
            var scope = MakeScope(qs.FromClause, null);
            var col = DateUpperBound(qs.WhereClause.SearchCondition, scope);
            if (col == null) return;
            // The statement gains an ORDER BY on the date column, descending, that the caller
            // never wrote, so the first row returned is the one with the latest date. SQL Server
            // Compact gives no order for a query without ORDER BY.
            qs.OrderByClause = new OrderByClause();
            qs.OrderByClause.OrderByElements.Add(new ExpressionWithSortOrder { Expression = col, SortOrder = SortOrder.Descending });
        }

        ColumnReferenceExpression DateUpperBound(BooleanExpression b, Scope scope)
        {
            if (b is BooleanParenthesisExpression) return DateUpperBound(((BooleanParenthesisExpression)b).Expression, scope);
            var bb = b as BooleanBinaryExpression;
            if (bb != null && bb.BinaryExpressionType == BooleanBinaryExpressionType.And)
                return DateUpperBound(bb.FirstExpression, scope) ?? DateUpperBound(bb.SecondExpression, scope);
            var cmp = b as BooleanComparisonExpression;
            if (cmp == null || (cmp.ComparisonType != BooleanComparisonType.LessThanOrEqualTo && cmp.ComparisonType != BooleanComparisonType.LessThan)) return null;
            var c = cmp.FirstExpression as ColumnReferenceExpression;
            return c != null && TypeOf(c, scope) == typeof(DateTime) ? c : null;
        }

        // ---------- scopes and types ----------

        Scope MakeScope(FromClause from, Scope parent)
        {
            var s = new Scope { Parent = parent };
            if (from != null) foreach (var t in from.TableReferences) AddSource(s, t, parent);
            return s;
        }

        void AddSource(Scope s, TableReference t, Scope outer)
        {
            var named = t as NamedTableReference;
            if (named != null)
            {
                string table = named.SchemaObject.BaseIdentifier.Value;
                List<Col> cols;
                if (!schema.Tables.TryGetValue(table, out cols)) cols = new List<Col>();
                s.Sources.Add(new KeyValuePair<string, List<Col>>(named.Alias != null ? named.Alias.Value : table, cols));
            }
            else if (t is JoinParenthesisTableReference) AddSource(s, ((JoinParenthesisTableReference)t).Join, outer);
            else if (t is JoinTableReference)
            {
                AddSource(s, ((JoinTableReference)t).FirstTableReference, outer);
                AddSource(s, ((JoinTableReference)t).SecondTableReference, outer);
            }
            else if (t is QueryDerivedTable)
            {
                var d = (QueryDerivedTable)t;
                s.Sources.Add(new KeyValuePair<string, List<Col>>(d.Alias != null ? d.Alias.Value : "", QueryColumns(d.QueryExpression, outer)));
            }
        }

        // Output columns of a query: names and .NET types (SQL Server's type precedence across a UNION).
        List<Col> QueryColumns(QueryExpression q, Scope outer)
        {
            if (q is QueryParenthesisExpression) return QueryColumns(((QueryParenthesisExpression)q).QueryExpression, outer);
            var b = q as BinaryQueryExpression;
            if (b != null)
            {
                var first = QueryColumns(b.FirstQueryExpression, outer);
                var second = QueryColumns(b.SecondQueryExpression, outer);
                for (int i = 0; i < first.Count && i < second.Count; i++) first[i].Type = Wider(first[i].Type, second[i].Type);
                return first;
            }
            var qs = (QuerySpecification)q;
            var scope = MakeScope(qs.FromClause, outer);
            var result = new List<Col>();
            foreach (var el in qs.SelectElements)
            {
                var star = el as SelectStarExpression;
                var se = el as SelectScalarExpression;
                if (star != null)
                {
                    string qual = star.Qualifier == null ? null : star.Qualifier.Identifiers.Last().Value;
                    foreach (var src in scope.Sources)
                        if (qual == null || src.Key.Equals(qual, StringComparison.OrdinalIgnoreCase))
                            result.AddRange(src.Value.Select(c => new Col(c.Name, c.Type)));
                }
                else if (se != null)
                {
                    var cr = se.Expression as ColumnReferenceExpression;
                    string name = se.ColumnName != null ? se.ColumnName.Value
                        : cr != null && cr.MultiPartIdentifier != null ? cr.MultiPartIdentifier.Identifiers.Last().Value : "";
                    result.Add(new Col(name, TypeOf(se.Expression, scope)));
                }
                else result.Add(new Col("", null));
            }
            return result;
        }

        static int Rank(Type t)
        {
            if (t == null) return 0;
            if (t == typeof(string)) return 1;
            if (t == typeof(bool)) return 2;
            if (t == typeof(int)) return 3;
            if (t == typeof(long)) return 4;
            if (t == typeof(decimal)) return 5;
            if (t == typeof(double)) return 6;
            return 7;   // DateTime
        }

        static Type Wider(Type a, Type b) { return Rank(a) >= Rank(b) ? a : b; }

        static Type DataType(DataTypeReference dt)
        {
            var sdt = dt as SqlDataTypeReference;
            if (sdt == null) return Schema.FromDecl(dt.Name == null ? "" : dt.Name.BaseIdentifier.Value);
            switch (sdt.SqlDataTypeOption)
            {
                case SqlDataTypeOption.Money: case SqlDataTypeOption.SmallMoney: case SqlDataTypeOption.Decimal: case SqlDataTypeOption.Numeric: return typeof(decimal);
                case SqlDataTypeOption.Float: case SqlDataTypeOption.Real: return typeof(double);
                case SqlDataTypeOption.Bit: return typeof(bool);
                case SqlDataTypeOption.Int: case SqlDataTypeOption.SmallInt: case SqlDataTypeOption.TinyInt: return typeof(int);
                case SqlDataTypeOption.BigInt: return typeof(long);
                case SqlDataTypeOption.DateTime: case SqlDataTypeOption.SmallDateTime: case SqlDataTypeOption.Date: case SqlDataTypeOption.DateTime2: return typeof(DateTime);
                case SqlDataTypeOption.NVarChar: case SqlDataTypeOption.VarChar: case SqlDataTypeOption.NChar: case SqlDataTypeOption.Char: case SqlDataTypeOption.NText: case SqlDataTypeOption.Text: return typeof(string);
            }
            return null;
        }

        Type TypeOf(ScalarExpression e, Scope scope)
        {
            if (e == null) return null;
            var cr = e as ColumnReferenceExpression;
            if (cr != null) return TypeOfColumn(cr, scope);
            if (e is IntegerLiteral) return typeof(int);
            if (e is NumericLiteral || e is MoneyLiteral) return typeof(decimal);
            if (e is RealLiteral) return typeof(double);
            if (e is StringLiteral) return typeof(string);
            if (e is ParenthesisExpression) return TypeOf(((ParenthesisExpression)e).Expression, scope);
            if (e is UnaryExpression) return TypeOf(((UnaryExpression)e).Expression, scope);
            if (e is ConvertCall) return DataType(((ConvertCall)e).DataType);
            if (e is CastCall) return DataType(((CastCall)e).DataType);
            if (e is ScalarSubquery) { var c = QueryColumns(((ScalarSubquery)e).QueryExpression, scope); return c.Count > 0 ? c[0].Type : null; }
            if (e is CaseExpression) return Branches((CaseExpression)e).Select(b => TypeOf(b, scope)).Aggregate((Type)null, Wider);
            if (e is CoalesceExpression) return ((CoalesceExpression)e).Expressions.Select(x => TypeOf(x, scope)).FirstOrDefault(t => t != null);
            if (e is GlobalVariableExpression) return typeof(int);
            var bin = e as BinaryExpression;
            if (bin != null)
            {
                Type a = TypeOf(bin.FirstExpression, scope), b = TypeOf(bin.SecondExpression, scope);
                if (bin.BinaryExpressionType == BinaryExpressionType.Add && (a == typeof(string) || b == typeof(string))) return typeof(string);
                if (a == typeof(string)) a = null;
                if (b == typeof(string)) b = null;
                return Wider(a, b);
            }
            var fc = e as FunctionCall;
            if (fc != null)
            {
                Type arg = fc.Parameters.Count > 0 ? TypeOf(fc.Parameters[0], scope) : null;
                switch (fc.FunctionName.Value.ToLowerInvariant())
                {
                    case "count": case "datediff": case "datepart": case "last_insert_rowid": return typeof(int);
                    case "sum": case "min": case "max": case "avg": case "abs": case "round": case "isnull": return arg == typeof(bool) ? typeof(int) : arg;
                    case "getdate": case "dateadd": case "todatetime": return typeof(DateTime);
                    case "tsqlstr": case "tsqlcat": case "substring": case "upper": case "lower": case "ltrim": case "rtrim": return typeof(string);
                    case "len": return typeof(int);
                }
            }
            return null;
        }

        Type TypeOfColumn(ColumnReferenceExpression c, Scope scope)
        {
            if (c.MultiPartIdentifier == null) return null;
            var ids = c.MultiPartIdentifier.Identifiers;
            string name = ids[ids.Count - 1].Value;
            string qual = ids.Count > 1 ? ids[ids.Count - 2].Value : null;
            for (var s = scope; s != null; s = s.Parent)
                foreach (var src in s.Sources)
                {
                    if (qual != null && !src.Key.Equals(qual, StringComparison.OrdinalIgnoreCase)) continue;
                    var col = src.Value.FirstOrDefault(x => x.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
                    if (col != null) return col.Type;
                }
            Type t;
            return schema.ByName.TryGetValue(name, out t) ? t : null;
        }
    }
}

// The project's own data layer (namespace DAO): rows, tables and collections kept in memory.
// Fixed rows come from Resources/<Table>.csv (header line = column names); rows that the game
// saves live beside them and go to the save slot file through Db.Write/Db.Read.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace DAO
{
    /// <summary>A row of any table: the columns are the public fields of the derived class.</summary>
    public abstract class Row
    {
        internal Row CloneRow() { return (Row)MemberwiseClone(); }

        /// <summary>Inserts the row (Id 0 gets the next id) or replaces the stored row of the same Id.</summary>
        public void Save() { Db.Of(GetType()).Upsert(this); }

        public void Delete() { Db.Of(GetType()).Remove(Db.Of(GetType()).GetId(this)); }
    }

    /// <summary>Base of row class T: the table's static accessors, reachable as T.getByid, DAOExcel.T.getByid...</summary>
    public abstract class Table<T> : Row where T : Row, new()
    {
        public delegate void UpdateFunction(T o);

        static TableData Data { get { return Db.Of(typeof(T)); } }

        public static T getByid(long id)
        {
            Row r = Data.Find(id);
            return r == null ? null : (T)r.CloneRow();
        }

        public static List<T> FillData(Predicate<T> where, Comparison<T> order = null, int limit = -1, bool random = false)
        {
            List<T> list = new List<T>();
            foreach (T r in Matching(where)) list.Add((T)r.CloneRow());
            if (random) list.Shuffle();
            else if (order != null) list.Sort(order);
            if (limit > 0 && list.Count > limit) list.RemoveRange(limit, list.Count - limit);
            return list;
        }

        public static List<T> fill() { return FillData(null); }

        public static void UpdateData(UpdateFunction set, Predicate<T> where)
        {
            foreach (T r in Matching(where)) set(r);
            Data.dirty = true;
        }

        public static void DeleteData(Predicate<T> where)
        {
            Data.rows.RemoveAll(r => where == null || where((T)r));
            Data.dirty = true;
        }

        public static List<long> GetIdsList(Predicate<T> where)
        {
            List<long> ids = new List<long>();
            foreach (T r in Matching(where)) ids.Add(Data.GetId(r));
            return ids;
        }

        /// <summary>The stored rows (not copies) matching where (null = all).</summary>
        static IEnumerable<T> Matching(Predicate<T> where)
        {
            foreach (Row r in Data.rows)
                if (where == null || where((T)r)) yield return (T)r;
        }
    }

    /// <summary>Collection of a table's rows ("Friend_datas"): a List filled from the table.</summary>
    public class Rows<T> : List<T> where T : Row, new()
    {
        public Rows() { }
        public Rows(int capacity) : base(capacity) { }

        /// <summary>Replaces the contents with the rows matching where (null = all), sorted by order,
        /// at most limit of them (limit &lt;= 0 = all), in random order when random is set.</summary>
        public void FillData(Predicate<T> where = null, Comparison<T> order = null, int limit = -1, bool random = false)
        {
            Clear();
            AddRange(Table<T>.FillData(where, order, limit, random));
        }

        public void GetAll() { FillData(null); }
    }

    /// <summary>The rows of one table and how to read and write its columns.</summary>
    public class TableData
    {
        public readonly Type type;
        public readonly FieldInfo[] columns;
        readonly FieldInfo idField;
        public List<Row> rows = new List<Row>();
        public bool dirty;

        public TableData(Type t)
        {
            type = t;
            columns = t.GetFields(BindingFlags.Public | BindingFlags.Instance);
            idField = t.GetField("Id");
        }

        public long GetId(Row r) { return Convert.ToInt64(idField.GetValue(r), CultureInfo.InvariantCulture); }

        public Row Find(long id)
        {
            foreach (Row r in rows)
                if (GetId(r) == id) return r;
            return null;
        }

        public void Upsert(Row row)
        {
            long id = GetId(row);
            if (id == 0)
            {
                long max = 0;
                foreach (Row r in rows) max = Math.Max(max, GetId(r));
                idField.SetValue(row, Convert.ChangeType(max + 1, idField.FieldType));
                id = max + 1;
            }
            int i = rows.FindIndex(r => GetId(r) == id);
            if (i >= 0) rows[i] = row.CloneRow(); else rows.Add(row.CloneRow());
            dirty = true;
        }

        public void Remove(long id)
        {
            rows.RemoveAll(r => GetId(r) == id);
            dirty = true;
        }

        /// <summary>Reads CSV lines (header first) into rows; a missing Id column numbers the rows 1, 2...</summary>
        public void Read(List<string[]> lines)
        {
            rows.Clear();
            if (lines.Count == 0) return;
            FieldInfo[] map = Array.ConvertAll(lines[0], h => type.GetField(h.Trim()));
            for (int l = 1; l < lines.Count; l++)
            {
                Row r = (Row)Activator.CreateInstance(type);
                for (int c = 0; c < map.Length && c < lines[l].Length; c++)
                    if (map[c] != null) map[c].SetValue(r, Parse(lines[l][c], map[c].FieldType));
                if (GetId(r) == 0) idField.SetValue(r, Convert.ChangeType(l, idField.FieldType));
                rows.Add(r);
            }
        }

        public void Write(StringBuilder sb)
        {
            sb.Append(Csv.Line(Array.ConvertAll(columns, f => f.Name)));
            foreach (Row r in rows)
                sb.Append(Csv.Line(Array.ConvertAll(columns, f => Format(f.GetValue(r)))));
        }

        static object Parse(string s, Type t)
        {
            if (t == typeof(string)) return s;
            if (string.IsNullOrEmpty(s)) return Activator.CreateInstance(t);
            if (t.IsEnum) return Enum.Parse(t, s, true);
            return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
        }

        static string Format(object v)
        {
            return v == null ? "" : Convert.ToString(v, CultureInfo.InvariantCulture);
        }
    }

    /// <summary>All tables of the game, found by reflection (each row class derives from Table of itself).</summary>
    public static class Db
    {
        static Dictionary<Type, TableData> tables;

        public static TableData Of(Type t)
        {
            if (tables == null) LoadFixed();
            return tables[t];
        }

        /// <summary>Forgets every row and loads the fixed data from Resources/&lt;Table&gt;.csv.</summary>
        public static void LoadFixed()
        {
            tables = new Dictionary<Type, TableData>();
            foreach (Type t in typeof(Row).Assembly.GetTypes())
            {
                if (t.IsAbstract || t.BaseType == null || !t.BaseType.IsGenericType || t.BaseType.GetGenericArguments()[0] != t) continue;
                TableData td = new TableData(t);
                tables[t] = td;
                UnityEngine.TextAsset csv = UnityEngine.Resources.Load<UnityEngine.TextAsset>(t.Name);
                if (csv != null && !string.IsNullOrEmpty(csv.text)) td.Read(Csv.Parse(csv.text));
            }
        }

        /// <summary>Writes every table changed since the fixed data was loaded.</summary>
        public static void Write(StringBuilder sb)
        {
            if (tables == null) LoadFixed();
            foreach (TableData td in tables.Values)
            {
                if (!td.dirty) continue;
                sb.Append("@table ").Append(td.type.Name).Append('\n');
                td.Write(sb);
            }
        }

        /// <summary>Starts from the fixed data and replaces each table found in the text.</summary>
        public static void Read(string text)
        {
            LoadFixed();
            List<string[]> lines = Csv.Parse(text);
            TableData current = null;
            List<string[]> block = new List<string[]>();
            for (int i = 0; i <= lines.Count; i++)
            {
                if (i == lines.Count || (lines[i].Length > 0 && lines[i][0].StartsWith("@table ")))
                {
                    if (current != null) { current.Read(block); current.dirty = true; }
                    current = null;
                    block.Clear();
                    if (i == lines.Count) break;
                    string name = lines[i][0].Substring(7).Trim();
                    foreach (TableData td in tables.Values)
                        if (td.type.Name == name) current = td;
                }
                else if (current != null) block.Add(lines[i]);
            }
        }
    }

    /// <summary>Comma-separated values: quotes around fields holding commas, quotes or line breaks.</summary>
    public static class Csv
    {
        public static string Line(string[] fields)
        {
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < fields.Length; i++)
            {
                if (i > 0) sb.Append(',');
                string f = fields[i] ?? "";
                if (f.IndexOfAny(new[] { ',', '"', '\n', '\r' }) >= 0) sb.Append('"').Append(f.Replace("\"", "\"\"")).Append('"');
                else sb.Append(f);
            }
            return sb.Append('\n').ToString();
        }

        public static List<string[]> Parse(string text)
        {
            List<string[]> lines = new List<string[]>();
            List<string> fields = new List<string>();
            StringBuilder f = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') f.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { f.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') { quoted = true; any = true; }
                else if (c == ',') { fields.Add(f.ToString()); f.Clear(); any = true; }
                else if (c == '\n' || c == '\r')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    if (any || f.Length > 0) { fields.Add(f.ToString()); lines.Add(fields.ToArray()); }
                    fields.Clear(); f.Clear(); any = false;
                }
                else { f.Append(c); any = true; }
            }
            if (any || f.Length > 0) { fields.Add(f.ToString()); lines.Add(fields.ToArray()); }
            return lines;
        }
    }
}

// Stands in for DevExpress XPO: sessions, units of work, persistent objects, collections and data layers
// over a SQLite file through Mono.Data.Sqlite. One table per persistent class (its name), one column per
// public settable property; every value goes in as a SQL parameter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using DevExpress.Data.Filtering;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Exceptions;
using DevExpress.Xpo.Metadata;
using Mono.Data.Sqlite;

namespace DevExpress.Xpo
{
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class KeyAttribute : Attribute { }

    public abstract class XPLiteObject
    {
        protected XPLiteObject(Session session) { Session = session; }
        [Browsable(false)]
        public Session Session { get; }
        public void Save() => Session.Save(this);
        public void Delete() => Session.Delete(this);
    }

    /// <summary>Without a data layer of its own it works on XpoDefault.DataLayer. Save and Delete write at once.</summary>
    public class Session : Component, ISupportInitialize
    {
        readonly IDataLayer layer;
        public Session() { }
        public Session(IDataLayer layer) { this.layer = layer; }
        public Session(IContainer container) { container.Add(this); }
        public IDataLayer DataLayer => layer ?? XpoDefault.DataLayer ?? throw new InvalidOperationException("XpoDefault.DataLayer is not set");
        /// <summary>
        /// Any data layer other than ThreadSafeDataLayer fails this cast with InvalidCastException,
        /// whereas XPO sessions accept any IDataLayer.
        /// </summary>
        internal ThreadSafeDataLayer Layer => (ThreadSafeDataLayer)DataLayer;

        /// <summary>
        /// Each call builds new objects from the rows it reads, so two lookups of one key give two
        /// instances; an XPO session caches loaded objects and returns the same instance.
        /// </summary>
        public T FindObject<T>(CriteriaOperator criteria) => (T)Layer.Load(this, typeof(T), criteria, null, 1).FirstOrDefault();
        public T GetObjectByKey<T>(object key) => FindObject<T>(CriteriaOperator.Parse("[" + ThreadSafeDataLayer.Key(typeof(T)).Name + "]=?", key));
        public object Evaluate(Type objType, CriteriaOperator expression, CriteriaOperator criteria) => Layer.Evaluate(objType, expression, criteria);
        public void UpdateSchema(params Assembly[] assemblies) => Layer.UpdateSchema(assemblies);
        public void CreateObjectTypeRecords() => Layer.CreateObjectTypeRecords();
        internal virtual void Save(object o) => Layer.Write(new[] { o }, new object[0]);
        internal virtual void Delete(object o) => Layer.Write(new object[0], new[] { o });
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    /// <summary>Save and Delete wait for CommitChanges, which writes them in one transaction.</summary>
    public class UnitOfWork : Session
    {
        readonly List<object> saved = new List<object>(), deleted = new List<object>();
        public UnitOfWork(IDataLayer layer) : base(layer) { }
        internal override void Save(object o) { if (!saved.Contains(o)) saved.Add(o); }
        internal override void Delete(object o) { saved.Remove(o); deleted.Add(o); }
        public void CommitChanges()
        {
            Layer.Write(saved, deleted);
            saved.Clear();
            deleted.Clear();
        }
    }

    /// <summary>Binds as a list of ObjectType rows, loaded on first use and again on Reload.</summary>
    public class XPCollection : Component, ISupportInitialize, IListSource
    {
        IList rows;
        public XPCollection() { }
        public XPCollection(IContainer container) { container.Add(this); }
        public Type ObjectType { get; set; }
        public Session Session { get; set; }
        public List<SortProperty> Sorting { get; } = new List<SortProperty>();

        public void Reload()
        {
            if (rows == null)
                return;
            rows.Clear();
            foreach (object o in Session.Layer.Load(Session, ObjectType, null, Sorting, 0))
                rows.Add(o);
        }

        bool IListSource.ContainsListCollection => false;
        IList IListSource.GetList()
        {
            if (rows == null)
            {
                rows = (IList)Activator.CreateInstance(typeof(BindingList<>).MakeGenericType(ObjectType));
                Reload();
            }
            return rows;
        }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }

    public class SortProperty
    {
        public SortProperty(string propertyName, SortingDirection direction) { PropertyName = propertyName; Direction = direction; }
        public string PropertyName { get; }
        public SortingDirection Direction { get; }
    }

    public static class XpoDefault
    {
        public static IDataLayer DataLayer { get; set; }
        public static Session Session { get; set; }
        /// <summary>
        /// Every connection string gets the SQLite provider here; XPO chooses the provider from the
        /// XpoProvider key of the string.
        /// </summary>
        public static IDataStore GetConnectionProvider(string connectionString, AutoCreateOption autoCreateOption) => new SQLiteConnectionProvider(connectionString, autoCreateOption);
        public static IDataLayer GetDataLayer(string connectionString, AutoCreateOption autoCreateOption) => new ThreadSafeDataLayer(new ReflectionDictionary(), GetConnectionProvider(connectionString, autoCreateOption));
    }

    public interface IDataLayer : IDisposable { }

    /// <summary>Runs one operation at a time, each on its own connection.</summary>
    public class ThreadSafeDataLayer : IDataLayer
    {
        readonly SQLiteConnectionProvider store;
        public ThreadSafeDataLayer(XPDictionary dictionary, IDataStore provider) { Dictionary = dictionary; store = (SQLiteConnectionProvider)provider; }
        public XPDictionary Dictionary { get; }
        public void Dispose() { }

        internal static PropertyInfo[] Props(Type t) => t.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanWrite).ToArray();
        internal static PropertyInfo Key(Type t) => Props(t).Single(p => p.IsDefined(typeof(KeyAttribute)));
        static string Q(string name) => "[" + name + "]";
        static object ToDb(object v) => v is Guid g ? g.ToString() : v is DateTime d ? d.Ticks : v is bool b ? (b ? 1L : 0L) : v ?? DBNull.Value;
        static object FromDb(object v, Type t) => v is DBNull ? (t.IsValueType ? Activator.CreateInstance(t) : null)
            : t == typeof(Guid) ? new Guid((string)v) : t == typeof(DateTime) ? new DateTime((long)v) : t == typeof(byte[]) ? v : Convert.ChangeType(v, t);

        T Run<T>(Func<SqliteConnection, T> f)
        {
            lock (this)
                using (SqliteConnection c = store.Open())
                    return f(c);
        }

        static SqliteCommand Command(SqliteConnection c, string sql, IEnumerable<object> values)
        {
            var cmd = new SqliteCommand(sql, c);
            foreach (object v in values)
                cmd.Parameters.Add(new SqliteParameter { Value = ToDb(v) });
            return cmd;
        }

        static int Exec(SqliteConnection c, string sql, params object[] values)
        {
            using (SqliteCommand cmd = Command(c, sql, values))
                return cmd.ExecuteNonQuery();
        }

        static SqliteCommand Select(SqliteConnection c, string what, IEnumerable<object> values, Type t, CriteriaOperator criteria) =>
            Command(c, "SELECT " + what + " FROM " + Q(t.Name) + (criteria == null ? "" : " WHERE " + criteria.Sql), values.Concat(criteria?.Values ?? new List<object>()));

        /// <summary>Creates the table or the columns it lacks, where the store may; elsewhere a lack is a SchemaCorrectionNeededException.</summary>
        void Check(SqliteConnection c, Type t)
        {
            if (!Dictionary.Classes.Contains(t))
                Dictionary.Classes.Add(t);
            var have = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var cmd = new SqliteCommand("PRAGMA table_info(" + Q(t.Name) + ")", c))
            using (SqliteDataReader r = cmd.ExecuteReader())
                while (r.Read())
                    have.Add((string)r["name"]);
            List<PropertyInfo> missing = Props(t).Where(p => !have.Contains(p.Name)).ToList();
            if (missing.Count == 0)
                return;
            // Here None and SchemaAlreadyExists both throw when a table or column is missing;
            // under SchemaAlreadyExists, XPO skips the schema check.
            if (store.AutoCreateOption != AutoCreateOption.DatabaseAndSchema)
                throw new SchemaCorrectionNeededException(have.Count == 0 ? "Table " + t.Name + " does not exist"
                    : "Table " + t.Name + " lacks " + string.Join(", ", missing.Select(p => p.Name)));
            Func<PropertyInfo, string> column = p => Q(p.Name) + (p.PropertyType == typeof(byte[]) ? " BLOB" : p.PropertyType == typeof(string) || p.PropertyType == typeof(Guid) ? " TEXT" : " INTEGER");
            if (have.Count == 0)
                Exec(c, "CREATE TABLE " + Q(t.Name) + " (" + string.Join(", ", missing.Select(p => column(p) + (p == Key(t) ? " PRIMARY KEY" : ""))) + ")");
            else
                foreach (PropertyInfo p in missing)
                    Exec(c, "ALTER TABLE " + Q(t.Name) + " ADD COLUMN " + column(p));
        }

        internal List<object> Load(Session s, Type t, CriteriaOperator criteria, IEnumerable<SortProperty> sorting, int top) => Run(c =>
        {
            Check(c, t);
            PropertyInfo[] props = Props(t);
            var list = new List<object>();
            using (SqliteCommand cmd = Select(c, string.Join(", ", props.Select(p => Q(p.Name))), new object[0], t, criteria))
            {
                if (sorting != null && sorting.Any())
                    cmd.CommandText += " ORDER BY " + string.Join(", ", sorting.Select(x => Q(x.PropertyName.Trim('[', ']')) + (x.Direction == SortingDirection.Descending ? " DESC" : "")));
                if (top > 0)
                    cmd.CommandText += " LIMIT " + top;
                using (SqliteDataReader r = cmd.ExecuteReader())
                    while (r.Read())
                    {
                        object o = Activator.CreateInstance(t, s);
                        for (int i = 0; i < props.Length; i++)
                            props[i].SetValue(o, FromDb(r.GetValue(i), props[i].PropertyType));
                        list.Add(o);
                    }
            }
            return list;
        });

        internal object Evaluate(Type t, CriteriaOperator expression, CriteriaOperator criteria) => Run(c =>
        {
            Check(c, t);
            using (SqliteCommand cmd = Select(c, expression.Sql, expression.Values, t, criteria))
            {
                object r = cmd.ExecuteScalar();
                return r is long n ? (int)n : r is DBNull ? null : r;
            }
        });

        internal void Write(IEnumerable<object> saved, IEnumerable<object> deleted) => Run(c =>
        {
            using (SqliteTransaction tx = c.BeginTransaction())
            {
                foreach (object o in deleted)
                {
                    Check(c, o.GetType());
                    PropertyInfo k = Key(o.GetType());
                    Exec(c, "DELETE FROM " + Q(o.GetType().Name) + " WHERE " + Q(k.Name) + "=?", k.GetValue(o));
                }
                foreach (object o in saved)
                {
                    Check(c, o.GetType());
                    PropertyInfo[] props = Props(o.GetType());
                    Exec(c, "INSERT OR REPLACE INTO " + Q(o.GetType().Name) + " (" + string.Join(", ", props.Select(p => Q(p.Name))) + ") VALUES ("
                        + string.Join(", ", props.Select(p => "?")) + ")", props.Select(p => p.GetValue(o)).ToArray());
                }
                tx.Commit();
            }
            return 0;
        });

        internal void UpdateSchema(Assembly[] assemblies) => Run(c =>
        {
            Dictionary.CollectClassInfos(assemblies);
            foreach (Type t in Dictionary.Classes.Where(t => assemblies.Contains(t.Assembly)).ToList())
                Check(c, t);
            return 0;
        });

        /// <summary>One XPObjectType row (type and assembly name) for each persistent class the layer knows.</summary>
        internal void CreateObjectTypeRecords() => Run(c =>
        {
            if (store.AutoCreateOption == AutoCreateOption.DatabaseAndSchema)
                Exec(c, "CREATE TABLE IF NOT EXISTS [XPObjectType] ([OID] INTEGER PRIMARY KEY AUTOINCREMENT, [TypeName] TEXT UNIQUE, [AssemblyName] TEXT)");
            foreach (Type t in Dictionary.Classes)
                Exec(c, "INSERT OR IGNORE INTO [XPObjectType] ([TypeName], [AssemblyName]) VALUES (?, ?)", t.FullName, t.Assembly.GetName().Name);
            return 0;
        });
    }
}

namespace DevExpress.Xpo.Metadata
{
    public abstract class XPDictionary
    {
        internal readonly List<Type> Classes = new List<Type>();

        public void CollectClassInfos(params Assembly[] assemblies)
        {
            foreach (Type t in assemblies.SelectMany(a => a.GetTypes()))
                if (typeof(XPLiteObject).IsAssignableFrom(t) && !t.IsAbstract && !Classes.Contains(t))
                    Classes.Add(t);
        }
    }

    public class ReflectionDictionary : XPDictionary { }
}

namespace DevExpress.Xpo.DB
{
    public enum AutoCreateOption { DatabaseAndSchema, None, SchemaAlreadyExists }
    public enum SortingDirection { Ascending, Descending }

    public interface IDataStore
    {
        AutoCreateOption AutoCreateOption { get; }
    }

    /// <summary>Under DatabaseAndSchema the file is made when missing; under the other options a missing file is a missing schema.</summary>
    public class SQLiteConnectionProvider : IDataStore
    {
        readonly string connectionString, path;
        internal SQLiteConnectionProvider(string connectionString, AutoCreateOption autoCreateOption)
        {
            this.connectionString = connectionString;
            path = (string)new DbConnectionStringBuilder { ConnectionString = connectionString }["Data Source"];
            AutoCreateOption = autoCreateOption;
        }
        public AutoCreateOption AutoCreateOption { get; }
        /// <summary>
        /// The string holds only Data Source, without the XpoProvider key that XPO's provider
        /// classes put into the strings they build.
        /// </summary>
        public static string GetConnectionString(string database) => new DbConnectionStringBuilder { ["Data Source"] = database }.ConnectionString;

        internal SqliteConnection Open()
        {
            if (AutoCreateOption != AutoCreateOption.DatabaseAndSchema && !File.Exists(path))
                throw new SchemaCorrectionNeededException("Database file " + path + " does not exist");
            var c = new SqliteConnection(connectionString);
            c.Open();
            return c;
        }
    }
}

namespace DevExpress.Xpo.DB.Exceptions
{
    public class SchemaCorrectionNeededException : Exception
    {
        public SchemaCorrectionNeededException(string message) : base(message) { }
    }
}

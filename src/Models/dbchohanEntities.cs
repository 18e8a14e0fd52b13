/*
 * Entity Framework context over SQLite exposing the property, user and page sets, and binding two
 * SQL functions that the provider's generated queries call.
 */
using System.Data.Entity;
using System.Data.SQLite;

namespace obtavex.Models
{
    public class dbchohanEntities : DbContext
    {
        // The EF6 provider's SQL calls last_rows_affected() and CHARINDEX(), which plain SQLite lacks: bind them on each opened connection.
        static dbchohanEntities()
        {
            // The static constructor runs once, so this handler is attached once and then reacts
            // to every SQLiteConnection in the app domain.
            SQLiteConnection.Changed += (s, e) =>
            {
                var c = s as SQLiteConnection;
                if (c == null || e.EventType != SQLiteConnectionEventType.Opened) return;
                c.BindFunction(new SQLiteFunctionAttribute("last_rows_affected", 0, FunctionType.Scalar), new SQLiteInvokeDelegate((n, a) => c.Changes), null);
                // Returns the 1-based position of the first argument in the second, or 0 when
                // absent: CHARINDEX('b','abc') gives IndexOf 1, so 2; non-string arguments give
                // null.
                c.BindFunction(new SQLiteFunctionAttribute("CHARINDEX", 2, FunctionType.Scalar), new SQLiteInvokeDelegate((n, a) =>
                    a[0] is string && a[1] is string ? ((string)a[1]).IndexOf((string)a[0]) + 1 : (object)null), null);
            };
        }

        /// <summary>
        /// The connection string is read by name from the configuration file.
        /// </summary>
        public dbchohanEntities() : base("name=dbchohanEntities") { }

        public DbSet<property> properties { get; set; }
        public DbSet<user> users { get; set; }
        public DbSet<page> pages { get; set; }
    }
}

// Stand-in for SimpleSQL's SimpleSQLManager (a Unity Asset Store package, not available here); the
// database work is done by the NuGet package sqlite-net-pcl.
using System;
using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace SimpleSQL
{
    /// <summary>
    /// Holds one SQLite connection for the scene. Initialize opens the database file, creating it
    /// from the schema file first when it does not exist; statements bind <c>?</c> parameters in
    /// order and rows map result columns to public properties by name.
    /// </summary>
    public class SimpleSQLManager : MonoBehaviour
    {
        /// <summary>Where the database file is looked for.</summary>
        public enum OverridePathMode
        {
            /// <summary>The file lies in overrideBasePath (otherwise in Application.dataPath).</summary>
            AbsolutePath = 1
        }

        public OverridePathMode overridePathMode;

        /// <summary>Folder of the database file when overridePathMode is AbsolutePath.</summary>
        public string overrideBasePath = "";

        /// <summary>Inspector value: the database file name, e.g. "debrisEye.db".</summary>
        public string databaseFileName = "";

        /// <summary>Inspector value: SQL run once to create a database file that does not exist yet.</summary>
        public TextAsset schemaFile;

        private SQLiteConnection _connection;

        /// <summary>Full path of the database file for the current settings.</summary>
        public string DatabasePath
        {
            get
            {
                var folder = overridePathMode == OverridePathMode.AbsolutePath ? overrideBasePath : Application.dataPath;
                return Path.GetFullPath(Path.Combine(folder, databaseFileName));
            }
        }

        /// <summary>
        /// Opens the database file, creating its folder, and the file itself from schemaFile when it
        /// is missing. An open connection is kept unless forceReinitialization is true.
        /// </summary>
        public void Initialize(bool forceReinitialization)
        {
            if (_connection != null && !forceReinitialization)
            {
                return;
            }
            Close();

            var path = DatabasePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            bool isNew = !File.Exists(path);
            _connection = new SQLiteConnection(path);
            if (isNew && schemaFile != null)
            {
                // sqlite3_exec runs every statement of the script, not only the first.
                var result = SQLitePCL.raw.sqlite3_exec(_connection.Handle, schemaFile.text, out string error);
                if (result != SQLitePCL.raw.SQLITE_OK)
                {
                    Close();
                    File.Delete(path);
                    throw new InvalidOperationException("SimpleSQL: creating " + path + " from the schema failed: " + error);
                }
            }
        }

        /// <summary>Closes the connection; nothing happens when none is open.</summary>
        public void Close()
        {
            _connection?.Close();
            _connection = null;
        }

        /// <summary>Releases the connection; nothing happens when none is open.</summary>
        public void Dispose()
        {
            _connection?.Dispose();
            _connection = null;
        }

        /// <summary>Runs a SELECT and returns one T per row.</summary>
        public List<T> Query<T>(string sql, params object[] args) where T : new()
        {
            return Connection.Query<T>(sql, args);
        }

        /// <summary>Runs a SELECT and returns its first row, or default(T) with recordExists false.</summary>
        public T QueryFirstRecord<T>(out bool recordExists, string sql, params object[] args) where T : new()
        {
            foreach (var row in Connection.DeferredQuery<T>(sql, args))
            {
                recordExists = true;
                return row;
            }
            recordExists = false;
            return default(T);
        }

        /// <summary>Runs an INSERT, UPDATE, DELETE or other statement; returns the number of rows changed.</summary>
        public int Execute(string sql, params object[] args)
        {
            return Connection.Execute(sql, args);
        }

        private SQLiteConnection Connection
        {
            get
            {
                if (_connection == null)
                {
                    throw new InvalidOperationException("SimpleSQL: the database is not open; call Initialize first.");
                }
                return _connection;
            }
        }

        private void OnDestroy()
        {
            Close();
        }
    }
}

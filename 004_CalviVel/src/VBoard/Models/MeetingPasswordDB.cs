/*
 * Keeps one password record per meeting in a SQLite table, and declares the shape of a
 * room-creation reply. A MeetingPasswordDB can only be obtained through Create, which makes the
 * folder and the table before returning, so Add can rely on the table existing. Every statement
 * goes through Execute, which opens a connection for that one statement and closes it afterwards,
 * so nothing stays open between calls.
 */
namespace VBoard.Models
{
    using System;
    using System.IO;
    using Microsoft.Data.Sqlite;

    /// <summary>A meeting's password as entered from this computer, with its salted hash.</summary>
    public class MeetingPasswordModel
    {
        public string LocalIp { get; set; }

        public string MeetingId { get; set; }

        public string Password { get; set; }

        public string IpPasswordMd5 { get; set; }

        public DateTime LastEditTime { get; set; }

        public DateTime LastUsedTime { get; set; }
    }

    public class MeetingPasswordDB
    {
        /// <summary>
        /// Built once from the file path and reused by every Execute call.
        /// </summary>
        private readonly string connectionString;

        private MeetingPasswordDB(string path)
        {
            // The builder quotes the path, so characters such as ';' in it cannot break the
            // connection string.
            this.connectionString = new SqliteConnectionStringBuilder { DataSource = path }.ToString();
        }

        /// <summary>Opens (or creates) the database file; the folder is created first.</summary>
        public static MeetingPasswordDB Create(string directory, string path)
        {
            if (!string.IsNullOrEmpty(directory))
            {
                Directory.CreateDirectory(directory);
            }
            var db = new MeetingPasswordDB(path);
            // IF NOT EXISTS lets Create reopen a file without losing its rows. The MeetingId
            // primary key is what makes Add's INSERT OR REPLACE swap rows.
            db.Execute("CREATE TABLE IF NOT EXISTS MeetingPassword (MeetingId TEXT PRIMARY KEY, LocalIp TEXT, Password TEXT, IpPasswordMd5 TEXT, LastEditTime TEXT, LastUsedTime TEXT)", null);
            return db;
        }

        /// <summary>Records the meeting's password (one row per meeting: a new one replaces the old).</summary>
        public void Add(MeetingPasswordModel model)
        {
            // On a MeetingId conflict the old row is deleted and the new one is inserted, so every
            // column, LastUsedTime included, comes from the model and nothing of the old row
            // survives.
            this.Execute("INSERT OR REPLACE INTO MeetingPassword (MeetingId, LocalIp, Password, IpPasswordMd5, LastEditTime, LastUsedTime) VALUES ($id, $ip, $password, $md5, $edit, $used)", command =>
            {
                // A null id is stored as "", so all models without an id share that one row.
                command.Parameters.AddWithValue("$id", model.MeetingId ?? "");
                // Null strings go in as DBNull.Value and are stored as SQL NULL.
                command.Parameters.AddWithValue("$ip", (object)model.LocalIp ?? DBNull.Value);
                command.Parameters.AddWithValue("$password", (object)model.Password ?? DBNull.Value);
                command.Parameters.AddWithValue("$md5", (object)model.IpPasswordMd5 ?? DBNull.Value);
                // The "o" round-trip format keeps ticks and Kind. For example, an unset DateTime
                // is written as "0001-01-01T00:00:00.0000000".
                command.Parameters.AddWithValue("$edit", model.LastEditTime.ToString("o"));
                command.Parameters.AddWithValue("$used", model.LastUsedTime.ToString("o"));
            });
        }

        private void Execute(string sql, Action<SqliteCommand> parameters)
        {
            using (var connection = new SqliteConnection(this.connectionString))
            {
                connection.Open();
                var command = connection.CreateCommand();
                command.CommandText = sql;
                // Null for statements without parameters, such as the CREATE TABLE in Create.
                parameters?.Invoke(command);
                command.ExecuteNonQuery();
            }
        }
    }

    /// <summary>The MCU's answer to a room's creation.</summary>
    public class HttpCreateMeetingResponse
    {
        public string Mcuid { get; set; }

        public string Ip { get; set; }

        public string Port { get; set; }

        public string State { get; set; }

        public string Allowstart { get; set; }
    }
}

using System.Collections.Generic;
using System.IO;
using SQLite;
using UnityEngine;

namespace IXNETEC.Models {
	/// <summary>
	/// The save: persistentDataPath/user.db, one table per user class. Writes go into an open
	/// transaction; Commit makes them last and copies the file to iCloud, unless an iCloud copy set
	/// aside beside it (CloudCopyPath) still waits to be restored.
	/// </summary>
	public static class UserDatabase {
		private static SQLiteConnection _connection;

		/// <summary>
		/// Whether the file existed before Open.
		/// </summary>
		public static bool Exists {
			get;
			private set;
		}

		public const string FileName = "user.db";

		public static string FilePath {
			get { return Path.Combine (Application.persistentDataPath, FileName); }
		}

		/// <summary>
		/// Where a new install's iCloud copy is set aside before Open; while it stays, Commit uploads nothing over it.
		/// </summary>
		public static string CloudCopyPath {
			get { return FilePath + ".icloud"; }
		}

		/// <summary>
		/// Opens the file (closing a connection still open) and begins a transaction.
		/// </summary>
		public static void Open () {
			Close ();
			Exists = File.Exists (FilePath);
			_connection = new SQLiteConnection (FilePath);
			_connection.BeginTransaction ();
		}

		public static void CreateTable<T> () {
			_connection.CreateTable<T> ();
		}

		public static List<T> Load<T> () where T : new() {
			return _connection.Table<T> ().ToList ();
		}

		public static void Save (object row) {
			_connection.InsertOrReplace (row);
		}

		public static void Delete (object row) {
			_connection.Delete (row);
		}

		public static void Commit () {
			_connection.Commit ();
			if (!File.Exists (CloudCopyPath)) {
				iCloud.iCloudStorage.Upload (FilePath);
			}
			_connection.BeginTransaction ();
		}

		/// <summary>
		/// Closes the file; writes not committed are dropped.
		/// </summary>
		public static void Close () {
			if (_connection != null) {
				_connection.Close ();
				_connection = null;
			}
		}
	}
}

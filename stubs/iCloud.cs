// Stands in for iCloud storage: a folder (ICLOUD_PATH, else ./icloud) holding the last uploaded copy of a file.
using System;
using System.IO;

namespace iCloud {
	public static class iCloudStorage {
		public static string Folder {
			get { return Path.GetFullPath(Environment.GetEnvironmentVariable("ICLOUD_PATH") ?? "./icloud"); }
		}

		public static bool HasBackup(string fileName) {
			return File.Exists(Path.Combine(Folder, fileName));
		}

		public static void Upload(string localFile) {
			Directory.CreateDirectory(Folder);
			File.Copy(localFile, Path.Combine(Folder, Path.GetFileName(localFile)), true);
		}

		public static bool Restore(string fileName, string localFile) {
			string backup = Path.Combine(Folder, fileName);
			if (!File.Exists(backup)) {
				return false;
			}
			File.Copy(backup, localFile, true);
			return true;
		}
	}
}

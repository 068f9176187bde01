/*
 * Copies, renames and deletes files and directory trees, logging each change to the Unity console.
 * DirectoryUtils.CopyFile decides for each file whether to overwrite by comparing write times and,
 * optionally, MD5 hashes from Files.GetMDString. Target paths are joined through Paths.Combine.
 * Copy walks a tree one level at a time, recursing into each subdirectory.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using System.Linq;

using UnityEngine;

namespace Alsanor.Adv5.Tools {
	/// <summary>
	/// Directory utils.
	/// </summary>
	public static class DirectoryUtils {
		/// <summary>
		/// These are compared against FileInfo.Extension. A file named ".DS_Store" has that whole
		/// name as its extension, so both entries match.
		/// </summary>
		static readonly List<string> ExcludeExtensions = new List<string>() {".DS_Store", ".meta"};

		public static void Create(string path) {		
			if (Directory.Exists(path) == false) {
				UnityEngine.Debug.Log("Create dir: '" + path + "'");
				Directory.CreateDirectory(path);
			} 	
		}

		public static void Delete(string path) {
			if (Directory.Exists(path)) {
				Directory.Delete(path, true);
			} 
		}

		/// <summary>
		/// Files are copied before recursing, and they go through CopyFile, so excluded extensions
		/// are skipped and existing targets are overwritten only when the source is newer.
		/// </summary>
		public static void Copy(string sourceDirectory, string targetDirectory) {
			Create(targetDirectory);
			
			//Copy all files
			foreach (var file in Directory.GetFiles(sourceDirectory, "*", SearchOption.TopDirectoryOnly)) {
				CopyFile(targetDirectory, file);
			}
						
			foreach (var directory in Directory.GetDirectories(sourceDirectory, "*", SearchOption.TopDirectoryOnly)) {
				string target = Paths.Combine(targetDirectory, Path.GetFileName(directory));
				Create(target);
				Copy(directory, target);
			}
		}

		public static void CopyFile(string destinationDirectory, string file, bool useDateComparisonOnOverwrite = true, bool useHashComparisonOnOverwrite = false) {
			Create(destinationDirectory);
			
			FileInfo sourceFile = new FileInfo(file);
			if (ExcludeExtensions.Contains(sourceFile.Extension)) {
				return;
			}

			string targetFile = Paths.Combine(destinationDirectory, Path.GetFileName(file));
			FileInfo targetFileInfo = new FileInfo(targetFile);

			if (targetFileInfo.Exists) {
				if (IsOverwriteRequired(sourceFile, targetFileInfo, useDateComparisonOnOverwrite, useHashComparisonOnOverwrite)) {
					UnityEngine.Debug.Log(String.Format("overwrite: \"{0}\"", targetFileInfo.FullName));
					sourceFile.CopyTo(targetFile, true);
				}
			} else {
				UnityEngine.Debug.Log(String.Format("copy: \"{0}\" \nto: \"{1}\"", sourceFile.FullName, targetFile));
				sourceFile.CopyTo(targetFile, false);
			}		
		}

		/// <summary>
		/// With both checks off, every existing target is overwritten. Otherwise the date check
		/// requires the source to be strictly newer, and the hash check adds any difference in
		/// content. Because of ||, hashes are only computed when the date check has not already
		/// decided.
		/// </summary>
		private static bool IsOverwriteRequired(FileInfo sourceFile, FileInfo targetFile, bool useDateComparison, bool useHashComparison) {
			if (!useDateComparison && !useHashComparison) {
				return true;
			}
			
			bool overwriteRequired = false;
			
			if (useDateComparison) {
				overwriteRequired = sourceFile.LastWriteTimeUtc > targetFile.LastWriteTimeUtc;
			}
			
			if (useHashComparison) {
				overwriteRequired = overwriteRequired || Files.GetMDString(targetFile.FullName) != Files.GetMDString(sourceFile.FullName);
			}
			
			return overwriteRequired;
		}

		public static void RenameFile(string source, string target) {
			
			FileInfo sourceFile = new FileInfo(source);
			FileInfo targetFile = new FileInfo(target);			
			
			if (sourceFile.Exists) {
				UnityEngine.Debug.Log(String.Format("rename: \"{0}\" \nto: \"{1}\"", sourceFile.FullName, targetFile));
				// FileInfo.MoveTo does not replace an existing file, so the target is deleted
				// first.
				if (targetFile.Exists) {
					targetFile.Delete();
				}
				sourceFile.MoveTo(target);
			}
		}

		/// <summary>
		/// Returns true when source is missing (after logging), when target is missing, or when
		/// source was written strictly later. Equal write times give false.
		/// </summary>
		public static bool IsFileNewer(string source, string target) {
			if (!File.Exists(source)) {
				UnityEngine.Debug.LogFormat("{0} does not exist. Skipping...", source);
				return true;
			}

			DateTime lastModified = File.GetLastWriteTimeUtc(source);
			DateTime lastModifiedTarget = File.GetLastWriteTimeUtc(target);

			return !File.Exists(target) || lastModified > lastModifiedTarget;
		}

		/// <summary>
		/// Builds target paths by text replacement of sourceDir. It creates the whole folder tree
		/// first so every File.Copy has its directory, then overwrites existing files without date
		/// checks or exclusions.
		/// </summary>
		public static void CopyDirRecursive(string sourceDir, string targetDir) {
			foreach (var dirPath in Directory.GetDirectories(sourceDir, "*", SearchOption.AllDirectories))
				Directory.CreateDirectory(dirPath.Replace(sourceDir, targetDir));
			
			foreach (var file in Directory.GetFiles(sourceDir, "*.*", SearchOption.AllDirectories))
				File.Copy(file, file.Replace(sourceDir, targetDir), true);
		}

		/// <summary>
		/// Deletes fileName and then fileName plus each suffix; for example ("a.png", ".meta")
		/// removes a.png and a.png.meta.
		/// </summary>
		public static void SafeDeleteFileAndVariations(string fileName, params string[] variations) {
			UnityEngine.Debug.Log(fileName);
			Alsanor.Core.Utilities.FileUtils.DeleteFile(fileName);
			foreach (var variation in variations) {
				Alsanor.Core.Utilities.FileUtils.DeleteFile(fileName + variation);	
			}
		}
	}

	public static class Files {

		public static void WriteAllText(string path, string contents) {
			var directory = new FileInfo(path);
			// Creates any missing parent folders so that File.WriteAllText does not fail on a new
			// path.
			directory.Directory.Create();
			File.WriteAllText(path, contents);
		}

		public static string GetMDString(string filename) {
			using (var md5 = MD5.Create())
				using (var stream = File.OpenRead(filename))
					return Encoding.Default.GetString(md5.ComputeHash(stream));
		}
	}

	public static class Paths {
		/// <summary>
		/// Joins left to right: ("a","b","c") gives Path.Combine(Path.Combine("a","b"),"c"). A null
		/// array gives null.
		/// </summary>
		public static string Combine(params string[] paths) {
			if (paths == null) {
				return null;
			}

			string path = paths[0];
			for (int i = 1; i < paths.Length; i++) {
				path = Path.Combine(path, paths[i]);
			}
			return path;
		}
	}
}

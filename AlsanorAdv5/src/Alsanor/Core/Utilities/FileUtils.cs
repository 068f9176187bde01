using System.IO;

namespace Alsanor.Core.Utilities
{
	/// <summary>
	/// File helpers that do not fail on what is already as wanted.
	/// </summary>
	public static class FileUtils
	{
		/// <summary>
		/// Deletes the file if it exists; returns true if a file was deleted.
		/// </summary>
		public static bool DeleteFile (string path)
		{
			if (string.IsNullOrEmpty (path) || !File.Exists (path))
			{
				return false;
			}
			File.Delete (path);
			return true;
		}
	}
}

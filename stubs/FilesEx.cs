// Stand-in for the FilesEx library, which cannot be had. Written from how src/b4p.cs calls it:
// copying a folder with its files and subfolders.
using System.IO;

namespace FilesEx
{
	public class FilesEx
	{
		/// <summary>
		/// Copies the files and subfolders of source into dest. Backslashes in either path are
		/// folder separators.
		/// </summary>
		public void DirectoryCopy(string source,string dest)
		{
			source=source.Replace('\\',Path.DirectorySeparatorChar);
			dest=dest.Replace('\\',Path.DirectorySeparatorChar);
			Directory.CreateDirectory(dest);
			foreach(string file in Directory.GetFiles(source))
				File.Copy(file,Path.Combine(dest,Path.GetFileName(file)),true);
			foreach(string folder in Directory.GetDirectories(source))
				DirectoryCopy(folder,Path.Combine(dest,Path.GetFileName(folder)));
		}
	}
}

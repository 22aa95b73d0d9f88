using System;
using System.IO;
using System.IO.Compression;

namespace HotKeysLib
{
	/// <summary>
	/// A tool folder: the folder that holds a tool description and the tool's files.
	/// </summary>
	public class Tool
	{
		private ToolDescription description;

		private Tool(ToolDescription description)
		{
			this.description = description;
		}

		public ToolDescription Description
		{
			get { return description; }
		}

		/// <summary>
		/// Opens the tool in the folder; null when the folder holds no tool description.
		/// </summary>
		public static Tool OpenTool(string path)
		{
			ToolDescription td = LaxSerialization.LaxDeserialize(Path.Combine(path, Globals.ToolDescriptionFileName)) as ToolDescription;
			if(td == null)
				return null;
			return new Tool(td);
		}

		/// <summary>
		/// Writes one distributable file (a zip archive) that holds every file of the tool folder,
		/// with paths relative to it.
		/// </summary>
		public static void CreateToolFile(string folder, string file)
		{
			string root = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;
			string target = Path.GetFullPath(file);
			MemoryStream zip = new MemoryStream();
			using(ZipArchive archive = new ZipArchive(zip, ZipArchiveMode.Create))
			{
				foreach(string path in Directory.GetFiles(root, "*", SearchOption.AllDirectories))
				{
					if(path == target)
						continue;
					ZipArchiveEntry entry = archive.CreateEntry(path.Substring(root.Length).Replace('\\', '/'));
					using(Stream input = File.OpenRead(path), output = entry.Open())
						input.CopyTo(output);
				}
			}
			File.WriteAllBytes(target, zip.ToArray());
		}
	}
}

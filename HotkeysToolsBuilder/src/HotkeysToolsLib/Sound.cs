using System;
using System.Media;

namespace HotKeysLib
{
	/// <summary>
	/// Plays sounds for the tools.
	/// </summary>
	public class Sound
	{
		private Sound() {}

		/// <summary>
		/// Starts playing a wave file and returns at once; a file or device that fails is reported
		/// on the console.
		/// </summary>
		public static void PlayWav(string filename)
		{
			try
			{
				// Loading first reports a missing or broken file here, not on a pool thread.
				SoundPlayer player = new SoundPlayer(filename);
				player.Load();
				player.Play();
			}
			catch(Exception ex)
			{
				Console.WriteLine("Could not play {0}: {1}", filename, ex.Message);
			}
		}
	}
}

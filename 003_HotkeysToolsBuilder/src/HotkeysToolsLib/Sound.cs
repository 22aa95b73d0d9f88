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
				new SoundPlayer(filename).Play();
			}
			catch(Exception ex)
			{
				Console.WriteLine("Could not play {0}: {1}", filename, ex.Message);
			}
		}
	}
}

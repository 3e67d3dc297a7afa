/*
 * Player contract: callers register event and frame callbacks and a view handle, then drive
 * playback and query durations in milliseconds.
 */
using System;
using System.Runtime.InteropServices;
using Mirivan.VideoCapture;

namespace Mirivan.MediaPlayer
{
	public interface IMirivanMediaPlayer
	{
		void SetEventCallback(IMirivanMediaPlayerEventCallback callback);
		void SetDataCallback(IMirivanMediaPlayerDataCallback callback, MirivanVideoPixelFormat format);
		void SetView(IntPtr view);

		void SetVolume(int volume);
		/// <summary>
		/// The repeat flag is marshaled as a one-byte boolean.
		/// </summary>
		void Start(string mediaPath, [MarshalAs(UnmanagedType.U1)] bool repeatPlay);
		void Stop();
		void Pause();
		void Resume();
		void SeekTo(uint timestampInMS);
		uint GetDuration();
		uint GetCurrentDuration();
	}
}

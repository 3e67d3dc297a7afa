/*
 * Receives each video frame as a raw buffer with its length and format.
 */
using System;
using Mirivan.VideoCapture;

namespace Mirivan.MediaPlayer
{
	public interface IMirivanMediaPlayerDataCallback
	{
		void OnPlayVideoData(IntPtr videoDataBuffer, int videoDataLength, MirivanVideoDataFormat format);
	}
}

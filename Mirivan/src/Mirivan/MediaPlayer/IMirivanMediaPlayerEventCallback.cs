/*
 * Receives player notifications: lifecycle changes, errors, buffering, seek results, periodic
 * progress in milliseconds, and snapshots passed as a raw pointer.
 */
namespace Mirivan.MediaPlayer
{
	public interface IMirivanMediaPlayerEventCallback
	{
		unsafe void OnSnapshot(void* image);

		void OnPlayStart();
		void OnPlayError(int errorCode);
		void OnVideoBegin();
		void OnAudioBegin();
		void OnPlayEnd();
		void OnSeekComplete(int code, uint timeStampInMS);
		void OnPlayPause();
		void OnPlayResume();
		void OnPlayStop();
		void OnLoadComplete();
		void OnProcessInterval(int timestamp_ms);
		void OnBufferBegin();
		void OnBufferEnd();
	}
}

/*
 * Adapts a native AVE media player pointer to the player interface, holding that pointer plus
 * pointers for event and data callbacks. The constructor clears all three fields before storing
 * the given player. Disposing with true clears the player pointer, while a false call leaves it
 * set.
 */
using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using AVE;
using Mirivan;
using Mirivan.VideoCapture;

namespace Mirivan.MediaPlayer
{
	internal partial class MirivanMediaPlayerImpletion : IMirivanMediaPlayer, IDisposable
	{
		public unsafe MirivanMediaPlayerImpletion(AVE.IMediaPlayer* player)
		{
			this.m_pPlayer = null;
			this.m_pEventCallback = null;
			this.m_pDataCallback = null;
			this.m_pPlayer = player;
		}

		private unsafe void CallMirivanMediaPlayerImpletion()
		{
			this.m_pPlayer = null;
		}

		protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
			if (disposing)
			{
				this.m_pPlayer = null;
			}
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
		private unsafe IMediaPlayer* m_pPlayer;
		private unsafe MirivanMediaPlayerEventCallback* m_pEventCallback;
		private unsafe MirivanMediaPlayerDataCallback* m_pDataCallback;
	}
}

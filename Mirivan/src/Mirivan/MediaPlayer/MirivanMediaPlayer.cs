/*
 * Disposable player wrapper that follows the standard dispose pattern: Dispose() runs the
 * disposing path and then removes the object from the finalization queue.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Mirivan;
using Mirivan.VideoCapture;

namespace Mirivan.MediaPlayer
{
	public class MirivanMediaPlayer : IDisposable
	{
		public MirivanMediaPlayer()
		{
		}

		private unsafe void CallMirivanMediaPlayer()
		{
		}

		protected unsafe virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
		{
		}
		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}

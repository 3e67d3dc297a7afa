/*
 * Player kinds; the members take implicit values 0 and 1 in order.
 */
using System.CodeDom.Compiler;

namespace Mirivan.MediaPlayer
{
	public enum MirivanMediaPlayerType
	{
		MIRIVAN_MEDIA_ONLY_PLAYER,
		MIRIVAN_MEDIA_AUX
	}
}

/*
 * Defines three explicitly numbered video render modes, starting at zero.
 */
namespace Mirivan
{
	namespace VideoRender
	{
		public enum MirivanVideoRenderType
		{
			MIRIVAN_DECODE_RGB_SERIES = 0,
			MIRIVAN_DECODE = 1,
			MIRIVAN_NO_DECODE = 2
		}
	}
}

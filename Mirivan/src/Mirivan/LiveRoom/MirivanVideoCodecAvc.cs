/*
 * Names the two codec choices: default and multilayer.
 */
namespace Mirivan.LiveRoom
{
    public enum MirivanVideoCodecAvc
    {
        MIRIVAN_VIDEO_CODEC_DEFAULT,
        MIRIVAN_VIDEO_CODEC_MULTILAYER
    }
}

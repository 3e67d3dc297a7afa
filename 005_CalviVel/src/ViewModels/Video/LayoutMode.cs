/*
 * Each value equals the number its name spells; None is -1.
 */
namespace CalviVel.ViewModels.Video
{
    public enum LayoutMode
    {
        None = -1,
        One = 1,
        Two = 2,
        Three = 3,
        Four = 4,
        Six = 6,
        Nine = 9,
        Sixteen = 16,
    }
}

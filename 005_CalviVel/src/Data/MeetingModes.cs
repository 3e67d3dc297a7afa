/*
 * Two meeting modes: Video is explicitly 0 and Board is 1.
 */
namespace CalviVel.Data
{
    public enum MeetingModes
    {
        Video = 0,
        Board = 1,
    }
}

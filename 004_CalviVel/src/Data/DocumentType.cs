// The document kinds of the tabbed-document host (gaps/004-docs.md G4), written from the calls of
// the save and cloud-meeting panels.
namespace CalviVel.Data
{
    using System;

    /// <summary>What a tab holds; Editable covers the kinds that are saved as boards.</summary>
    [Flags]
    public enum DocumentType
    {
        Board = 1,
        Communication = 2,
        FlowChart = 4,
        MindMap = 8,
        Image = 16,
        Video = 32,
        CloudMeeting = 64,
        Editable = Board | Communication | FlowChart | MindMap,
    }

    /// <summary>How a board is written to a file.</summary>
    public enum BoardType
    {
        Default,
    }
}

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

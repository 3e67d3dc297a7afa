using System.Collections.Generic;

namespace VBoard.Macro
{
    /// <summary>
    /// The inputs a macro records, one per toolbar command.
    /// </summary>
    public enum InputIndex
    {
        CLEAR,
        INK,
        HIGHLIGHT,
        PENCIL,
        FRAME,
        OPEN,
        PEN,
        POINT,
        RECTANGLE,
        REVERT,
        SAVE,
        RISK,
        THICKNESS
    }

    /// <summary>
    /// Records the toolbar inputs in order (the last 100), for a macro to replay.
    /// </summary>
    public static class MacroManager
    {
        private const int Capacity = 100;
        private static readonly Queue<InputIndex> recorded = new Queue<InputIndex>();

        public static void inputSend(InputIndex input)
        {
            lock (recorded)
            {
                recorded.Enqueue(input);
                if (recorded.Count > Capacity)
                    recorded.Dequeue();
            }
        }
    }
}

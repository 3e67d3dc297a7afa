using System.Collections.Generic;
using System.Windows.Media;
using CalviVel.Data;

namespace CalviVel.Controls.Ink.Action
{
    public enum ActionType
    {
        RotateThumbDragCompleted
    }

    /// <summary>
    /// One user action on the pad (InkPadCanvas.Action): its kind and the pad's state after it.
    /// </summary>
    public class HistoryModel
    {
        /// <summary>
        /// Each element of the page with the transform it shows.
        /// </summary>
        public Dictionary<ElementEx, Matrix> CanvasStatus { get; set; }

        public ActionType Type { get; set; }
    }
}

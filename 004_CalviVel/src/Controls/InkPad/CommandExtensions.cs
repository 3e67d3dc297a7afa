using System.Windows.Ink;
using System.Windows.Media;
using InkPad.Protocol.WP.Command;

namespace CalviVel.Controls.InkPad
{
    /// <summary>
    /// Applies a page operation (CommandItem.Command) to the page's strokes, as Clip.Enqueue does.
    /// </summary>
    public static class CommandExtensions
    {
        /// <summary>
        /// A MoveByCommand moves every stroke of the page by its Delta; other commands leave the
        /// strokes as they are.
        /// </summary>
        public static void Redo(this CommandBase command, StrokeCollection strokes)
        {
            MoveByCommand move = command as MoveByCommand;
            if (move == null)
                return;
            Matrix matrix = Matrix.Identity;
            matrix.Translate(move.Delta.X, move.Delta.Y);
            strokes.Transform(matrix, false);
        }
    }
}

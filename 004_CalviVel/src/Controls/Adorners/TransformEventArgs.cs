/*
 * Event data carrying a single Matrix, which is set once in the constructor and read-only
 * afterwards.
 */
using System;
using System.Windows.Media;

namespace CalviVel.Controls.Adorners
{
    public class TransformEventArgs : EventArgs
    {
        public Matrix Matrix { get; private set; }
        public TransformEventArgs(Matrix matrix)
        {
            this.Matrix = matrix;
        }
    }
}

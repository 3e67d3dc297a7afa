using System.Windows.Media;

namespace CalviVel.Controls.Viewer
{
    /// <summary>
    /// An element of a page (an image and the like) that moves with the page's transform.
    /// </summary>
    public interface IMathGraphicsElement
    {
        /// <summary>
        /// Applies matrix on top of the element's own transform.
        /// </summary>
        void Tranform(Matrix matrix);
    }
}

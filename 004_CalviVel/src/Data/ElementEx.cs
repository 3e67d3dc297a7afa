using System;
using System.Collections.ObjectModel;
using System.Windows.Media;
using CalviVel.Controls.Viewer;

namespace CalviVel.Data
{
    /// <summary>
    /// An element of a page: its kind (Type, e.g. "ImageElement"), id, size and transform
    /// (ElementData is its wire form).
    /// </summary>
    public class ElementEx : IMathGraphicsElement
    {
        public ElementEx()
        {
            Id = Guid.NewGuid();
            Matrix = Matrix.Identity;
        }

        public string Type { get; set; }

        public Guid Id { get; set; }

        public bool IsMask { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        public Matrix Matrix { get; set; }

        /// <summary>
        /// An image element's address (ImageElementData.Url; the host sends it once uploaded).
        /// </summary>
        public string Url { get; set; }

        public void Tranform(Matrix matrix)
        {
            Matrix = Matrix * matrix;
        }
    }

    /// <summary>
    /// The elements of a page, and the size of the area they lie on (Width x Height).
    /// </summary>
    public class ElementCollection : ObservableCollection<IMathGraphicsElement>
    {
        public ElementCollection()
        {
        }

        public ElementCollection(System.Collections.Generic.IEnumerable<IMathGraphicsElement> elements)
            : base(elements)
        {
        }

        public double Width { get; set; }

        public double Height { get; set; }
    }
}

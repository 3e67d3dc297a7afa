namespace CalviVel.ES.DrawingLibrary
{
    /// <summary>
    /// An element of the drawing library: an element of a page.
    /// </summary>
    public class ElementParameter : CalviVel.Data.ElementEx
    {
    }
}

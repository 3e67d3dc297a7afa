namespace VBoard.VPCommon.Service
{
    public enum LayoutType
    {
        Full
    }

    /// <summary>
    /// The layout of the main window's parts; the whiteboard asks for the full layout.
    /// </summary>
    public class ResourceService
    {
        public LayoutType Layout { get; private set; }

        public void SwitchLayout(LayoutType layout)
        {
            Layout = layout;
        }
    }
}

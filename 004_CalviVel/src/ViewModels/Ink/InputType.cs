namespace CalviVel.ViewModels.Ink
{
    /// <summary>
    /// What the pen is doing, as the toolbar commands set it (InkViewModel.CurrentInputType).
    /// </summary>
    public enum InputType
    {
        Undefined,
        DrawnInk,
        Highlighter,
        EraseByPoint,
        SelectStrokes
    }
}

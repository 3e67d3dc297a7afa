namespace CalviVel.Utility
{
    /// <summary>
    /// ClipManager.ActiveClipChanged: the page that became active (NewValue) and the one before.
    /// </summary>
    public delegate void ActiveClipChangedEventHandler(object sender, ValueChangedEventArgs<CalviVel.Data.Clip> e);
}

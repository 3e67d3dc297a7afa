namespace CalviVel.ViewModels.Document
{
    /// <summary>Which part of the document toolbar shows.</summary>
    public enum FunctionState
    {
        Main,
    }

    /// <summary>Whether the screen is locked.</summary>
    public enum LockState
    {
        UnLock,
    }
}

namespace CalviVel.Model
{
    using CalviVel.ViewModels.Document;

    /// <summary>Whether a panel shows.</summary>
    public enum UIState
    {
        Undefined,
        Hide,
    }

    /// <summary>A view of the meeting "more" menu, told its model.</summary>
    public interface IFileAccessView
    {
        void SetIViewModel(FileAccessViewModel viewModel);
    }
}

// What the meeting "more" menu's model names (gaps/004-docs.md G9: UIState, IFileAccessView), written
// from its calls.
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

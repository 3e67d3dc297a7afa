/*
 * Empty settings view model; it inherits change notification and adds no members.
 */
namespace ZenveDex.ViewModel.Video
{
    using Microsoft.Practices.Prism.ViewModel;

    public class SettingViewModel : NotificationObject
    {

    }
}

/*
 * Declares three notification-object types, PreviousClipDataModel, NextClipDataModel and
 * NewClipDataModel, which hold no members of their own.
 */
using Microsoft.Practices.Prism.ViewModel;

namespace CalviVel.ViewModels.Thumbnail
{
    /// <summary>
    /// 用于跳转缩略图
    /// </summary>
    public class PreviousClipDataModel : NotificationObject
    {
    }

    /// <summary>
    /// 用于跳转缩略图
    /// </summary>
    public class NextClipDataModel : NotificationObject
    {
    }

    public class NewClipDataModel : NotificationObject
    {
    }
}

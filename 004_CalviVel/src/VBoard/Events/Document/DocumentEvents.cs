// The document panels' events (gaps/004-docs.md G5, G6), written from their calls: classes of the
// program's one event aggregator, reached through EventAggregatorWrap.GetEvent<T>().
namespace VBoard.Events.Document
{
    using System;
    using System.Windows;
    using CalviVel.Utility;
    using CalviVel.ViewModels.Document;
    using Microsoft.Practices.Prism.Events;

    /// <summary>The aggregator's events, as the document panels reach them.</summary>
    public static class EventAggregatorWrap
    {
        public static TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            return GlobalDispatcher.GetEvent<TEventType>();
        }
    }

    /// <summary>A recent list changed; the payload reloads the list that asked (or null).</summary>
    public class RecentFileChanged : CompositePresentationEvent<Action>
    {
    }

    /// <summary>A recent file or folder was chosen to be opened again.</summary>
    public class RequestRecentFile : CompositePresentationEvent<FileModel>
    {
    }

    /// <summary>Whether a recent list has entries to show.</summary>
    public class SetRecentFileVisibility : CompositePresentationEvent<Visibility>
    {
    }

    /// <summary>The current tab takes this title.</summary>
    public class ResetSaveFilesVMTitle : CompositePresentationEvent<string>
    {
    }

    /// <summary>Shows or hides the comments panel.</summary>
    public class SetCommentsModelVisibility : CompositePresentationEvent<Visibility>
    {
    }
}

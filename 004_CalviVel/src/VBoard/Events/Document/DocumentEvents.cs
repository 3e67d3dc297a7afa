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

namespace VBoard.Events.Document
{
    using System;
    using System.Windows.Media;
    using Microsoft.Practices.Prism.Events;

    /// <summary>Shows the QR code large, with the password that locks the shared board.</summary>
    public class ShowQRImageContent : CompositePresentationEvent<QRImageContent>
    {
    }

    public class QRImageContent
    {
        public ImageSource QRImageSource { get; set; }

        public string LockFilePassword { get; set; }
    }

    /// <summary>Asks the board window to show the share (the data channel has no room for it yet).</summary>
    public class DisplayBoardWin : CompositePresentationEvent<DisplayBoardWinArgs>
    {
    }

    public class DisplayBoardWinArgs
    {
        public VBoard.Local.Response Response { get; set; }

        /// <summary>What runs once the server side was created.</summary>
        public Action ExeCommandAfterSerCreated { get; set; }
    }
}

namespace VBoard.Events.Helper
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;

    /// <summary>Listeners by message key: a key has one listener, and adding again replaces it.</summary>
    public static class Messenger<T1, T2, T3>
    {
        private static readonly Dictionary<string, Action<T1, T2, T3>> listeners = new Dictionary<string, Action<T1, T2, T3>>();

        public static void AddListener(string key, Action<T1, T2, T3> listener)
        {
            lock (listeners) listeners[key] = listener;
        }
    }

    /// <summary>A request to share the screen.</summary>
    public class VideoSharing
    {
    }

    /// <summary>A mute request: from the host (all members), or for one member.</summary>
    public class CollaborationEventArgs : EventArgs
    {
        public bool IsHost { get; set; }

        public string MemberId { get; set; }
    }

    public static class CollectionHelper
    {
        /// <summary>A new observable collection holding the items (a copy: later changes of the source do not show).</summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}

namespace CalviVel.Utility
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using CommonServiceLocator;
    using Microsoft.Practices.Prism.Events;

    /// <summary>
    /// The program's one event aggregator, as the container holds it: the bootstrapper registers
    /// one instance, which Global.EventAggregator resolves too.
    /// </summary>
    internal static class OneAggregator
    {
        public static IEventAggregator Current
        {
            get { return ServiceLocator.Current.GetInstance<IEventAggregator>(); }
        }
    }

    /// <summary>EventBus.UIEvent: the UI event itself.</summary>
    public static class EventBus
    {
        public static UIEvent UIEvent
        {
            get { return OneAggregator.Current.GetEvent<UIEvent>(); }
        }
    }

    /// <summary>GlobalDispatcher.GetEvent&lt;T&gt;(): the aggregator's events.</summary>
    public static class GlobalDispatcher
    {
        public static TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            return OneAggregator.Current.GetEvent<TEventType>();
        }
    }

    /// <summary>The filters a UI event subscriber can give.</summary>
    public static class UIEventFilter
    {
        /// <summary>Lets every event through.</summary>
        public static Predicate<UIEventArgs> Default { get; } = e => true;
    }

    /// <summary>EventDispatch.UIEvent / OnUIEvent: a static event over the UI event.</summary>
    public static class EventDispatch
    {
        private static readonly UIEventForwarder forwarder = new UIEventForwarder();

        public static event Action<UIEventArgs> UIEvent
        {
            add { forwarder.Add(value); }
            remove { forwarder.Remove(value); }
        }

        public static void OnUIEvent(UIEventArgs e)
        {
            UIEventForwarder.Publish(e);
        }
    }

    /// <summary>
    /// Passes the aggregator's UI events on to .NET event handlers; it subscribes once, when the
    /// first handler is added.
    /// </summary>
    internal class UIEventForwarder
    {
        private readonly object locker = new object();
        private Action<UIEventArgs> handlers;
        private bool subscribed;

        public void Add(Action<UIEventArgs> handler)
        {
            lock (this.locker)
            {
                if (!this.subscribed)
                {
                    OneAggregator.Current.GetEvent<UIEvent>().Subscribe(e => this.handlers?.Invoke(e));
                    this.subscribed = true;
                }
                this.handlers += handler;
            }
        }

        public void Remove(Action<UIEventArgs> handler)
        {
            lock (this.locker)
            {
                this.handlers -= handler;
            }
        }

        public static void Publish(UIEventArgs e)
        {
            OneAggregator.Current.GetEvent<UIEvent>().Publish(e);
        }
    }

    /// <summary>An event published under a name, with its payload.</summary>
    public class NamedUIEvent : CompositePresentationEvent<KeyValuePair<string, object>>
    {
    }

    /// <summary>Events by name: UIEventAggregator.GetUIEventAggregator().Resiger&lt;T&gt;(name, handler).</summary>
    public class UIEventAggregator
    {
        private static readonly UIEventAggregator instance = new UIEventAggregator();

        public static UIEventAggregator GetUIEventAggregator()
        {
            return instance;
        }

        /// <summary>The handler gets the payloads of type T published under the name.</summary>
        public void Resiger<T>(string name, Action<T> handler)
        {
            OneAggregator.Current.GetEvent<NamedUIEvent>().Subscribe(p =>
            {
                if (p.Key == name && p.Value is T)
                {
                    handler((T)p.Value);
                }
            });
        }

        public void Publish(string name, object payload)
        {
            OneAggregator.Current.GetEvent<NamedUIEvent>().Publish(new KeyValuePair<string, object>(name, payload));
        }
    }

    /// <summary>
    /// UIEventProvider.Instance: finds a shown view model by key, and passes server responses of a
    /// request type to a handler (whoever receives such a response publishes it as ResponseEvent).
    /// </summary>
    public class UIEventProvider
    {
        public static UIEventProvider Instance { get; } = new UIEventProvider();

        /// <summary>
        /// The DataContext, of an element in an open window, whose type is named by the key (e.g.
        /// UIEventArgs.MenuViewModel); null when none is shown.
        /// </summary>
        public object FindViewModel(string key)
        {
            foreach (Window window in Application.Current.Windows)
            {
                var found = FindViewModel(window, key);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        private static object FindViewModel(DependencyObject element, string key)
        {
            var context = (element as FrameworkElement)?.DataContext;
            if (context != null && context.GetType().Name == key)
            {
                return context;
            }
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                var found = FindViewModel(child, key);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public void RegisterEvent<T>(T request, Action<T> handler)
        {
            OneAggregator.Current.GetEvent<ResponseEvent<T>>().Subscribe(handler);
        }
    }

    /// <summary>A server response of the request type T.</summary>
    public class ResponseEvent<T> : CompositePresentationEvent<T>
    {
    }

    /// <summary>The tools of the pen toolbar (UIEventArgs.ToolType).</summary>
    public enum ToolType
    {
        Pen,
        Highlighter,
        Ruler,
    }

    /// <summary>The actions of a menu item (UIEventArgs.actionType).</summary>
    public enum eActionType
    {
        None,
        BackgroundSelected,
    }

    /// <summary>The application's services as the toolbar's "more" panel names them: the one aggregator.</summary>
    public static class ApplicationServices
    {
        public static EventAggregator EventAggregator
        {
            get { return (EventAggregator)OneAggregator.Current; }
        }
    }
}

// Stands in for the event triggers of System.Windows.Interactivity.
namespace System.Windows.Interactivity
{
    using System.Reflection;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;

    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new FrameworkPropertyMetadata(null));

        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    /// <summary>The triggers of one element; each is attached to it when added.</summary>
    public class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly DependencyObject owner;

        internal TriggerCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((Collections.Specialized.INotifyCollectionChanged)this).CollectionChanged += (s, e) =>
            {
                if (e.NewItems != null)
                    foreach (TriggerBase trigger in e.NewItems)
                        trigger.Attach(this.owner);
            };
        }

        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection(this.owner);
        }
    }

    [ContentProperty("Actions")]
    public abstract class TriggerBase : Animatable
    {
        // A dependency property, so that the actions share the trigger's inheritance context.
        private static readonly DependencyPropertyKey ActionsPropertyKey = DependencyProperty.RegisterReadOnly(
            "Actions", typeof(FreezableCollection<TriggerAction>), typeof(TriggerBase), new FrameworkPropertyMetadata(null));

        public static readonly DependencyProperty ActionsProperty = ActionsPropertyKey.DependencyProperty;

        protected TriggerBase()
        {
            this.SetValue(ActionsPropertyKey, new FreezableCollection<TriggerAction>());
        }

        public FreezableCollection<TriggerAction> Actions
        {
            get { return (FreezableCollection<TriggerAction>)this.GetValue(ActionsProperty); }
        }

        protected DependencyObject AssociatedObject { get; private set; }

        internal void Attach(DependencyObject obj)
        {
            this.AssociatedObject = obj;
            this.OnAttached();
        }

        protected virtual void OnAttached() { }

        /// <summary>Attaches each action to the element and runs it with the event's arguments.</summary>
        protected void InvokeActions(object parameter)
        {
            // Each action is attached here, every time the trigger fires, not when the trigger
            // itself is attached as in the library. Attach returns at once for the object an
            // action already holds, so later firings attach nothing new.
            foreach (var action in this.Actions)
            {
                ((IAttachedObject)action).Attach(this.AssociatedObject);
                action.CallInvoke(parameter);
            }
        }
    }

    /// <summary>Runs its actions when the element raises the event EventName (a CLR event).</summary>
    public class EventTrigger : TriggerBase
    {
        public EventTrigger() { }

        public EventTrigger(string eventName)
        {
            this.EventName = eventName;
        }

        /// <summary>
        /// EventName here is a plain property with no default. The library's EventTrigger has a
        /// bindable property that defaults to Loaded. A trigger left without a name makes GetEvent
        /// in OnAttached throw.
        /// </summary>
        public string EventName { get; set; }

        protected override void OnAttached()
        {
            EventInfo info = this.AssociatedObject.GetType().GetEvent(this.EventName);
            if (info == null)
                throw new ArgumentException("No event " + this.EventName + " on " + this.AssociatedObject.GetType().Name);
            MethodInfo handler = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            info.AddEventHandler(this.AssociatedObject, Delegate.CreateDelegate(info.EventHandlerType, this, handler));
        }

        private void OnEvent(object sender, EventArgs e)
        {
            this.InvokeActions(e);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new EventTrigger();
        }
    }
}

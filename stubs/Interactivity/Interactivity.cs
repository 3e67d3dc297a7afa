// Stands in for System.Windows.Interactivity (Blend behaviours): Behavior<T> and the trigger actions.
namespace System.Windows.Interactivity
{
    using System.Windows.Media.Animation;

    /// <summary>Something attached to one DependencyObject at a time.</summary>
    public interface IAttachedObject
    {
        DependencyObject AssociatedObject { get; }
        void Attach(DependencyObject dependencyObject);
        void Detach();
    }

    public abstract class AttachableBase : Animatable, IAttachedObject
    {
        private DependencyObject associatedObject;
        private readonly Type associatedType;

        internal AttachableBase(Type associatedType)
        {
            this.associatedType = associatedType;
        }

        protected DependencyObject AssociatedObject
        {
            get { this.ReadPreamble(); return this.associatedObject; }
        }

        DependencyObject IAttachedObject.AssociatedObject => this.AssociatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == this.associatedObject)
                return;
            if (this.associatedObject != null)
                throw new InvalidOperationException("Already attached to another object.");
            if (dependencyObject != null && !this.associatedType.IsInstanceOfType(dependencyObject))
                throw new InvalidOperationException("Cannot attach to " + dependencyObject.GetType().Name + ".");
            this.WritePreamble();
            this.associatedObject = dependencyObject;
            this.WritePostscript();
            this.OnAttached();
        }

        public void Detach()
        {
            this.OnDetaching();
            this.WritePreamble();
            this.associatedObject = null;
            this.WritePostscript();
        }

        protected virtual void OnAttached() { }

        protected virtual void OnDetaching() { }

        protected override Freezable CreateInstanceCore()
        {
            return (Freezable)Activator.CreateInstance(this.GetType());
        }
    }

    public abstract class Behavior : AttachableBase
    {
        internal Behavior(Type associatedType) : base(associatedType) { }
    }

    public abstract class Behavior<T> : Behavior where T : DependencyObject
    {
        protected Behavior() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    public abstract class TriggerAction : AttachableBase
    {
        internal TriggerAction(Type associatedType) : base(associatedType) { }

        /// <summary>Runs the action when its trigger fires.</summary>
        protected abstract void Invoke(object parameter);

        /// <summary>
        /// Invoke runs every time here, because this stub has no IsEnabled property. The library's
        /// TriggerAction calls Invoke only while its IsEnabled property is true.
        /// </summary>
        internal void CallInvoke(object parameter) => this.Invoke(parameter);
    }

    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction() : base(typeof(T)) { }

        protected new T AssociatedObject => (T)base.AssociatedObject;
    }

    /// <summary>A trigger action aimed at a target element (the program uses only Invoke).</summary>
    public abstract class TargetedTriggerAction<T> : TriggerAction<DependencyObject> where T : class
    {
    }
}

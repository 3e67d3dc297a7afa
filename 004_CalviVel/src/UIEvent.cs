// The UI event of the program's one event aggregator (gaps/004-menu.md 3.2): GetEvent<UIEvent>()
// in the meeting tips, lock badge and document views. It stands in the root namespace so that
// every CalviVel.* file finds it before the toolbar's enum UIEvent (CalviVel.ViewModels.Toolbar),
// which the toolbar files in turn find first.
namespace CalviVel
{
    using System;
    using CalviVel.Utility;
    using Microsoft.Practices.Prism.Events;

    public class UIEvent : CompositePresentationEvent<UIEventArgs>
    {
        /// <summary>Subscribes for the events the filter lets through.</summary>
        public SubscriptionToken Subscribe(Action<UIEventArgs> action, Predicate<UIEventArgs> filter)
        {
            return this.Subscribe(e =>
            {
                if (filter(e))
                {
                    action(e);
                }
            });
        }
    }
}

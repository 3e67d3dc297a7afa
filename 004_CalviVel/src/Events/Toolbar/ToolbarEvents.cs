// The toolbar's "more" panel events (gaps/004-menu.md 3.1), written from MoreViewModel's
// subscriptions: the function panel's layout changed, and a line break hides the panel.
namespace CalviVel.Events.Toolbar
{
    using Microsoft.Practices.Prism.Events;

    public class FunctionUIStateChangeEvt : CompositePresentationEvent<object>
    {
    }

    public class EvtBreakLine : CompositePresentationEvent<object>
    {
    }
}

/*
 * Declares two toolbar Prism events whose payloads are untyped objects.
 */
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

namespace VBoard.Mediators
{
    using CalviVel.Utility;

    public static class NotifyMediator
    {
        /// <summary>Publishes the arguments under the name; nobody waits for an answer.</summary>
        public static void FireAndForget(string name, params object[] args)
        {
            UIEventAggregator.GetUIEventAggregator().Publish(name, args);
        }
    }

    public static class NotifyMediatorNames
    {
        public const string PDFConverting = "PDFConverting";
    }
}

namespace InkPad.Protocol.RR
{
    /// <summary>Requests and responses of the sign-in service.</summary>
    public static class RR
    {
        /// <summary>A sign-in event: the signed-in user changed (signed in or out, or renamed).</summary>
        public class Event
        {
        }
    }
}

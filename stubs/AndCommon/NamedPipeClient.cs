// Stands in for the named-pipe channel to the native ink process (keeps its pipe name, sends nothing).
namespace And.Common
{
    public class NamedPipeClient
    {
        private string sendID;

        /// <summary>
        /// Names the pipe this channel sends on.
        /// </summary>
        public void SetSend(string pipeName)
        {
            sendID = pipeName;
        }

        /// <summary>
        /// The name of the pipe this channel sends on; null until one is set.
        /// </summary>
        public string GetSendID()
        {
            return sendID;
        }
    }
}

// Stands in for the named-pipe channel between the whiteboard and the native ink process
// (InkViewModel.ClientNamedPipe / ClientNamedPipe_Native). The native ink process is not in the
// repo: the channel keeps the pipe name it is given and sends nothing.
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

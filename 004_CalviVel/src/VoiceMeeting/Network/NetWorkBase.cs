namespace VoiceMeeting.Network
{
    using VBoard.Helpers;

    /// <summary>The network helper of a session: the configuration the sign-in gave it.</summary>
    public class NetWorkBase
    {
        public NetWorkBase(SessionConfiguration configuration)
        {
            this.Configuration = configuration;
        }

        public SessionConfiguration Configuration { get; private set; }
    }
}

namespace InkPad.Protocol.RR
{
    /// <summary>
    /// Base of the REST request bodies that carry the sign-in token (JoinMeetingParameter2).
    /// </summary>
    public class TokenParameterBase
    {
    }
}

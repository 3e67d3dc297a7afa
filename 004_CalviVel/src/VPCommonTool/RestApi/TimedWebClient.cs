/*
 * A WebClient whose requests time out after Timeout milliseconds, 100000 unless set.
 */
namespace VPCommonTool.RestApi
{
    using System;
    using System.Net;

    public class TimedWebClient : WebClient
    {
        /// <summary>Milliseconds a request may take.</summary>
        public int Timeout { get; set; } = 100000;

        protected override WebRequest GetWebRequest(Uri address)
        {
            var request = base.GetWebRequest(address);
            // Each request the client creates gets the current value, so a change to Timeout
            // affects later requests only.
            request.Timeout = this.Timeout;
            return request;
        }
    }
}

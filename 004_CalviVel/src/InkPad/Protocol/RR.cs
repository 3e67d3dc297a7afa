namespace InkPad.Protocol
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>What a share asks the data channel for.</summary>
    public enum DocShareResourceType
    {
        Meeting = 1,
    }

    /// <summary>The monitoring a data-channel request asks for.</summary>
    public enum MonitorTaskType
    {
        None = 0,
    }

    /// <summary>A data-channel room: its client (CID, the group) and room number (-1: none).</summary>
    public class UID
    {
        public int roomID { get; set; }

        public string clientType { get; set; }

        public string CID { get; set; }

        public int RoomID
        {
            get { return this.roomID; }
        }
    }

    /// <summary>A service's result values by name; as text, its values joined by commas.</summary>
    public class ResultMap : Dictionary<string, string>
    {
        public override string ToString()
        {
            return string.Join(",", this.Values);
        }
    }
}

// The data channel and REST services' request and response, in the namespace the callers import.
namespace InkPad.Protocol.RR
{
    /// <summary>A request to the data channel: its type, resource, group, client address and monitoring.</summary>
    public class Request
    {
        public Request(int type, int resourceType, string groupID, string ip, MonitorTaskType monitor)
        {
            this.Type = type;
            this.ResourceType = resourceType;
            this.GroupID = groupID;
            this.Ip = ip;
            this.Monitor = monitor;
        }

        public int Type { get; private set; }

        public int ResourceType { get; private set; }

        public string GroupID { get; private set; }

        public string Ip { get; private set; }

        public MonitorTaskType Monitor { get; private set; }
    }

    /// <summary>
    /// A service's answer: the data channel's room (id, address, group code, room password,
    /// token) or error, and the REST services' envelope (Result, GetResult, Source).
    /// </summary>
    public class Response
    {
        public Response()
        {
        }

        public Response(UID id, string error, string url)
        {
            this.id = id;
            this.error = error;
            this.url = url;
        }

        public UID id { get; set; }

        public string status { get; set; }

        public string url { get; set; }

        public string error { get; set; }

        public string Ip { get; set; }

        public string Groupcode { get; set; }

        public string about { get; set; }

        public string Host { get; set; }

        public int Port { get; set; }

        public string roomPassword { get; set; }

        public string Roomhost { get; set; }

        public int Roomport { get; set; }

        public string accessToken { get; set; }

        public string Result { get; set; }

        public ResultMap GetResult { get; set; }

        public string Source { get; set; }
    }
}

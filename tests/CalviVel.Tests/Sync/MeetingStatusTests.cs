using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using global::CalviVel.Data;
using InkPad.Common;
using InkPad.Common.Net;
using InkPad.Protocol.WP;
using InkPad.Protocol.WP.Common;
using InkPad.Protocol.WP.Control;
using InkPad.Protocol.WP.Meta;
using InkPad.Protocol.WP.Notify;
using WhiteboardRelay;
using Xunit;

namespace CalviVel.Tests.Sync
{
    // RemoteClipManager and the synchronizers hold WPF strokes (Clip, InkPadCanvas) and do not load
    // under Mono; the meeting state they keep (MeetingSessionManager) does. The host's page change
    // goes out as UpdateMeetingStatusProtocol (RemoteClipManager.OnActiveClipChanged) and each
    // participant keeps it with MeetingSessionManager.Update (the UpdateMeetingStatus handler).
    public class MeetingStatusTests
    {
        static readonly BinaryFormatFactory<ProtocolBase> Factory = new BinaryFormatFactory<ProtocolBase>();

        static AsyncTcpClient Join(int port, BlockingCollection<ProtocolBase> received, string identity)
        {
            var client = new AsyncTcpClient();
            client.DataReceived += (s, e) => received.Add(Factory.Deserialize(e.Data, e.Offset, e.Length));
            client.Connect(new IPEndPoint(IPAddress.Loopback, port));
            Send(client, new InitializeProtocol { Identity = identity, ClipGroup = new ClipGroupData { ClipIds = new List<Guid> { Guid.NewGuid() } } });
            return client;
        }

        static void Send(AsyncTcpClient client, ProtocolBase message)
        {
            byte[] bytes = Factory.Serialize(message);
            client.SendMsg(bytes, 0, bytes.Length);
        }

        static T Next<T>(BlockingCollection<ProtocolBase> received) where T : ProtocolBase
        {
            while (received.TryTake(out var m, TimeSpan.FromSeconds(5)))
                if (m is T t) return t;
            throw new TimeoutException(typeof(T).Name);
        }

        [Fact]
        public void TheHostsStatusGivesAParticipantTheLockTheActivePageAndTheMembers()
        {
            Guid page = Guid.NewGuid();
            var hostIn = new BlockingCollection<ProtocolBase>();
            var guestIn = new BlockingCollection<ProtocolBase>();
            using (var relay = new Relay(0))
            {
                relay.Start();
                using (var host = Join(relay.Port, hostIn, "host"))
                {
                    Assert.True(Next<InitializeProtocol>(hostIn).IsHost);
                    using (Join(relay.Port, guestIn, "guest"))
                    {
                        Assert.False(Next<InitializeProtocol>(guestIn).IsHost);
                        Send(host, new UpdateMeetingStatusProtocol
                        {
                            MeetingID = "123456",
                            IsLocked = true,
                            ActiveClipID = page,
                            Sessions = new List<SessionData> { new SessionData { UserID = "h", Name = "Host" }, new SessionData { UserID = "g", Name = "Guest" } },
                        });

                        var meeting = new MeetingSessionManager();
                        meeting.Update(Next<UpdateMeetingStatusProtocol>(guestIn));
                        Assert.True(meeting.InMeeting);
                        Assert.True(meeting.IsLocked);
                        Assert.Equal(page, meeting.ActiveClipID);
                        Assert.Equal(new[] { "h", "g" }, meeting.SessionsSnap.Select(s => s.UserID));
                    }
                }
            }
        }
    }
}

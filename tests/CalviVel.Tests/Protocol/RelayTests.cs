/*
 * Starts an in-process Relay on a free port and connects AsyncTcpClient clients to it over
 * loopback. The clients exchange ProtocolBase messages through one shared factory. Client wraps
 * one connection: it deserializes incoming data into a blocking queue and records errors and
 * closing. Next<T> reads that queue, skipping other message types. The tests cover initializing a
 * host and a guest, forwarding between them, replaying page content to a late joiner, and refusing
 * a message past a size cap.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using InkPad.Common;
using InkPad.Common.Net;
using InkPad.Protocol.WP;
using InkPad.Protocol.WP.Control;
using InkPad.Protocol.WP.Data;
using InkPad.Protocol.WP.Meta;
using InkPad.Protocol.WP.Notify;
using WhiteboardRelay;
using Xunit;

namespace CalviVel.Tests.Protocol
{
    public class RelayTests
    {
        /// <summary>
        /// Static so senders and receivers in all tests use the same serialization.
        /// </summary>
        static readonly BinaryFormatFactory<ProtocolBase> Factory = new BinaryFormatFactory<ProtocolBase>();

        sealed class Client : IDisposable
        {
            public readonly AsyncTcpClient Tcp = new AsyncTcpClient();
            /// <summary>
            /// Filled on the TCP client's event thread and drained by Next on the test thread.
            /// </summary>
            public readonly BlockingCollection<ProtocolBase> Received = new BlockingCollection<ProtocolBase>();
            public readonly ConcurrentQueue<Exception> Errors = new ConcurrentQueue<Exception>();
            public readonly ManualResetEventSlim Closed = new ManualResetEventSlim();

            /// <summary>
            /// The handlers are attached before Connect, so nothing the relay sends right away is
            /// missed.
            /// </summary>
            public Client(int port, int maxBufferSize = 1 << 20)
            {
                Tcp.MaxBufferSize = maxBufferSize;
                // Each event's segment is deserialized as one whole message.
                Tcp.DataReceived += (s, e) => Received.Add(Factory.Deserialize(e.Data, e.Offset, e.Length));
                Tcp.Error += (s, e) => Errors.Enqueue(e.GetException());
                Tcp.Closed += (s, e) => Closed.Set();
                Tcp.Connect(new IPEndPoint(IPAddress.Loopback, port));
            }

            public void Send(ProtocolBase message)
            {
                byte[] bytes = Factory.Serialize(message);
                Tcp.SendMsg(bytes, 0, bytes.Length);
            }

            // The next message of type T; others before it are skipped.
            public T Next<T>() where T : ProtocolBase
            {
                // Each take waits up to 5 seconds. Messages of other types are dropped for good,
                // so a later Next cannot see them.
                while (Received.TryTake(out var m, TimeSpan.FromSeconds(5)))
                    if (m is T t) return t;
                // The message is the type's name, showing which wait timed out.
                throw new TimeoutException(typeof(T).Name);
            }

            public void Dispose() => Tcp.Dispose();
        }

        static Relay StartRelay()
        {
            // Port 0 lets the system pick a free port, and relay.Port reports the one chosen.
            var relay = new Relay(0) { MaxBufferSize = 1 << 20 };
            relay.Start();
            return relay;
        }

        [Fact]
        public void TwoClientsExchangeMessagesThroughTheRelay()
        {
            Guid page1 = Guid.NewGuid(), page2 = Guid.NewGuid();
            using (var relay = StartRelay())
            using (var host = new Client(relay.Port))
            using (var guest = new Client(relay.Port))
            {
                // The host's initialization brings the page group: one page, 1920 by 1080.
                host.Send(new InitializeProtocol { Identity = "host", ActiveClipID = page1, ClipGroup = new ClipGroupData { Id = Guid.NewGuid(), Width = 1920, Height = 1080, ClipIds = new List<Guid> { page1 } } });
                var hostInit = host.Next<InitializeProtocol>();
                // The first client to initialize is answered as host here.
                Assert.True(hostInit.IsHost);
                host.Send(new NewClipProtocol { ClipID = page2, Index = 1, Seq = 1 });
                // The relay acknowledges the new page with a result that carries its clip ID.
                Assert.Equal(page2, host.Next<ClientDataOnOKServerResultProtocol>().ClipID);

                // the guest joins late and gets the page list
                guest.Send(new InitializeProtocol { Identity = "guest" });
                var guestInit = guest.Next<InitializeProtocol>();
                Assert.False(guestInit.IsHost);
                Assert.NotEqual(hostInit.SessionID, guestInit.SessionID);
                // The late guest sees the page the host added at index 1 after the first page.
                Assert.Equal(new[] { page1, page2 }, guestInit.ClipGroup.ClipIds);
                Assert.Equal(page1, guestInit.ActiveClipID);
                Assert.Equal(1920, guestInit.ClipGroup.Width);

                // a burst: several messages share one read, and must still come out in order
                for (int seq = 2; seq <= 11; seq++)
                    host.Send(new AddOrRemoveStrokeProtocol { ClipID = page2, Seq = seq, Added = new List<StrokeData> { new StrokeData { Id = Guid.NewGuid(), PointFirst = new StylusPoint { X = seq } } } });
                // Next skips any other message types the guest receives in between.
                var strokes = Enumerable.Range(0, 10).Select(_ => guest.Next<AddOrRemoveStrokeProtocol>()).ToList();
                Assert.Equal(Enumerable.Range(2, 10), strokes.Select(p => p.Seq));
                // strokes[1] is the one sent with seq 3, whose point X was set to 3.
                Assert.Equal(3f, strokes[1].Added[0].PointFirst.X);

                guest.Send(new ClearStrokesProtocol { ClipID = page2, SessionID = guestInit.SessionID });
                // Forwarding also runs from guest to host.
                Assert.Equal(guestInit.SessionID, host.Next<ClearStrokesProtocol>().SessionID);
            }
        }

        [Fact]
        public void LateJoinerGetsThePagesContent()
        {
            Guid page1 = Guid.NewGuid(), page2 = Guid.NewGuid();
            // Three strokes whose first points have X equal to 1, 2 and 3.
            StrokeData[] strokes = Enumerable.Range(1, 3).Select(x => new StrokeData { Id = Guid.NewGuid(), PointFirst = new StylusPoint { X = x } }).ToArray();
            using (var relay = StartRelay())
            using (var host = new Client(relay.Port))
            using (var guest = new Client(relay.Port))
            {
                host.Send(new InitializeProtocol { Identity = "host", ClipGroup = new ClipGroupData { Id = Guid.NewGuid(), ClipIds = new List<Guid> { page1 } } });
                host.Next<InitializeProtocol>();
                host.Send(new NewClipProtocol { ClipID = page2, Index = 1, Background = 1, Seq = 1 });
                // After these three messages, page1 holds only stroke 2 (added 1 and 2, then
                // removed 1) and page2 holds stroke 3.
                host.Send(new AddOrRemoveStrokeProtocol { ClipID = page1, Seq = 2, Added = strokes.Take(2).ToList() });
                host.Send(new AddOrRemoveStrokeProtocol { ClipID = page1, Seq = 3, Removed = new List<Guid> { strokes[0].Id } });
                host.Send(new AddOrRemoveStrokeProtocol { ClipID = page2, Seq = 4, Added = strokes.Skip(2).ToList() });
                // Discards acknowledgements until seq 4, the last one sent, so the relay holds all
                // the content before the guest joins.
                while (host.Next<ClientDataOnOKServerResultProtocol>().Seq != 4) { }

                guest.Send(new InitializeProtocol { Identity = "guest" });
                guest.Next<InitializeProtocol>();
                // One clip-data response per page, arriving in page order.
                var pages = new[] { guest.Next<ResponseClipDataProtocol>(), guest.Next<ResponseClipDataProtocol>() };
                Assert.Equal(new[] { page1, page2 }, pages.Select(p => p.ClipID));
                Assert.Equal(new[] { strokes[1].Id }, pages[0].ClipData.Strokes.Select(d => d.Id));
                Assert.Equal(3f, pages[1].ClipData.Strokes.Single().PointFirst.X);
                // The background set in NewClipProtocol is replayed with the page.
                Assert.Equal(1, pages[1].ClipData.Background);
            }
        }

        [Fact]
        public void MessagePastTheSizeCapIsRefused()
        {
            using (var relay = StartRelay())
            using (var sender = new Client(relay.Port))
            using (var small = new Client(relay.Port, 16 * 1024))
            {
                // Both initialize so that the relay forwards between them.
                sender.Send(new InitializeProtocol());
                small.Send(new InitializeProtocol());
                sender.Next<InitializeProtocol>();
                small.Next<InitializeProtocol>();

                // refused before sending
                Assert.Throws<ArgumentOutOfRangeException>(() => sender.Tcp.SendMsg(new byte[1 << 20], 0, 1 << 20));
                // A refusal on the sending side leaves the connection open.
                Assert.True(sender.Tcp.IsConnected);

                // refused by the receiver: it reports the error and drops the connection
                var noise = new byte[64 * 1024];
                // A fixed seed makes the 65,536 bytes of noise the same on every run; that is four
                // times the receiver's 16,384-byte cap.
                new Random(1).NextBytes(noise);
                sender.Send(new DataProtocol { Content = noise });
                Assert.True(small.Closed.Wait(TimeSpan.FromSeconds(5)));
                // Exactly one error is reported, and no message reaches Received.
                Assert.IsType<ArgumentOutOfRangeException>(small.Errors.Single());
                Assert.Empty(small.Received);
                Assert.False(small.Tcp.IsConnected);
            }
        }
    }
}

// Stands in for the meeting's whiteboard server: a TCP relay on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using InkPad.Common;
using InkPad.Common.Net;
using InkPad.Common.Net.Facility;
using InkPad.Protocol.WP;
using InkPad.Protocol.WP.Control;
using InkPad.Protocol.WP.Data;
using InkPad.Protocol.WP.Meta;
using InkPad.Protocol.WP.Notify;

namespace WhiteboardRelay
{
    // The CalviVel clients (host and participants are both this program) connect to it over TCP; messages are
    // InkPad.Protocol.WP.* objects, BinaryFormatter + GZip (BinaryFormatFactory), each followed by
    // StaticValue.Terminator. The relay listens on 127.0.0.1 only and:
    // - answers InitializeProtocol with a session ID, the host flag (the first client while no host
    //  is connected), the board (canvas size and page list) and the active page;
    // - answers HeartbeatProtocol; closes the connection on CloseProtocol;
    // - passes every other message unchanged to the other initialized clients, in arrival order,
    //  and acknowledges it to the sender with ClientDataOnOKServerResultProtocol (same Seq);
    // - keeps the page list from NewClip/DeleteClip/ClearClips/NewClipGroup and the active page from
    //  UpdateMeetingStatus, and each page's content (background, transform, strokes, elements) from
    //  the page edits, in the host's canvas coordinates as on the wire; a client that joins a board it
    //  did not bring gets, after the answer to its InitializeProtocol, a ResponseClipDataProtocol for
    //  each page.
    public sealed class Relay : IDisposable
    {
        readonly TcpListener listener;
        readonly BinaryFormatFactory<ProtocolBase> factory = new BinaryFormatFactory<ProtocolBase>();
        readonly object locker = new object();
        readonly List<Peer> peers = new List<Peer>();
        readonly ClipGroupData board = new ClipGroupData { Id = Guid.NewGuid(), ClipIds = new List<Guid>() };
        readonly Dictionary<Guid, ClipData> contents = new Dictionary<Guid, ClipData>();
        Guid activeClipID;
        Peer host;

        public Relay(int port)
        {
            listener = new TcpListener(IPAddress.Loopback, port);
        }

        /// <summary>Cap of one message (with terminator) per connection; a longer one closes the connection.</summary>
        public int MaxBufferSize { get; set; } = StaticValue.MaxLength;

        public int Port => ((IPEndPoint)listener.LocalEndpoint).Port;

        public void Start()
        {
            listener.Start();
            listener.BeginAcceptSocket(OnAccept, null);
        }

        public void Stop()
        {
            listener.Stop();
            Peer[] all;
            lock (locker) all = peers.ToArray();
            foreach (var p in all) p.Close();
        }

        public void Dispose() => Stop();

        void OnAccept(IAsyncResult ar)
        {
            Socket socket;
            try { socket = listener.EndAcceptSocket(ar); }
            catch (ObjectDisposedException) { return; }
            catch (SocketException) { return; }
            var peer = new Peer(this, socket);
            lock (locker) peers.Add(peer);
            Console.WriteLine("connected " + peer.Id);
            peer.BeginReceive();
            try { listener.BeginAcceptSocket(OnAccept, null); } catch (ObjectDisposedException) { }
        }

        void OnClosed(Peer peer)
        {
            lock (locker)
            {
                peers.Remove(peer);
                if (host == peer) host = null;
            }
            Console.WriteLine("closed " + peer.Id);
        }

        // Runs on the peer's receive thread, one message at a time, in arrival order.
        void OnMessage(Peer from, byte[] frame)
        {
            ProtocolBase msg;
            try { msg = factory.Deserialize(frame, 0, frame.Length); }
            catch (Exception ex)
            {
                Console.WriteLine("dropped unreadable message from " + from.Id + ": " + ex.Message);
                return;
            }
            lock (locker)
            {
                if (msg is InitializeProtocol init)
                {
                    bool brought = board.ClipIds.Count == 0;
                    from.Send(factory.Serialize(Initialize(from, init)));
                    if (!brought)
                        foreach (Guid page in board.ClipIds)
                            from.Send(factory.Serialize(new ResponseClipDataProtocol { ClipID = page, ClipData = Content(page), Time = DateTime.Now }));
                    return;
                }
                if (msg is HeartbeatProtocol)
                {
                    from.Send(factory.Serialize(new HeartbeatProtocol { Time = DateTime.Now }));
                    return;
                }
                if (msg is CloseProtocol)
                {
                    from.Close();
                    return;
                }
                KeepPages(msg);
                KeepContent(msg);
                var to = peers.Where(p => p != from && p.Initialized).ToList();
                foreach (var p in to) p.Send(frame);
                Console.WriteLine("passed " + msg + " to " + to.Count);
                var clipID = msg.GetType().GetProperty("ClipID")?.GetValue(msg);
                from.Send(factory.Serialize(new ClientDataOnOKServerResultProtocol
                {
                    Seq = msg.Seq,
                    ClipID = clipID is Guid id ? id : Guid.Empty,
                    Result = true,
                    Time = DateTime.Now
                }));
            }
        }

        InitializeProtocol Initialize(Peer from, InitializeProtocol request)
        {
            bool isHost = host == null;
            if (isHost)
            {
                host = from;
                var group = request.ClipGroup;
                if (group != null)
                {
                    if (group.Width > 0 && group.Height > 0)
                    {
                        board.Width = group.Width;
                        board.Height = group.Height;
                    }
                    // The first host brings its pages; later ones find the board as it was left.
                    if (board.ClipIds.Count == 0 && group.ClipIds != null && group.ClipIds.Count > 0)
                    {
                        board.Id = group.Id;
                        board.Title = group.Title;
                        board.ClipIds.AddRange(group.ClipIds);
                        activeClipID = request.ActiveClipID;
                    }
                }
            }
            from.Initialized = true;
            Console.WriteLine("initialize " + from.Id + " " + request.Identity + " host=" + isHost + " pages=" + board.ClipIds.Count);
            return new InitializeProtocol
            {
                SessionID = from.Id,
                IsHost = isHost,
                ClipGroup = new ClipGroupData
                {
                    Id = board.Id,
                    Title = board.Title,
                    Width = board.Width,
                    Height = board.Height,
                    ClipIds = new List<Guid>(board.ClipIds)
                },
                ActiveClipID = activeClipID,
                Time = DateTime.Now
            };
        }

        void KeepPages(ProtocolBase msg)
        {
            switch (msg)
            {
                case NewClipProtocol n when !board.ClipIds.Contains(n.ClipID):
                    board.ClipIds.Insert(Math.Max(0, Math.Min(n.Index, board.ClipIds.Count)), n.ClipID);
                    Content(n.ClipID).Background = n.Background;
                    break;
                case DeleteClipProtocol d:
                    board.ClipIds.Remove(d.ClipID);
                    contents.Remove(d.ClipID);
                    break;
                case ClearClipsProtocol _:
                    board.ClipIds.Clear();
                    contents.Clear();
                    break;
                case NewClipGroupProtocol g:
                    board.Id = Guid.TryParse(g.ClipGroup?.Id, out Guid gid) ? gid : Guid.NewGuid();
                    board.Title = g.ClipGroup?.Name;
                    board.ClipIds.Clear();
                    contents.Clear();
                    break;
                case UpdateMeetingStatusProtocol u:
                    activeClipID = u.ActiveClipID;
                    break;
            }
        }

        // A page's content as the client's ResponseClipData handler applies it; a page no edit
        // has reached has the background a new page has (BackgroundType.Transparent).
        ClipData Content(Guid id)
        {
            if (!contents.TryGetValue(id, out ClipData page))
                contents[id] = page = new ClipData { Id = id, Background = 6, Strokes = new List<StrokeData>(), Elements = new List<ElementData>() };
            return page;
        }

        // The page edits, applied as the clients' handlers apply them.
        void KeepContent(ProtocolBase msg)
        {
            switch (msg)
            {
                case ChangeClipBackgroundProtocol b:
                    Content(b.ClipID).Background = b.Background;
                    break;
                case TransformClipProtocol t when t.Matrix != null:
                    Content(t.ClipID).RenderTransform = t.Matrix;
                    break;
                case ClearStrokesProtocol c:
                    Content(c.ClipID).Strokes.Clear();
                    Content(c.ClipID).Elements.Clear();
                    break;
                case AddOrRemoveStrokeProtocol a:
                    var strokes = Content(a.ClipID).Strokes;
                    strokes.RemoveAll(s => a.Removed?.Contains(s.Id) == true);
                    strokes.AddRange((a.Added ?? new List<StrokeData>()).Where(s => !strokes.Any(k => k.Id == s.Id)));
                    break;
                case AddOrRemoveElementProtocol a:
                    var elements = Content(a.ClipID).Elements;
                    elements.RemoveAll(e => a.Removed?.Contains(e.Id) == true);
                    elements.AddRange((a.Added ?? new List<ElementData>()).Where(e => !elements.Any(k => k.Id == e.Id)));
                    break;
                case TransformElementProtocol t when t.NewMatrix != null:
                    foreach (var e in Content(t.ClipID).Elements.Where(e => e.Id == t.ElementID))
                        e.Matrix = t.NewMatrix;
                    break;
                case TransformStrokeProtocol t when t.Matrix != null:
                    var m = t.Matrix;
                    foreach (var s in Content(t.ClipID).Strokes.Where(s => t.StrokeIDs?.Contains(s.Id) == true))
                        foreach (var p in new[] { s.PointFirst }.Concat(s.Points ?? new List<StylusPoint>()).Where(p => p != null))
                        {
                            float x = p.X;
                            p.X = (float)(x * m.M11 + p.Y * m.M21 + m.OffsetX);
                            p.Y = (float)(x * m.M12 + p.Y * m.M22 + m.OffsetY);
                        }
                    break;
            }
        }

        /// <summary>One client connection: framed receive (in order) and locked sends.</summary>
        sealed class Peer
        {
            readonly Relay relay;
            readonly Socket socket;
            readonly Framer filter;
            readonly byte[] buffer = new byte[64 * 1024];
            readonly object sendLocker = new object();
            bool closed;

            public readonly string Id = Guid.NewGuid().ToString();
            public bool Initialized;

            public Peer(Relay relay, Socket socket)
            {
                this.relay = relay;
                this.socket = socket;
                filter = new Framer(this, StaticValue.Terminator) { MaxBufferSize = relay.MaxBufferSize };
            }

            public void BeginReceive()
            {
                try { socket.BeginReceive(buffer, 0, buffer.Length, SocketFlags.None, OnReceived, null); }
                catch (Exception) { Close(); }
            }

            void OnReceived(IAsyncResult ar)
            {
                int read;
                try { read = socket.EndReceive(ar); }
                catch (Exception) { Close(); return; }
                if (read == 0) { Close(); return; }
                filter.Filter(buffer, 0, read);
                if (!closed) BeginReceive();
            }

            public void Send(byte[] frame)
            {
                try
                {
                    lock (sendLocker)
                        socket.Send(new List<ArraySegment<byte>> { new ArraySegment<byte>(frame), new ArraySegment<byte>(StaticValue.Terminator) });
                }
                catch (Exception) { Close(); }
            }

            public void Close()
            {
                lock (sendLocker)
                {
                    if (closed) return;
                    closed = true;
                }
                try { socket.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
                socket.Close();
                relay.OnClosed(this);
            }

            // The relay takes each client's messages straight from the split, in order, and drops
            // the client at once on an error (TerminatorFilter raises Error through BeginInvoke).
            sealed class Framer : TerminatorFilter
            {
                readonly Peer peer;

                public Framer(Peer peer, byte[] terminator) : base(terminator) { this.peer = peer; }

                protected override void OnDataReceived(object sender, DataEventArgs e)
                {
                    try { peer.relay.OnMessage(peer, e.Data); }
                    catch (Exception ex) { Console.WriteLine("error " + peer.Id + ": " + ex.Message); }
                }

                protected override void OnError(object sender, ErrorEventArgs e)
                {
                    Console.WriteLine("refused " + peer.Id + ": " + e.GetException().Message);
                    peer.Close();
                }
            }
        }
    }
}

/*
 * Keeps one TCP connection and sends and receives messages over it. Connect opens a socket and
 * wraps it in a Connection that holds a receive buffer and a Framer, then starts the receive loop.
 * Each completed read goes through OnReceived into the Framer, which passes whole messages to
 * OnMessage and from there to DataReceived. The next read is posted only after that, so reads on
 * one connection never overlap. The _Connection field is the shared state: Connect sets it only
 * when it is null, Close swaps it to null, and every callback compares its own Connection against
 * it, so a connection that has already been closed stays silent.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using InkPad.Common.Net.Facility;

namespace InkPad.Common.Net
{
    /// <summary>
    /// 白板同步连接的 TCP 客户端。SendMsg 发送一条消息并追加 StaticValue.Terminator；
    /// 接收在后台异步进行，数据经 TerminatorFilter 切分后按到达顺序逐条引发 DataReceived（在接收线程上）。
    /// 连接结束时（任一方关闭、出错、消息超长）引发一次 Closed。
    /// </summary>
    public class AsyncTcpClient : IDisposable
    {
        /// <summary>
        /// Serializes SendMsg calls, so one call's payload and terminator reach the socket before
        /// another call's bytes. It does not guard _Connection.
        /// </summary>
        private readonly object _SendLocker = new object();
        /// <summary>
        /// Null before Connect and after Close. It changes only through Interlocked, and async
        /// callbacks compare against it to tell whether their connection is still the current one.
        /// </summary>
        private Connection _Connection;
        /// <summary>
        /// Copied into the Framer when a Connection is built. Changing it after Connect affects
        /// SendMsg's check but not the live connection's receive limit.
        /// </summary>
        private int _MaxBufferSize = StaticValue.MaxLength;

        public event EventHandler<DataEventArgs> DataReceived;
        public event EventHandler<ErrorEventArgs> Error;
        /// <summary>
        /// Raised on the thread that called Close. That may be the receive thread when the peer
        /// closes or an error occurs.
        /// </summary>
        public event EventHandler Closed;

        /// <summary>
        /// 一条消息（含结束标记）的最大长度，收发都按它检查；在 Connect 之前设置。
        /// 接收缓冲在首次接收时按此大小一次分配。
        /// </summary>
        public int MaxBufferSize
        {
            get { return _MaxBufferSize; }
            set { _MaxBufferSize = value; }
        }

        public bool IsConnected
        {
            // Reads the field once into a local, so a concurrent Close between the null test and
            // the Connected test cannot cause a null dereference.
            get { Connection c = _Connection; return c != null && c.Socket.Connected; }
        }

        /// <summary>
        /// Set after a successful Connect and left alone by Close, so it still names the last peer
        /// after disconnection.
        /// </summary>
        public EndPoint RemoteEndPoint { get; private set; }

        public void Connect(EndPoint endPoint)
        {
            // NoDelay turns off Nagle batching, so each small message is sent without waiting to
            // be coalesced with later ones.
            Socket socket = new Socket(endPoint.AddressFamily, SocketType.Stream, ProtocolType.Tcp) { NoDelay = true };
            // The blocking connect runs before the field is claimed. A second concurrent Connect
            // can therefore open a socket too; whichever call loses the claim closes its own
            // socket below.
            socket.Connect(endPoint);
            Connection c = new Connection(this, socket);
            // A non-null result means a connection is already set, and it is left untouched.
            if (System.Threading.Interlocked.CompareExchange(ref _Connection, c, null) != null)
            {
                socket.Close();
                throw new InvalidOperationException("已经连接");
            }
            // Set only after the claim succeeds, so a rejected Connect keeps the previous value.
            RemoteEndPoint = endPoint;
            BeginReceive(c);
        }

        /// <summary>
        /// 同步发送 data 中的一段并追加结束标记；多线程调用时消息不会交错。
        /// 超过 MaxBufferSize 时抛出 ArgumentOutOfRangeException，未连接时抛出 InvalidOperationException。
        /// </summary>
        public void SendMsg(byte[] data, int offset, int length)
        {
            // Checks the framed size, payload plus terminator, before touching the socket. With a
            // limit L and a terminator of t bytes, a payload of L - t bytes passes and L - t + 1
            // throws.
            if (length + StaticValue.Terminator.Length > _MaxBufferSize)
                throw new ArgumentOutOfRangeException("length", "消息超过最大长度");
            // A local copy, so the null test and the Send use the same connection even if Close
            // runs in between. A Send on a socket that Close has since closed throws from the
            // socket.
            Connection c = _Connection;
            if (c == null)
                throw new InvalidOperationException("未连接");
            lock (_SendLocker)
            {
                // Both segments go out in one gather send, so the payload is not copied into a
                // joined array first.
                c.Socket.Send(new List<ArraySegment<byte>>
                {
                    new ArraySegment<byte>(data, offset, length),
                    new ArraySegment<byte>(StaticValue.Terminator)
                });
            }
        }

        public void Close()
        {
            // The atomic swap lets only one caller get past the null check, so repeated or
            // concurrent Close calls shut the socket once and raise Closed once.
            Connection c = System.Threading.Interlocked.Exchange(ref _Connection, null);
            if (c == null) return;
            // Shutdown can throw when the socket is no longer connected, for example after a
            // reset. Ignoring that lets Close still close the socket and raise Closed.
            try { c.Socket.Shutdown(SocketShutdown.Both); } catch (SocketException) { }
            // Closing ends the pending read with an exception, which OnFailed drops because this
            // connection is no longer current.
            c.Socket.Close();
            // Copies the delegate, so an unsubscribe on another thread between the null test and
            // the call cannot cause a null call.
            EventHandler closed = Closed;
            if (closed != null) closed(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>
        /// Posts one read into the whole buffer. A synchronous failure, such as an already closed
        /// socket, goes to OnFailed the same way as a failed completion.
        /// </summary>
        private void BeginReceive(Connection c)
        {
            try
            {
                c.Socket.BeginReceive(c.Buffer, 0, c.Buffer.Length, SocketFlags.None, OnReceived, c);
            }
            catch (Exception ex)
            {
                OnFailed(c, ex);
            }
        }

        private void OnReceived(IAsyncResult ar)
        {
            Connection c = (Connection)ar.AsyncState;
            int read;
            try
            {
                read = c.Socket.EndReceive(ar);
            }
            catch (Exception ex)
            {
                OnFailed(c, ex);
                return;
            }
            // Zero bytes means the peer shut down its side. Close runs only if this connection is
            // still current, since a local Close has already raised Closed.
            if (read == 0)
            {
                if (c == _Connection) Close();
                return;
            }
            // Runs on this callback thread and may raise DataReceived several times, or close the
            // client through Framer.OnError, before returning.
            c.Filter.Filter(c.Buffer, 0, read);
            // The next read is posted only after Filter returns, so the shared buffer is not
            // overwritten while it is still being split. The check ends the loop once a handler or
            // the framer has closed this connection.
            if (c == _Connection) BeginReceive(c);
        }

        /// <summary>
        /// 本端已关闭的连接上的异常不再报告。
        /// </summary>
        private void OnFailed(Connection c, Exception ex)
        {
            if (c != _Connection) return;
            // Error is raised before Close, so handlers see the exception before Closed.
            OnError(ex);
            Close();
        }

        private void OnError(Exception ex)
        {
            EventHandler<ErrorEventArgs> error = Error;
            if (error != null) error(this, new ErrorEventArgs(ex));
        }

        private void OnMessage(DataEventArgs e)
        {
            EventHandler<DataEventArgs> received = DataReceived;
            // With no subscriber the message is dropped, but framing has already happened, so the
            // stream stays in step.
            if (received == null) return;
            try
            {
                received(this, e);
            }
            catch (Exception ex)
            {
                // A handler exception is reported, but the connection stays open and later
                // messages keep arriving.
                OnError(ex);
            }
        }

        /// <summary>
        /// Pairs one socket with its own buffer and framer, so a later Connect never shares state
        /// with a closed connection. It travels to callbacks as AsyncState.
        /// </summary>
        private sealed class Connection
        {
            public readonly Socket Socket;
            /// <summary>
            /// The size of each read, independent of MaxBufferSize. One read may hold part of a
            /// message or several messages.
            /// </summary>
            public readonly byte[] Buffer = new byte[64 * 1024];
            public readonly Framer Filter;

            public Connection(AsyncTcpClient owner, Socket socket)
            {
                Socket = socket;
                // Takes the limit as it stands at construction, which is why MaxBufferSize has to
                // be set before Connect for it to affect receiving.
                Filter = new Framer(owner, StaticValue.Terminator) { MaxBufferSize = owner._MaxBufferSize };
            }
        }

        /// <summary>
        /// 切分出的消息直接交给客户端，按到达顺序；TerminatorFilter 的 Error 经 BeginInvoke 引发，
        /// 这里改为立即断开连接（超长之后的字节已无法切分）。
        /// </summary>
        private sealed class Framer : TerminatorFilter
        {
            private readonly AsyncTcpClient _Owner;

            public Framer(AsyncTcpClient owner, byte[] terminator) : base(terminator)
            {
                _Owner = owner;
            }

            protected override void OnDataReceived(object sender, DataEventArgs e)
            {
                // Forwarded synchronously within Filter, which keeps messages in arrival order.
                _Owner.OnMessage(e);
            }

            protected override void OnError(object sender, ErrorEventArgs e)
            {
                _Owner.OnError(e.GetException());
                // Runs inside Filter on the receive thread, so OnReceived's current-connection
                // check then stops the loop.
                _Owner.Close();
            }
        }
    }
}

// Stands in for the named-pipe library PipeCommunication, over System.IO.Pipes (one JSON message a line).
namespace PipeCommunication
{
    using System;
    using System.IO;
    using System.IO.Pipes;
    using System.Text;
    using System.Threading;
    using Newtonsoft.Json;

    public delegate void ConnectionEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection)
        where TRead : class where TWrite : class;

    public delegate void ConnectionMessageEventHandler<TRead, TWrite>(NamedPipeConnection<TRead, TWrite> connection, TRead message)
        where TRead : class where TWrite : class;

    /// <summary>
    /// A client of the server's pipe (PipeName on this machine). Start connects in the background
    /// and raises ServerMessage for each message the server sends, then Disconnected when the pipe
    /// closes.
    /// </summary>
    public class NamedPipeClient<T> where T : class
    {
        private NamedPipeConnection<T, T> connection;

        public NamedPipeClient(string pipeName)
        {
            this.PipeName = pipeName;
        }

        public string PipeName { get; set; }

        public event ConnectionMessageEventHandler<T, T> ServerMessage;

        public event ConnectionEventHandler<T, T> Disconnected;

        /// <summary>
        /// Connects to PipeName on a background thread (waiting for the server to open it) and
        /// reads the server's messages.
        /// </summary>
        public void Start()
        {
            var thread = new Thread(() =>
            {
                NamedPipeClientStream stream = null;
                try
                {
                    stream = new NamedPipeClientStream(".", this.PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
                    stream.Connect();
                }
                catch (Exception e) when (e is IOException || e is ArgumentException)
                {
                    // No such pipe (or no usable name): the client stays unconnected.
                    stream?.Dispose();
                    return;
                }
                var open = new NamedPipeConnection<T, T>(stream);
                this.connection = open;
                open.ReadAll(m => this.ServerMessage?.Invoke(open, m));
                if (this.connection == open)
                {
                    this.connection = null;
                }
                this.Disconnected?.Invoke(open);
            });
            thread.IsBackground = true;
            thread.Name = "NamedPipeClient " + this.PipeName;
            thread.Start();
        }

        /// <summary>Writes the message to the server; throws when the client is not connected.</summary>
        public void PushMessage(T message)
        {
            var open = this.connection;
            if (open == null)
            {
                throw new IOException("The pipe " + this.PipeName + " is not connected.");
            }
            open.PushMessage(message);
        }

        /// <summary>
        /// Sends one message on its own connection to PipeName and passes the server's reply (null
        /// when it closes without one) to the callback.
        /// </summary>
        public void PushMessage(T message, Action<T> callback)
        {
            using (var stream = new NamedPipeClientStream(".", this.PipeName, PipeDirection.InOut))
            {
                stream.Connect(5000);
                var open = new NamedPipeConnection<T, T>(stream);
                open.PushMessage(message);
                var reply = open.ReadMessage();
                callback?.Invoke(reply);
            }
        }
    }

    /// <summary>One open pipe: reads TRead and writes TWrite, one JSON line each.</summary>
    public class NamedPipeConnection<TRead, TWrite> where TRead : class where TWrite : class
    {
        private readonly StreamReader reader;
        private readonly StreamWriter writer;
        private readonly object writeLock = new object();

        public NamedPipeConnection(Stream stream)
        {
            this.reader = new StreamReader(stream, new UTF8Encoding(false));
            this.writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true };
        }

        public void PushMessage(TWrite message)
        {
            lock (this.writeLock)
            {
                this.writer.WriteLine(JsonConvert.SerializeObject(message));
            }
        }

        /// <summary>The next message, or null when the pipe is closed.</summary>
        public TRead ReadMessage()
        {
            try
            {
                var line = this.reader.ReadLine();
                return line == null ? null : JsonConvert.DeserializeObject<TRead>(line);
            }
            catch (IOException)
            {
                return null;
            }
        }

        internal void ReadAll(Action<TRead> received)
        {
            TRead message;
            while ((message = this.ReadMessage()) != null)
            {
                received(message);
            }
        }
    }

    /// <summary>A command to or from the other process, with its data.</summary>
    public class PipeMessage
    {
        public string CommandType { get; set; }

        public string Message { get; set; }
    }
}

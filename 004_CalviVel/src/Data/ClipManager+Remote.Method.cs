namespace CalviVel.Data
{
    using InkPad.Common;
    using InkPad.Common.Net;
    using InkPad.Protocol.WP;
    using InkPad.Protocol.WP.Common;
    using InkPad.Protocol.WP.Control;
    using InkPad.Protocol.WP.Data;
    using InkPad.Protocol.WP.Meta;
    using InkPad.Protocol.WP.Notify;
    using Microsoft.Practices.Prism;
    using CommonServiceLocator;
    using Unity;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Threading;
    using System.Windows;
    using System.Windows.Ink;
    using CalviVel.Utility;
    using CalviVel.Controls.InkPad;
    using CalviVel.ViewModel;
    using Calvivel.OSS.Provider;

    public partial class RemoteClipManager
    {
        #region 发送准化

        /// <summary>
        /// Puts a message in the send queue, numbered (Seq), with this client's session and the
        /// time; the send thread sends the queue in order. A full queue makes the caller wait. An
        /// undo or redo (DataProtocol) goes as the stroke or element message it stands for.
        /// Without a connection there is no queue, and nothing is sent.
        /// </summary>
        public override void SendProtocol(ProtocolBase protocol)
        {
            if (protocol is DataProtocol)
                protocol = FromDataProtocol((DataProtocol)protocol);
            MessageQueue<SendProtocolContext> buffer = this.SendBuffer;
            if (protocol == null || buffer == null)
                return;
            protocol.Seq = Interlocked.Increment(ref this.seq);
            protocol.SessionID = this.SessionID;
            protocol.Time = DateTime.Now;
            buffer.Enqueue(new SendProtocolContext { Data = protocol });
        }

        #endregion

        /// <summary>
        /// Leaves the meeting's board: the server hears CloseProtocol, the connection ends, and
        /// Closed is raised (Normal).
        /// </summary>
        public void Close()
        {
            StopKeepAliveTimer();
            AsyncTcpClient client = this._Client;
            if (client == null || !client.IsConnected)
                return;
            this.Reason = CloseReason.Normal;
            try
            {
                byte[] bytes = this._ProtocolFactory.Serialize(new CloseProtocol { Reason = CloseReason.Normal, SessionID = this.SessionID, Time = DateTime.Now });
                client.SendMsg(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Logger.Error("白板连接关闭", ex);
            }
            client.Close();
        }

        /// <summary>
        /// Connects to the meeting's whiteboard server and asks it for the board
        /// (InitializeProtocol with this client's identity and pages); its answer brings the
        /// page list (Initialize). Also used by the keep-alive timer to connect again. A server
        /// that cannot be reached leaves the board unconnected (IsConnected false).
        /// </summary>
        public void Connect(EndPoint endPoint, string identity)
        {
            this.remoteEndPoint = endPoint;
            this.securityKey = identity;
            if (this.SendBuffer == null)
            {
                // Until the server answers, the board is one page of its own.
                if (this.Count == 0)
                    OnInitializeData();
                if (endPoint == null)
                    return;
                if (this.keepAliveSuccessInterval == 0)
                    this.keepAliveSuccessInterval = 15000;
                this._ProtocolProcessMethods = new Dictionary<Type, MethodInfo>();
                AppendProtocolProcessMethods(this.GetType());
                this.SendBuffer = new MessageQueue<SendProtocolContext>();
                this.ReceiveBuffer = new MessageQueue<ReceiveProtocolContext>();
                this._SendProtocolThread = new Thread(SendProtocolThreadMethod) { IsBackground = true, Name = "WhiteboardSend" };
                this._ReceiveProtocolThread = new Thread(ReceiveProtocolThreadMethod) { IsBackground = true, Name = "WhiteboardReceive" };
                this._SendProtocolThread.Start();
                this._ReceiveProtocolThread.Start();
            }

            AsyncTcpClient client = new AsyncTcpClient();
            client.DataReceived += OnP2PDataReceived;
            client.Closed += (s, e) => { if (s == this._Client) OnClosed(); };
            client.Error += (s, e) => LogHelper.Instance.Logger.Error("白板连接", e.GetException());
            this._Client = client;
            try
            {
                client.Connect(endPoint);
                this.lastReceiveDate = DateTime.Now;
                InitializeProtocol initialize = new InitializeProtocol
                {
                    Identity = identity,
                    IsHost = this.IsHost,
                    ClipGroup = new ClipGroupData
                    {
                        Id = this.GroupID,
                        Width = this.Size.Width,
                        Height = this.Size.Height,
                        ClipIds = this.ToArray().Select(c => c.ID).ToList(),
                    },
                    ActiveClipID = this.ActiveClip == null ? Guid.Empty : this.ActiveClip.ID,
                    SessionID = this.SessionID,
                    Time = DateTime.Now,
                };
                byte[] bytes = this._ProtocolFactory.Serialize(initialize);
                client.SendMsg(bytes, 0, bytes.Length);
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Logger.Error("白板服务器 " + endPoint + " 连接失败", ex);
                return;
            }

            if (this._Host2Local == null)
            {
                this._Host2Local = new Host2LocalSynchronizer(this);
                this._Local2Host = new Local2HostSynchronizer(this);
            }
            StartKeepAliveTimer();
        }

        /// <summary>
        /// Connects to the server named when the board was made (ip, port).
        /// </summary>
        public void Connect()
        {
            Connect(this.remoteEndPoint, Global.OwnID);
        }

        #region Keep Alive Timer

        /// <summary>
        /// A heartbeat each third of keepAliveSuccessInterval; the timer is set again after each
        /// round, so rounds never overlap.
        /// </summary>
        private void StartKeepAliveTimer()
        {
            if (this.keepAliveTimer == null && !this.disposed)
                this.keepAliveTimer = new System.Threading.Timer(KeepAlive, null, this.keepAliveSuccessInterval / 3, Timeout.Infinite);
        }

        private void StopKeepAliveTimer()
        {
            System.Threading.Timer timer = Interlocked.Exchange(ref this.keepAliveTimer, null);
            if (timer != null)
                timer.Dispose();
        }

        /// <summary>
        /// The signature matches TimerCallback, so this can be the keepAliveTimer callback.
        /// System.Threading.Timer invokes it on a thread-pool thread, not the WPF dispatcher
        /// thread.
        /// </summary>
        private void KeepAlive(object state)
        {
            if (this.disposed)
                return;
            try
            {
                double silence = (DateTime.Now - this.lastReceiveDate).TotalMilliseconds;
                if (this.IsConnected && silence < this.keepAliveSuccessInterval)
                {
                    SendProtocol(new HeartbeatProtocol());
                }
                else if (silence >= this.keepAliveSuccessInterval * 4)
                {
                    // Nothing came for four intervals, the reconnects included.
                    PromptTimeOut();
                    return;
                }
                else
                {
                    // No answer for too long, or the link dropped: connect again. The server's
                    // InitializeProtocol ends the reconnect (Reconnect).
                    this.reconnecting = true;
                    AsyncTcpClient old = this._Client;
                    if (old != null)
                        old.Close();
                    Connect(this.remoteEndPoint, this.securityKey);
                }
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Logger.Error("白板心跳", ex);
            }
            System.Threading.Timer timer = this.keepAliveTimer;
            if (timer != null)
            {
                try
                {
                    timer.Change(this.keepAliveSuccessInterval / 3, Timeout.Infinite);
                }
                catch (ObjectDisposedException)
                {
                }
            }
        }
        #endregion

        #region Prompt time expired提示超时
        /// <summary>
        /// The server did not answer in time: the reconnect failed (Reconnect, false) and the
        /// board is closed (Closed, Timeout).
        /// </summary>
        private void PromptTimeOut()
        {
            StopKeepAliveTimer();
            this.reconnecting = false;
            EventHandler<ReconnectEventArgs> reconnect = this._Reconnect;
            if (reconnect != null)
                reconnect(this, new ReconnectEventArgs(false, null));
            this.Reason = CloseReason.Timeout;
            AsyncTcpClient client = this._Client;
            if (client != null && client.IsConnected)
                client.Close();
            else
                OnClosed();
        }
        #endregion


        #region 协议发送
        /// <summary>
        /// Paces the send thread by size (msPerKB milliseconds a kilobyte), so that a large
        /// message does not hold the link; false when there is no connection to send on.
        /// </summary>
        private bool WaitToSend(byte[] bytes, float msPerKB)
        {
            int wait = (int)(bytes.Length / 1024f * msPerKB);
            if (wait > 0)
                Thread.Sleep(wait);
            return !this.disposed && this.IsConnected;
        }
        #endregion

        #region Main

        #region 协议处理

        /// <summary>
        /// Applies a message (its handler, IProtocolProcessor.Process) on the UI thread, as the
        /// handlers change what the pad shows.
        /// </summary>
        public void ReceiveProtocol(ProtocolBase protocol)
        {
            System.Windows.Threading.Dispatcher dispatcher = Application.Current == null ? null : Application.Current.Dispatcher;
            if (dispatcher != null && !dispatcher.CheckAccess())
            {
                dispatcher.Invoke(new Action<ProtocolBase>(ReceiveProtocol), protocol);
                return;
            }
            ((IProtocolProcessor)this).Process(protocol, this);
        }

        #endregion

        #region 同步数据管理

        #region ClipManager中ActiveClip改变事件

        /// <summary>
        /// The host tells the server, and so the others, which page it shows
        /// (UpdateMeetingStatusProtocol with the meeting's state; again when the navigation is
        /// forced); the server keeps it for those who join later.
        /// </summary>
        protected override void OnActiveClipChanged(object sender, Clip newValue, Clip oldValue)
        {
            base.OnActiveClipChanged(sender, newValue, oldValue);
            if (!this.IsHost || newValue == null || !this.IsConnected)
                return;
            MeetingSessionManager meeting = MeetingSessionManager.Current;
            SendProtocol(new UpdateMeetingStatusProtocol
            {
                MeetingID = meeting.MeetingID,
                MeetingSysId = meeting.MeetingSysId,
                MeetingTheme = meeting.MeetingTheme,
                MirivanRoomID = meeting.MirivanRoomID,
                IsLocked = meeting.IsLocked,
                // The status goes to the others, who do not hold the board.
                IsHostRole = false,
                ActiveClipID = newValue.ID,
                IsPermissionOpened = meeting.IsPermissionOpened,
                ScreenShareSessionID = meeting.ScreenShareSessionID,
                Sessions = meeting.SessionsSnap.Select(m => new SessionData { UserID = m.UserID, Name = m.DisplayName }).ToList(),
            });
        }

        #endregion
        #endregion

        #region Process Protocol 和 ProtocolProcessMethod

        /// <summary>
        /// A parameterless void method fits ThreadStart, so it can serve as the body of
        /// _SendProtocolThread.
        /// </summary>
        private void SendProtocolThreadMethod()
        {
            while (!this.disposed)
            {
                try
                {
                    SendProtocolContext context = this.SendBuffer.Dequeue();
                    if (context == null || context.Data == null)
                        continue;
                    // The wire holds the host's canvas size.
                    Fit2(context.Data, this.Size, this.RemoteSize);
                    byte[] bytes = this._ProtocolFactory.Serialize(context.Data);
                    if (!WaitToSend(bytes, 1f))
                    {
                        LogHelper.Instance.Logger.Warn("白板未连接，未发送 " + context);
                        continue;
                    }
                    this._Client.SendMsg(bytes, 0, bytes.Length);
                    EventHandler<ValueEventArgs<ProtocolBase>> sent = this._Sent;
                    if (sent != null)
                        sent(this, new ValueEventArgs<ProtocolBase>(context.Data));
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    LogHelper.Instance.Logger.Error("白板发送", ex);
                }
            }
        }

        /// <summary>
        /// Fits ThreadStart in the same way, for _ReceiveProtocolThread.
        /// </summary>
        private void ReceiveProtocolThreadMethod()
        {
            while (!this.disposed)
            {
                try
                {
                    ReceiveProtocolContext context = this.ReceiveBuffer.Dequeue();
                    if (context == null || context.Data == null)
                        continue;
                    this.lastReceiveDate = DateTime.Now;
                    ReceiveProtocol(context.Data);
                    // Raised once the message is applied.
                    EventHandler<ValueEventArgs<ProtocolBase>> received = this._Received;
                    if (received != null)
                        received(this, new ValueEventArgs<ProtocolBase>(context.Data));
                }
                catch (ObjectDisposedException)
                {
                    break;
                }
                catch (Exception ex)
                {
                    LogHelper.Instance.Logger.Error("白板接收", ex);
                }
            }
        }

        #endregion

        #region Dispose
        public void Dispose()
        {
            if (this.disposed)
                return;
            this.disposed = true;
            StopKeepAliveTimer();
            if (this.SendBuffer != null)
                this.SendBuffer.Dispose();
            if (this.ReceiveBuffer != null)
                this.ReceiveBuffer.Dispose();
            AsyncTcpClient client = this._Client;
            if (client != null)
                client.Dispose();
        }
        #endregion

        #region Init
        /// <summary>
        /// The board before the server answers: one page of its own, ready and shown (as a local
        /// board's). InitializeProtocol names it to the server, whose page list then replaces it
        /// when the host's board is another.
        /// </summary>
        private void OnInitializeData()
        {
            Clip first = new Clip();
            first.IsPrepared = true;
            Add(first);
            NavigateTo(first);
        }
        #endregion

        #endregion

        #region 缩放功能

        /// <summary>
        /// Size.Empty reports negative infinity for Width and Height, so it is not a usable source
        /// or target size for scaling.
        /// </summary>
        public void Fit2(ProtocolBase protocol, Size sourceSize, Size targetSize)
        {
            // Nothing to scale until both canvas sizes are known.
            if (protocol == null || sourceSize.IsEmpty || targetSize.IsEmpty || sourceSize.Width <= 0 || sourceSize.Height <= 0
                || targetSize.Width <= 0 || targetSize.Height <= 0 || sourceSize == targetSize)
                return;
            double sx = targetSize.Width / sourceSize.Width;
            double sy = targetSize.Height / sourceSize.Height;
            Action<InkPad.Protocol.WP.Meta.StylusPoint> point = p => { p.X = (float)(p.X * sx); p.Y = (float)(p.Y * sy); };
            Action<MatrixData> matrix = m => { if (m != null) { m.OffsetX *= sx; m.OffsetY *= sy; } };
            Action<List<StrokeData>> strokes = list =>
            {
                foreach (StrokeData data in list ?? new List<StrokeData>())
                {
                    if (data.PointFirst != null)
                        point(data.PointFirst);
                    (data.Points ?? new List<InkPad.Protocol.WP.Meta.StylusPoint>()).ForEach(point);
                    if (data.ShapeTag != null)
                    {
                        data.ShapeTag.Center = new Point<double>(data.ShapeTag.Center.X * sx, data.ShapeTag.Center.Y * sy);
                        data.ShapeTag.RX *= sx;
                        data.ShapeTag.RY *= sy;
                    }
                }
            };
            Action<List<ElementData>> elements = list =>
            {
                foreach (ElementData data in list ?? new List<ElementData>())
                {
                    data.Width *= sx;
                    data.Height *= sy;
                    matrix(data.Matrix);
                }
            };

            if (protocol is AddOrRemoveStrokeProtocol)
                strokes(((AddOrRemoveStrokeProtocol)protocol).Added);
            else if (protocol is AddOrRemoveElementProtocol)
                elements(((AddOrRemoveElementProtocol)protocol).Added);
            else if (protocol is TransformStrokeProtocol)
                matrix(((TransformStrokeProtocol)protocol).Matrix);
            else if (protocol is TransformElementProtocol)
            {
                matrix(((TransformElementProtocol)protocol).NewMatrix);
                matrix(((TransformElementProtocol)protocol).OldMatrix);
            }
            else if (protocol is TransformClipProtocol)
                matrix(((TransformClipProtocol)protocol).Matrix);
            else if (protocol is ResponseClipDataProtocol && ((ResponseClipDataProtocol)protocol).ClipData != null)
            {
                ClipData clip = ((ResponseClipDataProtocol)protocol).ClipData;
                strokes(clip.Strokes);
                elements(clip.Elements);
                matrix(clip.RenderTransform);
            }
        }

        #endregion

        #region Handler

        #region IProtocolProcessor 成员

        /// <summary>
        /// Explicit interface implementation: it can be called only through an IProtocolProcessor
        /// reference, not directly on a RemoteClipManager.
        /// </summary>
        void IProtocolProcessor.Process(ProtocolBase parameter, object sender)
        {
            // A message no handler takes (the server's acknowledgements, a page's XML content,
            // the zoom and layer notices) changes nothing here.
            MethodInfo method;
            if (parameter == null || this._ProtocolProcessMethods == null || !this._ProtocolProcessMethods.TryGetValue(parameter.GetType(), out method))
                return;
            try
            {
                method.Invoke(this, new object[] { parameter, sender });
            }
            catch (TargetInvocationException ex)
            {
                OnError(parameter, ex.InnerException ?? ex);
            }
        }

        #endregion

        /// <summary>
        /// Takes the handlers the type declares: each private (XProtocol, object) method, under
        /// its message type; a derived board adds its own after the ones it inherits.
        /// </summary>
        private void AppendProtocolProcessMethods(Type type)
        {
            if (type.BaseType != null && typeof(RemoteClipManager).IsAssignableFrom(type.BaseType))
                AppendProtocolProcessMethods(type.BaseType);
            foreach (MethodInfo method in type.GetMethods(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (method.ReturnType == typeof(void) && parameters.Length == 2 && parameters[1].ParameterType == typeof(object)
                    && parameters[0].ParameterType != typeof(ProtocolBase) && typeof(ProtocolBase).IsAssignableFrom(parameters[0].ParameterType))
                    this._ProtocolProcessMethods[parameters[0].ParameterType] = method;
            }
        }

        /// <summary>
        /// Images kept in the folder folderName of the store: each image's address becomes its
        /// file there (folderName/file); full addresses stay.
        /// </summary>
        private void ResetImageUrl(List<ElementData> elements, string folderName)
        {
            if (string.IsNullOrEmpty(folderName))
                return;
            foreach (ImageElementData image in elements.OfType<ImageElementData>())
            {
                if (!string.IsNullOrEmpty(image.Url) && !Uri.IsWellFormedUriString(image.Url, UriKind.Absolute))
                    image.Url = folderName.TrimEnd('/') + "/" + System.IO.Path.GetFileName(image.Url);
            }
        }

        /// <summary>
        /// A message that could not be applied (e.g. it names a page, stroke or element this
        /// client does not have) is logged and left.
        /// </summary>
        private void OnError(ProtocolBase protocol, Exception exception)
        {
            LogHelper.Instance.Logger.Error("白板协议未能处理: " + protocol, exception);
        }

        #region 具体协议响应
        
        /// <summary>
        /// Each handler in this region takes one concrete protocol type plus the sender. That
        /// matches IProtocolProcessor.Process with a narrowed first parameter, so each can be
        /// stored in _ProtocolProcessMethods under its protocol type.
        /// </summary>
        private void Heartbeat(HeartbeatProtocol protocol, object sender)
        {
            // The server answered: the keep-alive counts from now.
            this.lastReceiveDate = DateTime.Now;
        }


        private void UpdateMeetingStatus(UpdateMeetingStatusProtocol protocol, object sender)
        {
            MeetingSessionManager.Current.Update(protocol);
            // A participant shows the page the host shows.
            if (!this.IsHost)
            {
                Clip clip = this[protocol.ActiveClipID];
                if (clip != null)
                    NavigateTo(clip);
            }
        }


        /// <summary>
        /// The server's answer to Connect: this client's session, whether it holds the board, the
        /// host's canvas size (taken as it arrives, OnP2PDataReceived) and the board's pages. A page
        /// this client has keeps its content; the others come new (their content follows,
        /// ResponseClipData), and pages the board no longer has go once another is shown. After a
        /// reconnect, Reconnect is raised.
        /// </summary>
        private void Initialize(InitializeProtocol protocol, object sender)
        {
            this._SessionID = protocol.SessionID;
            this.IsHost = protocol.IsHost;
            ClipGroupData group = protocol.ClipGroup;
            if (group != null)
            {
                this.GroupID = group.Id;
                if (group.ClipIds != null && group.ClipIds.Count > 0)
                {
                    Clip[] before = this.ToArray();
                    for (int i = 0; i < group.ClipIds.Count; i++)
                    {
                        if (this[group.ClipIds[i]] == null)
                            Insert(Math.Min(i, this.Count), new Clip { ID = group.ClipIds[i] });
                    }
                    NavigateTo(this[protocol.ActiveClipID] ?? this[group.ClipIds[0]]);
                    foreach (Clip clip in before)
                    {
                        if (!group.ClipIds.Contains(clip.ID))
                            Remove(clip);
                    }
                }
            }
            if (this.reconnecting)
            {
                this.reconnecting = false;
                EventHandler<ReconnectEventArgs> reconnect = this._Reconnect;
                if (reconnect != null)
                    reconnect(this, new ReconnectEventArgs(true, null));
            }
        }

        /// <summary>
        /// A page's content from the host: what the page lacks is added, and the page is ready.
        /// </summary>
        private void ResponseClipData(ResponseClipDataProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            ClipData data = protocol.ClipData;
            if (data != null)
            {
                SetBackground(clip, (BackgroundType)data.Background);
                if (data.RenderTransform != null)
                    TransformClip(clip, new TransformClipProtocol { ClipID = clip.ID, Matrix = data.RenderTransform });
                foreach (StrokeData stroke in data.Strokes ?? new List<StrokeData>())
                {
                    if (FindStroke(clip, stroke.Id) == null)
                        ApplyStroke(clip, ToStroke(stroke), true);
                }
                foreach (ElementData element in data.Elements ?? new List<ElementData>())
                {
                    if (FindElement(clip, element.Id) == null)
                        ApplyElement(clip, ToElement(element), true);
                }
            }
            clip.OnPrepared();
        }

        /// <summary>
        /// Private overload. The public parameterless Close() is a separate method, so code outside
        /// the class cannot reach this one.
        /// </summary>
        private void Close(CloseProtocol protocol, object sender)
        {
            // The server ends the connection: Closed is raised with its reason.
            StopKeepAliveTimer();
            this.Reason = protocol.Reason == CloseReason.None ? CloseReason.ServerClosed : protocol.Reason;
            AsyncTcpClient client = this._Client;
            if (client != null && client.IsConnected)
                client.Close();
            else
                OnClosed();
        }

        private void ClipSynced(ClipSyncedProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            clip.OnPrepared();
        }

        /// <summary>
        /// An image the host uploaded: the element takes its address in the store.
        /// </summary>
        private void UpdateImageElementUrl(UpdateImageElementUrlProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            ElementEx element = FindElement(clip, protocol.ElementID);
            if (element == null)
                throw new ElementNotFoundException(protocol.ElementID);
            ImageElementData image = new ImageElementData { Id = protocol.ElementID, Url = protocol.Url };
            ResetImageUrl(new List<ElementData> { image }, protocol.FolderName);
            element.Url = image.Url;
        }
        #region Data

        /// <summary>
        /// Strokes the host took off and drew; a stroke already on the page (sent again after a
        /// reconnect) is not added twice.
        /// </summary>
        private void AddOrRemoveStroke(AddOrRemoveStrokeProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            Guid missing = Guid.Empty;
            foreach (Guid id in protocol.Removed ?? new List<Guid>())
            {
                Stroke stroke = FindStroke(clip, id);
                if (stroke == null)
                    missing = id;
                else
                    ApplyStroke(clip, stroke, false);
            }
            foreach (StrokeData data in protocol.Added ?? new List<StrokeData>())
            {
                if (FindStroke(clip, data.Id) == null)
                    ApplyStroke(clip, ToStroke(data), true);
            }
            if (missing != Guid.Empty)
                throw new StrokeNotFoundException(missing);
        }

        private void AddOrRemoveElement(AddOrRemoveElementProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            Guid missing = Guid.Empty;
            foreach (Guid id in protocol.Removed ?? new List<Guid>())
            {
                ElementEx element = FindElement(clip, id);
                if (element == null)
                    missing = id;
                else
                    ApplyElement(clip, element, false);
            }
            foreach (ElementData data in protocol.Added ?? new List<ElementData>())
            {
                if (FindElement(clip, data.Id) == null)
                    ApplyElement(clip, ToElement(data), true);
            }
            if (missing != Guid.Empty)
                throw new ElementNotFoundException(missing);
        }

        /// <summary>
        /// A page the host added (empty, so ready) at its place.
        /// </summary>
        private void NewClip(NewClipProtocol protocol, object sender)
        {
            if (this.Contains(protocol.ClipID))
                return;
            Clip clip = new Clip { ID = protocol.ClipID, Background = (BackgroundType)protocol.Background, IsPrepared = true };
            Insert(Math.Max(0, Math.Min(protocol.Index, this.Count)), clip);
            OnClipCreatedForSync();
        }

        /// <summary>
        /// Strokes the host moved or resized: on the page shown, the view model moves them from
        /// their bounds to the bounds the matrix gives (StrokesMovingOrResizing).
        /// </summary>
        private void TransformStroke(TransformStrokeProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            StrokeCollection strokes = new StrokeCollection();
            Guid missing = Guid.Empty;
            foreach (Guid id in protocol.StrokeIDs ?? new List<Guid>())
            {
                Stroke stroke = FindStroke(clip, id);
                if (stroke == null)
                    missing = id;
                else
                    strokes.Add(stroke);
            }
            if (strokes.Count > 0 && protocol.Matrix != null)
            {
                System.Windows.Media.Matrix matrix = ToMatrix(protocol.Matrix);
                Rect oldRect = strokes.GetBounds();
                Rect newRect = Rect.Transform(oldRect, matrix);
                if (clip != this.ActiveClip || !OnStrokesMovingOrResizing(new StrokeMovingOrResizingEventArgs(strokes, newRect, oldRect)))
                    strokes.Transform(matrix, false);
            }
            if (missing != Guid.Empty)
                throw new StrokeNotFoundException(missing);
        }

        private void TransformElement(TransformElementProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            ElementEx element = FindElement(clip, protocol.ElementID);
            if (element == null)
                throw new ElementNotFoundException(protocol.ElementID);
            if (protocol.NewMatrix == null)
                return;
            System.Windows.Media.Matrix newMatrix = ToMatrix(protocol.NewMatrix);
            System.Windows.Media.Matrix oldMatrix = element.Matrix;
            Rect newRect = new Rect(newMatrix.OffsetX, newMatrix.OffsetY, element.Width, element.Height);
            Rect oldRect = new Rect(oldMatrix.OffsetX, oldMatrix.OffsetY, element.Width, element.Height);
            if (clip != this.ActiveClip || !OnElementTransforming(element, new ElementTransformEventArgs(null, newRect, oldRect, newMatrix, oldMatrix)))
                element.Matrix = newMatrix;
        }

        private void ClearStrokes(ClearStrokesProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            clip.ClearStroke();
        }

        /// <summary>
        /// The host started another group of pages: the pages go, and the host sends the new ones.
        /// </summary>
        private void NewClipGroup(NewClipGroupProtocol protocol, object sender)
        {
            Guid id;
            this.GroupID = protocol.ClipGroup != null && Guid.TryParse(protocol.ClipGroup.Id, out id) ? id : Guid.NewGuid();
            Clear();
        }

        /// <summary>
        /// The host deleted a page; when it is the one shown, the page before it (or after it) is
        /// shown first.
        /// </summary>
        private void DeleteClip(DeleteClipProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            if (clip == this.ActiveClip)
            {
                int index = IndexOf(clip);
                Clip next = this[index - 1] ?? this[index + 1];
                if (next != null)
                    NavigateTo(next);
            }
            Remove(clip);
        }

        private void ClearClips(ClearClipsProtocol protocol, object sender)
        {
            if (protocol.GroupID == Guid.Empty || protocol.GroupID == this.GroupID)
                Clear();
        }

        private void TransformClip(TransformClipProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            TransformClip(clip, protocol);
        }

        /// <summary>
        /// Overload that takes the target clip directly, next to the handler form above that
        /// receives the sender.
        /// </summary>
        private void TransformClip(Clip clip, TransformClipProtocol protocol)
        {
            // The page's transform; the page shown raises RenderTransformChanged (ScaleChanged),
            // and the view model puts it on the pad.
            if (protocol.Matrix != null)
                clip.Matrix = ToMatrix(protocol.Matrix);
        }

        private void ChangeClipBackground(ChangeClipBackgroundProtocol protocol, object sender)
        {
            Clip clip = this[protocol.ClipID];
            if (clip == null)
                throw new ClipNotFoundException(protocol.ClipID);
            SetBackground(clip, (BackgroundType)protocol.Background);
        }
    #endregion

        #endregion
        #endregion
    }
}

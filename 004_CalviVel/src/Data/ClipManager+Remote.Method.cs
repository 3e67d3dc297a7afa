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
    using Microsoft.Practices.ServiceLocation;
    using Microsoft.Practices.Unity;
    using System;
    using System.Collections.Generic;
    using System.Net;
    using System.Threading;
    using System.Windows;
    using System.Windows.Ink;
    using VBoard.Library;
    using VBoard.Message;
    using VBoard.Module;
    using VBoard.Service;
    using CalviVel.Utility;
    using TalroDor;
    using TalroDor.Extensions;
    using GL;
    using Calvivel.OSS.Provider;

    public partial class RemoteClipManager
    {
        #region 发送准化

        public override void SendProtocol(ProtocolBase protocol)
        {
        }

        #endregion

        public void Close()
        {
        }

        public void Connect(EndPoint endPoint, string identity)
        {
        }

        #region Keep Alive Timer

        private void StartKeepAliveTimer()
        {
        }

        private void StopKeepAliveTimer()
        {
        }

        /// <summary>
        /// The signature matches TimerCallback, so this can be the keepAliveTimer callback.
        /// System.Threading.Timer invokes it on a thread-pool thread, not the WPF dispatcher
        /// thread.
        /// </summary>
        private void KeepAlive(object state)
        {
        }
        #endregion

        #region Prompt time expired提示超时
        private void PromptTimeOut()
        {
        }
        #endregion


        #region 协议发送
        private bool WaitToSend(byte[] bytes, float msPerKB)
        {
            return true;
        }
        #endregion

        #region Main

        #region 协议处理

        public void ReceiveProtocol(ProtocolBase protocol)
        {
        }     

        #endregion

        #region 同步数据管理

        #region ClipManager中ActiveClip改变事件

        protected override void OnActiveClipChanged(object sender, Clip newValue, Clip oldValue)
        {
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
        }

        /// <summary>
        /// Fits ThreadStart in the same way, for _ReceiveProtocolThread.
        /// </summary>
        private void ReceiveProtocolThreadMethod()
        {
        }

        #endregion

        #region Dispose
        public void Dispose()
        {
        }
        #endregion

        #region Init
        private void OnInitializeData()
        {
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
        }

        #endregion

        private void AppendProtocolProcessMethods(Type type)
        {
        }

        private void ResetImageUrl(List<ElementData> elements, string folderName)
        {
        }

        private void OnError(ProtocolBase protocol, Exception exception)
        {
        }

        #region 具体协议响应
        
        /// <summary>
        /// Each handler in this region takes one concrete protocol type plus the sender. That
        /// matches IProtocolProcessor.Process with a narrowed first parameter, so each can be
        /// stored in _ProtocolProcessMethods under its protocol type.
        /// </summary>
        private void Heartbeat(HeartbeatProtocol protocol, object sender)
        {
        }


        private void UpdateMeetingStatus(UpdateMeetingStatusProtocol protocol, object sender)
        {
        }


        private void Initialize(InitializeProtocol protocol, object sender)
        {
        }

        private void ResponseClipData(ResponseClipDataProtocol protocol, object sender)
        {
        }

        /// <summary>
        /// Private overload. The public parameterless Close() is a separate method, so code outside
        /// the class cannot reach this one.
        /// </summary>
        private void Close(CloseProtocol protocol, object sender)
        {
        }

        private void ClipSynced(ClipSyncedProtocol protocol, object sender)
        {
        }

        private void UpdateImageElementUrl(UpdateImageElementUrlProtocol protocol, object sender)
        {
        }
        #region Data

        private void AddOrRemoveStroke(AddOrRemoveStrokeProtocol protocol, object sender)
        {
        }

        private void AddOrRemoveElement(AddOrRemoveElementProtocol protocol, object sender)
        {
        }

        private void NewClip(NewClipProtocol protocol, object sender)
        {
        }

        private void TransformStroke(TransformStrokeProtocol protocol, object sender)
        {
        }

        private void TransformElement(TransformElementProtocol protocol, object sender)
        {
        }

        private void ClearStrokes(ClearStrokesProtocol protocol, object sender)
        {
        }

        private void NewClipGroup(NewClipGroupProtocol protocol, object sender)
        {
        }

        private void DeleteClip(DeleteClipProtocol protocol, object sender)
        {
        }

        private void ClearClips(ClearClipsProtocol protocol, object sender)
        {
        }

        private void TransformClip(TransformClipProtocol protocol, object sender)
        {
        }

        /// <summary>
        /// Overload that takes the target clip directly, next to the handler form above that
        /// receives the sender.
        /// </summary>
        private void TransformClip(Clip clip, TransformClipProtocol protocol)
        {
        }

        private void ChangeClipBackground(ChangeClipBackgroundProtocol protocol, object sender)
        {
        }
    #endregion

        #endregion
        #endregion
    }
}

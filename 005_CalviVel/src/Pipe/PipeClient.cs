using Newtonsoft.Json;
using PipeCommunication;
using System;
using System.Windows;
using CalviVel.Data;
using CalviVel.Utility;

namespace CalviVel.Pipe
{
    public static partial class PipeClient
    {

        public const string UpdateMeetingSession = "VPMeeting_UpdateMeetingSession";
        public const string CloseProcess = "VPMeeting_CloseProcess";
        public const string LockMeeting = "VPMeeting_LockMeeting";
        public const string ExitMeeting = "VPMeeting_ExitMeeting";
        public const string ReloadAppData = "ReloadAppData";

        private static NamedPipeClient<PipeMessage> client;

        /// <summary>
        /// Runs on first use of PipeClient; handlers are attached before Start so events raised
        /// once the client starts reach them.
        /// </summary>
        static PipeClient()
        {
            client = new NamedPipeClient<PipeMessage>(Global.GetAppUnionID());
            client.Disconnected += Client_Disconnected;
            client.ServerMessage += Client_ServerMessage;
            client.Start();
        }


        #region Private Method

        /// <summary>
        /// A command of the other process: the meeting's state (JSON of MeetingInfo), its lock,
        /// leaving it, reloading the saved data, or closing this program.
        /// </summary>
        private static void Client_ServerMessage(NamedPipeConnection<PipeMessage, PipeMessage> connection, PipeMessage message)
        {
            switch (message.CommandType)
            {
                case UpdateMeetingSession:
                    MeetingSessionManager.Current.Update(JsonConvert.DeserializeObject<MeetingInfo>(message.Message));
                    break;
                case CloseProcess:
                    Application.Current?.Dispatcher.BeginInvoke(new Action(() => Application.Current.Shutdown()));
                    break;
                case LockMeeting:
                    EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.LockMeeting, message.Message));
                    break;
                case ExitMeeting:
                    MeetingSessionManager.Current.Reset();
                    EventBus.UIEvent.Publish(new UIEventArgs(UIEventType.ExitMeeting));
                    break;
                case ReloadAppData:
                    AppData.Current.Load();
                    break;
            }
        }

        /// <summary>
        /// The other process closed the pipe; it is reported in the log (a new PipeClient start
        /// needs the program to start again).
        /// </summary>
        private static void Client_Disconnected(NamedPipeConnection<PipeMessage, PipeMessage> connection)
        {
            LogFactory.Log.Info("PipeClient: the pipe " + client.PipeName + " closed");
        }
        #endregion

        #region Utiltiy
        /// <summary>
        /// 发送管道消息
        /// </summary>
        public static void Send(PipeMessage msg)
        {
            // Send never throws; a failed push is only written to the console.
            try
            {
                client.PushMessage(msg);
            }
            catch
            {
                Console.WriteLine("client send error");
            }
        }
        /// <summary>
        /// 发送管道消息: a text (e.g. JSON) as the message's data. A message that cannot be written
        /// is counted in Global._semaphore, which empties once a message is written again.
        /// </summary>
        public static void Send(string msg)
        {
            try
            {
                client.PushMessage(new PipeMessage { Message = msg });
                Global._semaphore.Clear();
            }
            catch
            {
                Global._semaphore.Add(msg);
            }
        }
        /// <summary>
        /// 发送管道消息
        /// </summary>
        /// <param name="pipeName">服务器的pipename</param>
        /// <param name="id">事件Id</param>
        /// <param name="msg">消息</param>
        /// <param name="callback">回调</param>
        public static bool PushMessage(string pipeName,string id, string msg="",Action<PipeMessage> callback=null)
        {
            // This changes the pipe name on the shared client, so later Send calls go to this pipe
            // too.
            client.PipeName = pipeName;
            client.PushMessage(new PipeMessage { CommandType = id, Message = msg }, callback);

            // Always true; it does not report delivery.
            return true;
        }
        #endregion
    }
}

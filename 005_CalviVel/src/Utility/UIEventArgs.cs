using System;

namespace CalviVel.Utility
{
    public class UIEventArgs : EventArgs
    {
        public UIEventType Type { get; private set; }

        public object Parameter { get; private set; }

        /// <summary>
        /// Parameter defaults to null, so handlers must allow for a missing value; both properties
        /// are set only by the constructors.
        /// </summary>
        public UIEventArgs(UIEventType command, object parameter = null)
        {
            this.Type = command;
            this.Parameter = parameter;
        }

        #region The other shapes the program's files use

        /// <summary>A toolbar event (UIEventArg), e.g. RegionDirty.</summary>
        public UIEventArgs(ViewModels.Toolbar.UIEvent uiEventArg, object parameter = null)
        {
            this.UIEventArg = uiEventArg;
            this.Parameter = parameter;
        }

        /// <summary>An action of a menu item (actionType) with its data (baseData).</summary>
        public UIEventArgs(eActionType actionType, object baseData)
        {
            this.actionType = actionType;
            this.Parameter = baseData;
        }

        /// <summary>An event by number (Message.Id) with its sender information and data.</summary>
        public UIEventArgs(int id, object info, object data)
        {
            this.Message = new UIEventMessage(id, info);
            this.Parameter = data;
        }

        /// <summary>A named event (EventName) with its arguments (ExecuteArgs).</summary>
        public UIEventArgs(string eventName, params object[] executeArgs)
        {
            this.EventName = eventName;
            this.ExecuteArgs = executeArgs;
            this.Parameter = executeArgs;
        }

        /// <summary>The key under which UIEventProvider finds the menu's view model.</summary>
        public const string MenuViewModel = "MenuViewModel";

        /// <summary>The event that the sign-in state changed.</summary>
        public static UIEventArgs SignChanged()
        {
            return new UIEventArgs(UIEventType.LogStateChange);
        }

        public UIEventType EventType
        {
            get { return this.Type; }
        }

        public ViewModels.Toolbar.UIEvent UIEventArg { get; private set; }

        public eActionType actionType { get; private set; }

        public UIEventMessage Message { get; private set; }

        public string EventName { get; private set; }

        public object[] ExecuteArgs { get; private set; }

        /// <summary>The tool a pen-mode event carries.</summary>
        public ToolType ToolType
        {
            get { return this.Parameter is ToolType ? (ToolType)this.Parameter : default(ToolType); }
        }

        public object baseData
        {
            get { return this.Parameter; }
        }

        public object Data
        {
            get { return this.Parameter; }
        }

        public object Param
        {
            get { return this.Parameter; }
        }

        public object ObjValue
        {
            get { return this.Parameter; }
        }

        /// <summary>The module an event is addressed to, and the task it asks of it.</summary>
        public EModuleType TargetModule { get; set; }

        public int TaskID { get; set; }

        /// <summary>The name and value of a video-layout event.</summary>
        public string Identity { get; set; }

        public object ValueGus { get; set; }

        public enum EModuleType
        {
            None,
            MenuView,
        }

        public enum EMenuViewEventType
        {
            None,
            ChangeButtonState,
        }

        /// <summary>An application event (PubSubEvent) of the video meeting.</summary>
        public UIEventArgs()
        {
        }

        /// <summary>What an application event asks for or reports, who raised it, and what it carries.</summary>
        public VBoard.Events.Operations Operation { get; set; }

        public object Invoker { get; set; }

        public ViewModels.Video.LayoutMode? LayoutMode { get; set; }

        public System.Windows.Input.ICommand Command { get; set; }

        public bool IsOperated { get; set; }

        public bool IsShow { get; set; }

        /// <summary>The number of an event and who sent it.</summary>
        public class UIEventMessage
        {
            public UIEventMessage(int id, object info)
            {
                this.Id = id;
                this.Info = info;
            }

            public int Id { get; private set; }

            public object Info { get; private set; }
        }

        #endregion
    }

    public class VideoOperate
    {
        /// <summary>
        /// 发送事件通知
        /// </summary>
        /// <param name="id">消息Id</param>
        public static void PushMessage(string id, object obj = null)
        {
            UIEventAggregator.GetUIEventAggregator().Publish(id, obj);
        }
    }
}

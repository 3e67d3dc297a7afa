/*
 * Holds licence details from the server settings for display, and also serves as one selectable
 * entry in the settings' server list. The display fields are plain get/set pairs, while a list
 * entry gets a name, an ID and a command from the three-argument constructor. That constructor
 * compares the ID with the saved ServerID to decide the initial check, and the command checks the
 * entry and then hands the ID to the caller's callback.
 */
using CalviVel.Utility;

namespace CalviVel.ViewModels.Menu
{
    /// <summary>
    /// 服务器设置中，界面显示授权信息绑定数据源
    /// </summary>
    public class ServerDataModel : NotifyBase
    {
        /// <summary>
        /// 后端设置的系统编码
        /// </summary>
        private string sysidvalue;
        /// <summary>
        /// None of the licence setters call RaisePropertyChanged, so a bound view only shows values
        /// that were set before it read them.
        /// </summary>
        public string sysId
        {
            get
            {
                return sysidvalue;
            }
            set
            {
                sysidvalue = value;
            }
        }

        private string _serviceName;
        /// <summary>
        /// 服务名称
        /// </summary>
        public string serviceName { get => _serviceName; set => _serviceName = value; }

        private string _duration;
        /// <summary>
        /// 服务时长
        /// </summary>
        public string duration { get => _duration; set => _duration = value; }

        private string _groupName;
        /// <summary>
        /// 客户名称
        /// </summary>
        public string groupName { get => _groupName; set { _groupName = value; } }

        private string _extend;
        /// <summary>
        /// 扩展字段
        /// </summary>
        public string extend { get => _extend; set => _extend = value; }

        private string _snNumber;
        /// <summary>
        /// SN 编号
        /// </summary>
        public string snNumber { get => _snNumber; set => _snNumber = value; }

        private string _expiredDate;

        /// <summary>
        /// 过期日期
        /// </summary>
        public string expiredDate { get => _expiredDate; set => _expiredDate = value; }

        #region 服务器选择 (the settings' server list)

        /// <summary>
        /// Used for licence data; it leaves Name, ServerID and Command null and IsChecked false.
        /// </summary>
        public ServerDataModel()
        {
        }

        /// <summary>
        /// A server to choose; choosing it checks it and passes its ID (null for a placeholder) to
        /// onChecked.
        /// </summary>
        public ServerDataModel(string name, string id, System.Action<string> onChecked)
        {
            this.Name = name;
            this.ServerID = id;
            // A null ID is never checked, even if the saved ServerID is null; for example, ID "s1"
            // with saved "s1" starts checked.
            this.IsChecked = id != null && id == Global.SerializeIniAccessor.ServerID;
            this.Command = new Microsoft.Practices.Prism.Commands.DelegateCommand(() =>
            {
                // Only ever sets true; nothing here unchecks this or any other entry.
                this.IsChecked = true;
                onChecked(id);
            });
        }

        public string Name { get; private set; }

        public string ServerID { get; private set; }

        public System.Windows.Input.ICommand Command { get; private set; }

        private bool _IsChecked;
        public bool IsChecked
        {
            get { return _IsChecked; }
            // Raises a notification on every set, even when the value is unchanged.
            set { _IsChecked = value; RaisePropertyChanged("IsChecked"); }
        }
        #endregion


    }
}

/*
 * Bundles the user id, room id, license and a callback that takes an int and a string, so they
 * travel as one object. The properties only store and return their fields, with no checks.
 */
using System;

namespace CalviVel.Audio
{
    public class ReConnectionParas
    {
        /// <summary>
        /// 用户id
        /// </summary>
        private string userId;

        public string UserId
        {
            get { return userId; }
            set { userId = value; }
        }

        /// <summary>
        /// 房间id
        /// </summary>
        private string id;

        /// <summary>
        /// The lower-case roomId property reads and writes the field named id.
        /// </summary>
        public string roomId
        {
            get { return id; }
            set { id = value; }
        }
        /// <summary>
        /// 权限认证码
        /// </summary>
        private string __license;

        public string license
        {
            get { return __license; }
            set { __license = value; }
        }

        /// <summary>
        /// Stays null until a caller sets it, so invoking it needs a null check.
        /// </summary>
        private Action<int, string> __callback;

        /// <summary>
        /// 连接后回调函数
        /// </summary>
        public Action<int, string> callback
        {
            get { return __callback; }
            set { __callback = value; }
        }
    }
}

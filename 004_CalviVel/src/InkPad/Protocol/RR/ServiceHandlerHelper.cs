namespace InkPad.Protocol.RR
{
    using System;
    using CalviVel.Utility;
    using VBoard.Helpers;
    using VPCommonTool;

    /// <summary>The answer of the account service.</summary>
    public class ServiceResponse
    {
        public bool Success { get; set; }

        public string Message { get; set; }
    }

    /// <summary>One request to the account service, with its answer's callback.</summary>
    public class ServiceRequest
    {
        public int RequestID { get; set; }

        public string SessionID { get; set; }

        /// <summary>The phone or e-mail address a code goes to.</summary>
        public string Target { get; set; }

        public string Nickname { get; set; }

        public string Mobile { get; set; }

        /// <summary>The phone's verification code (the new password, for a password change).</summary>
        public string MobileCode { get; set; }

        public string Mail { get; set; }

        public string MailCode { get; set; }

        /// <summary>The account's current password, which a password change must give.</summary>
        public string Password { get; set; }

        public Action<ServiceResponse> Callback { get; set; }

        public Action OfflineHandler { get; set; }
    }

    public static class DEFINE
    {
        public const string NETWORKERROR = "网络异常，请稍后重试";

        public const int ERROR_ID = -1;

        /// <summary>The verification codes this stand-in sends.</summary>
        public const string PhoneCode = "1234";

        public const string EmailCode = "123456";

        /// <summary>What runs when the service cannot be reached: it is logged.</summary>
        public static readonly Action RR_OfflineCallHandler = () => LogFactory.Log.Warn(NETWORKERROR);

        /// <summary>A code request (SMS or e-mail) to a phone or an address.</summary>
        public static ServiceRequest RR_CRI(int requestId, string clientDevice, string device, string productType, string osVersion,
            string target, string sessionId, int errorId, Action<ServiceResponse> callback)
        {
            return new ServiceRequest { RequestID = requestId, SessionID = sessionId, Target = target, Callback = callback };
        }

        /// <summary>An update of the user's own record.</summary>
        public static ServiceRequest RR_CRI(int requestId, string clientDevice, string device, string productType, string osVersion,
            string nickname, string mobile, string mobileCode, string sessionId, int errorId, string mail, string mailCode,
            Action<ServiceResponse> callback, Action offlineHandler, string password = null)
        {
            return new ServiceRequest
            {
                RequestID = requestId, SessionID = sessionId, Nickname = nickname, Mobile = mobile, MobileCode = mobileCode,
                Mail = mail, MailCode = mailCode, Callback = callback, OfflineHandler = offlineHandler, Password = password,
            };
        }
    }

    public static class ServiceHandlerHelper
    {
        public static void PostServiceRequest(ServiceRequest request, string errorText, Action offlineHandler)
        {
            request.OfflineHandler = offlineHandler;
            PostServiceRequest(request);
        }

        public static void PostServiceRequest(ServiceRequest request)
        {
            var user = ApplicationLibrary.Instance.UserInfo.Value;
            if (user == null || user.SessionID != request.SessionID)
            {
                request.OfflineHandler?.Invoke();
                request.Callback(null);
                return;
            }
            switch (request.RequestID)
            {
                case InkPad.Protocol.Define.RP_OA_AccountProfileSMS:
                case InkPad.Protocol.Define.RP_OA_AccountProfileEmail:
                    request.Callback(new ServiceResponse { Success = !string.IsNullOrEmpty(request.Target) });
                    break;
                case InkPad.Protocol.Define.RP_OA_UserSelfInfoUpdate:
                    request.Callback(Update(user, request));
                    break;
                default:
                    request.Callback(new ServiceResponse { Success = false, Message = "未知请求" });
                    break;
            }
        }

        private static ServiceResponse Update(UserInfo user, ServiceRequest request)
        {
            if (request.Mobile != user.Mobile && request.MobileCode != DEFINE.PhoneCode)
            {
                return new ServiceResponse { Success = false, Message = "手机验证码不正确" };
            }
            if (!string.IsNullOrEmpty(request.Mail) && request.Mail != user.Mail && request.MailCode != DEFINE.EmailCode)
            {
                return new ServiceResponse { Success = false, Message = "邮箱验证码不正确" };
            }
            // The password screen sends the new password (more than 6 characters, where a phone code
            // has 4) in the phone code's place, and the current one beside it.
            string newPassword = request.MobileCode?.Length > 6 ? request.MobileCode : null;
            if (newPassword != null && !RequestHelper.Instance.CheckPassword(request.Password))
            {
                return new ServiceResponse { Success = false, Message = "当前密码不正确" };
            }
            if (!string.IsNullOrEmpty(request.Nickname) && request.Nickname != user.Nickname)
            {
                user.Nickname = request.Nickname;
                ShowNickname(user.Nickname);
            }
            if (!string.IsNullOrEmpty(request.Mobile))
                user.Mobile = request.Mobile;
            if (!string.IsNullOrEmpty(request.Mail))
                user.Mail = user.NormalMail = request.Mail;
            RequestHelper.Instance.UpdateUser(user.Nickname, user.Mobile, user.Mail, newPassword);
            return new ServiceResponse { Success = true };
        }

        /// <summary>The signed-in member takes the new nickname, and the profile summary shows it.</summary>
        private static void ShowNickname(string nickname)
        {
            if (Global.MemberInfo != null)
                Global.MemberInfo.Name = nickname;
            OneAggregator.Current.GetEvent<ResponseEvent<RR.Event>>().Publish(new RR.Event());
        }
    }
}

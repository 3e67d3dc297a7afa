namespace VPCommonTool
{
    using System;
    using System.Text.RegularExpressions;
    using VBoard.Helpers;

    /// <summary>The signed-in user's record, as the account service knows it.</summary>
    public class UserInfo
    {
        public string ClientDevice { get; set; }

        public string Device { get; set; }

        public string ProductType { get; set; }

        public string OSVersion { get; set; }

        public string SessionID { get; set; }

        public string Nickname { get; set; }

        public string Mobile { get; set; }

        public string Mail { get; set; }

        public string NormalMail { get; set; }

        public string EmailSMSValue { get; set; }
    }

    /// <summary>A value that is made when first read.</summary>
    public class LazyValue<T> where T : class
    {
        private readonly Func<T> make;
        private T value;

        public LazyValue(Func<T> make)
        {
            this.make = make;
        }

        public T Value
        {
            get { return this.value ?? (this.value = this.make()); }
        }

        public void Reset()
        {
            this.value = null;
        }
    }

    /// <summary>
    /// The program's library of shared data: the signed-in user's record, made from the open
    /// sign-in session (null while nobody is signed in).
    /// </summary>
    public class ApplicationLibrary
    {
        public static ApplicationLibrary Instance { get; } = new ApplicationLibrary();

        public ApplicationLibrary()
        {
            this.UserInfo = new LazyValue<UserInfo>(() =>
            {
                var session = RequestHelper.Instance.Configuration;
                return session == null ? null : new UserInfo
                {
                    ClientDevice = "PC",
                    Device = Environment.MachineName,
                    ProductType = session.Product,
                    OSVersion = Environment.OSVersion.VersionString,
                    SessionID = session.SessionID,
                    Nickname = session.NickName,
                    Mobile = session.Mobile,
                    Mail = session.Mail,
                    NormalMail = session.Mail,
                };
            });
        }

        public LazyValue<UserInfo> UserInfo { get; private set; }
    }

    /// <summary>Whether verification codes can be sent.</summary>
    public static class SMSCenter
    {
        public static bool SMSEnabled { get; set; } = true;
    }

    /// <summary>The system's configuration: private mode keeps the e-mail in Mail, else in NormalMail.</summary>
    public static class LibSystemConfig
    {
        public static bool IsPrivateMode { get; set; }
    }

    /// <summary>Checks of phone numbers and e-mail addresses.</summary>
    public static class CommonHelper
    {
        /// <summary>A mainland China mobile number: 1, then 3-9, then nine digits.</summary>
        public static bool IsCN_PhoneNumber(string value)
        {
            return value != null && Regex.IsMatch(value, @"^1[3-9][0-9]{9}$");
        }

        public static bool EmailValid(string value)
        {
            return value != null && Regex.IsMatch(value, @"^([\w-\.]+)@((\[[0-9]{1,3}\.[0-9]{1,3}\.[0-9]{1,3}\.)|(([\w-]+\.)+))([a-zA-Z]{2,4}|[0-9]{1,3})(\]?)$");
        }
    }
}

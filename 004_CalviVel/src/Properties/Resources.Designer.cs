namespace CalviVel.Properties
{
    using System.Drawing;
    using System.Globalization;
    using System.Resources;

    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("CalviVel.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap Device_Phone
        {
            get { return ZenveDex.Properties.Resources.icon_phone; }
        }

        internal static Bitmap Device_Pad
        {
            get { return ZenveDex.Properties.Resources.icon_pad; }
        }

        internal static Bitmap Device_PC
        {
            get { return ZenveDex.Properties.Resources.icon_pc; }
        }

        internal static Bitmap Device_Unkonwn
        {
            get { return new Bitmap(16, 16); }
        }

        internal static string AccountName
        {
            get { return ResourceManager.GetString("AccountName", resourceCulture); }
        }

        internal static string CodeError
        {
            get { return ResourceManager.GetString("CodeError", resourceCulture); }
        }

        internal static string convertingPDF
        {
            get { return ResourceManager.GetString("convertingPDF", resourceCulture); }
        }

        internal static string CreateAccout
        {
            get { return ResourceManager.GetString("CreateAccout", resourceCulture); }
        }

        internal static string DataContext_MeetingTipsViewModel_Idle
        {
            get { return ResourceManager.GetString("DataContext_MeetingTipsViewModel_Idle", resourceCulture); }
        }

        internal static string DataContext_MeetingTipsViewModel_Sharing
        {
            get { return ResourceManager.GetString("DataContext_MeetingTipsViewModel_Sharing", resourceCulture); }
        }

        internal static string FiveMin
        {
            get { return ResourceManager.GetString("FiveMin", resourceCulture); }
        }

        internal static string FreeIsUsage
        {
            get { return ResourceManager.GetString("FreeIsUsage", resourceCulture); }
        }

        internal static string FreeIsUsageWaring
        {
            get { return ResourceManager.GetString("FreeIsUsageWaring", resourceCulture); }
        }

        internal static string FreeMeetingStateRemainingTip
        {
            get { return ResourceManager.GetString("FreeMeetingStateRemainingTip", resourceCulture); }
        }

        internal static string GetCodeFaild
        {
            get { return ResourceManager.GetString("GetCodeFaild", resourceCulture); }
        }

        internal static string LIVE_NET_ERROR
        {
            get { return ResourceManager.GetString("LIVE_NET_ERROR", resourceCulture); }
        }

        internal static string Login
        {
            get { return ResourceManager.GetString("Login", resourceCulture); }
        }

        internal static string LoginFaild
        {
            get { return ResourceManager.GetString("LoginFaild", resourceCulture); }
        }

        internal static string LoginNetError
        {
            get { return ResourceManager.GetString("LoginNetError", resourceCulture); }
        }

        internal static string NetWorkError
        {
            get { return ResourceManager.GetString("NetWorkError", resourceCulture); }
        }

        internal static string NoBind
        {
            get { return ResourceManager.GetString("NoBind", resourceCulture); }
        }

        internal static string OneMin
        {
            get { return ResourceManager.GetString("OneMin", resourceCulture); }
        }

        internal static string PasswordHasError
        {
            get { return ResourceManager.GetString("PasswordHasError", resourceCulture); }
        }

        internal static string permissionWarning
        {
            get { return ResourceManager.GetString("permissionWarning", resourceCulture); }
        }

        internal static string PhoneFormatError
        {
            get { return ResourceManager.GetString("PhoneFormatError", resourceCulture); }
        }

        internal static string PhoneIsExit
        {
            get { return ResourceManager.GetString("PhoneIsExit", resourceCulture); }
        }

        internal static string root
        {
            get { return ResourceManager.GetString("root", resourceCulture); }
        }

        internal static string SelectAccout
        {
            get { return ResourceManager.GetString("SelectAccout", resourceCulture); }
        }

        internal static string SelectIdentity
        {
            get { return ResourceManager.GetString("SelectIdentity", resourceCulture); }
        }

        internal static string TITLE
        {
            get { return ResourceManager.GetString("TITLE", resourceCulture); }
        }

        internal static string TowInputError
        {
            get { return ResourceManager.GetString("TowInputError", resourceCulture); }
        }

        internal static string UseNameHasError
        {
            get { return ResourceManager.GetString("UseNameHasError", resourceCulture); }
        }

        internal static string ValidatePhone
        {
            get { return ResourceManager.GetString("ValidatePhone", resourceCulture); }
        }

        internal static string visitFileWarning
        {
            get { return ResourceManager.GetString("visitFileWarning", resourceCulture); }
        }

        internal static string WeChatLogin
        {
            get { return ResourceManager.GetString("WeChatLogin", resourceCulture); }
        }

        internal static string WeChatLoginFaild
        {
            get { return ResourceManager.GetString("WeChatLoginFaild", resourceCulture); }
        }
    }
}

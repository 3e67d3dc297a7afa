namespace ZenveDex.Properties
{
    using System.CodeDom.Compiler;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Globalization;
    using System.IO;
    using System.Resources;

    /// <summary>
    /// 强类型资源访问类
    /// </summary>
    [GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "15.0.0.0")]
    [DebuggerNonUserCode]
    internal class Resources
    {
        private static ResourceManager resourceMan;

        private static CultureInfo resourceCulture;

        internal Resources()
        {
        }

        /// <summary>
        /// 资源管理器
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    resourceMan = new ResourceManager("ZenveDex.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        /// <summary>
        /// 资源查找使用的区域性
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        internal static CultureInfo Culture
        {
            get { return resourceCulture; }
            set { resourceCulture = value; }
        }

        internal static Bitmap camera_off
        {
            get { return (Bitmap)ResourceManager.GetObject("camera_off", resourceCulture); }
        }

        internal static Bitmap icon_auto
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_auto", resourceCulture); }
        }

        internal static Bitmap icon_member_checked
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_member_checked", resourceCulture); }
        }

        internal static Bitmap icon_pad
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_pad", resourceCulture); }
        }

        internal static Bitmap icon_pc
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_pc", resourceCulture); }
        }

        internal static Bitmap icon_phone
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_phone", resourceCulture); }
        }

        internal static Bitmap icon_pin
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_pin", resourceCulture); }
        }

        internal static Bitmap icon_vpanel
        {
            get { return (Bitmap)ResourceManager.GetObject("icon_vpanel", resourceCulture); }
        }

        internal static Bitmap loading
        {
            get { return (Bitmap)ResourceManager.GetObject("loading", resourceCulture); }
        }

        internal static UnmanagedMemoryStream memberexit
        {
            get { return ResourceManager.GetStream("memberexit", resourceCulture); }
        }

        internal static UnmanagedMemoryStream memberjoin
        {
            get { return ResourceManager.GetStream("memberjoin", resourceCulture); }
        }

        internal static Bitmap no_signal
        {
            get { return (Bitmap)ResourceManager.GetObject("no_signal", resourceCulture); }
        }
    }
}

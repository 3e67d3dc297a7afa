namespace VPCommonTool.Utility
{
    using System;
    using System.Collections.Generic;

    /// <summary>局部配置：values kept by key for the running program, such as the window layouts.</summary>
    public class ConfigHelper
    {
        private static readonly ConfigHelper instance = new ConfigHelper();

        private readonly Dictionary<object, object> values = new Dictionary<object, object>();

        public enum WindowModel
        {
            ConfFlowAreaIslandType,
            PopupModel,
        }

        public static ConfigHelper Instance()
        {
            return instance;
        }

        /// <summary>The stored value; when none is stored, the default is made, stored and returned.</summary>
        public TVal GetConfigValue<TKey, TVal>(TKey key, Func<TKey, TVal> defaultValue)
        {
            lock (this.values)
            {
                object value;
                if (!this.values.TryGetValue(key, out value))
                    this.values[key] = value = defaultValue(key);
                return (TVal)value;
            }
        }

        public void SetConfigValue<TKey, TVal>(TKey key, TVal value)
        {
            lock (this.values)
            {
                this.values[key] = value;
            }
        }
    }

    /// <summary>A named display setting; Value holds "key|value;" pairs.</summary>
    public class DisplayItem
    {
        public string Name { get; set; }

        public string Value { get; set; }
    }

    /// <summary>Converts sizes given at 96 DPI to the screen's pixels.</summary>
    public static class ScreenConverter
    {
        public static double GetWindowWidth(double width)
        {
            return width * Dpi(true) / 96.0;
        }

        public static double GetWindowHeight(double height)
        {
            return height * Dpi(false) / 96.0;
        }

        private static float Dpi(bool horizontal)
        {
            using (var g = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
                return horizontal ? g.DpiX : g.DpiY;
        }
    }
}

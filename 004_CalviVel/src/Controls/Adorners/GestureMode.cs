using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Ink;

namespace CalviVel.Controls.Adorners
{
    /// <summary>
    /// Default is value 0, so an unset GestureMode means ink editing.
    /// </summary>
    public enum GestureMode
    {
        /// <summary>
        /// 墨迹编辑模式
        /// </summary>
        Default,
        /// <summary>
        /// 橡皮擦模式
        /// </summary>
        Eraser,
        /// <summary>
        /// 墨迹变换模式
        /// </summary>
        Transform
    }
}

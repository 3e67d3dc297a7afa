/*
 * Lets a window be dragged through Windows' own message handling. Move releases this thread's
 * mouse capture, then sends the window the sys message with the sum of move and move_to as wParam.
 */
namespace ZenveDex.Utility
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// 窗口移动助手，为窗口的鼠标移动操作提供解决方案。
    /// </summary>
    public class MoveHelper
    {
        private const int sys = 0x0112;
        private const int move = 0xf010;
        private const int move_to = 0x0002;

        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();
        [DllImport("user32.dll")]
        public static extern bool SendMessage(System.IntPtr handle, int sys, int wParam, int param);

        /// <summary>
        /// 使用Winows的消息系统，移动到应用程序窗口。
        /// </summary>
        public static void Move(System.IntPtr handle)
        { 
            MoveHelper.ReleaseCapture();
            MoveHelper.SendMessage(handle, sys, move + move_to, 0);
        }
    }
}

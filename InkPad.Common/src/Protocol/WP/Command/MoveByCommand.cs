using System;
using InkPad.Protocol.WP.Meta;

namespace InkPad.Protocol.WP.Command
{
    /// <summary>
    /// 页面上一次可撤销的操作（CommandItem.Command）；ID 标识这次操作。
    /// 对笔迹的执行与撤销（Redo/Undo(StrokeCollection)）由使用 WPF 的一方实现。
    /// </summary>
    [Serializable]
    public abstract class CommandBase
    {
        public Guid ID { get; set; }
    }

    /// <summary>
    /// 把一组笔迹平移 Delta；连续的拖动合并为一次（Delta 相加）。
    /// </summary>
    [Serializable]
    public class MoveByCommand : CommandBase
    {
        public VectorData Delta { get; set; }
    }
}

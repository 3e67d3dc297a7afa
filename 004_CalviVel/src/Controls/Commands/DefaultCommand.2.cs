namespace CalviVel.Controls.Commands
{
    /// <summary>
    /// 默认命令
    /// </summary>
    public class DefaultCommand : DefaultCommand<object>
    {

    }
}

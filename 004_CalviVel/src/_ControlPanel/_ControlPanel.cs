namespace CalviVel._ControlPanel
{
    /// <summary>
    /// The control panel's state: what the board holds (0: ink, 2: images), as undo and redo set it.
    /// </summary>
    public class _ControlPanel
    {
        private static readonly _ControlPanel instance = new _ControlPanel();

        public static _ControlPanel GetInstance()
        {
            return instance;
        }

        public int HadImageOrBlot { get; private set; }

        public void setHadImageOrBlot(int value)
        {
            HadImageOrBlot = value;
        }
    }
}

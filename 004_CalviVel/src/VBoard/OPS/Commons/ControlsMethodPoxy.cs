namespace VBoard.OPS.Commons
{
    /// <summary>Values the menu's controls read, passed through one place.</summary>
    public static class ControlsMethodPoxy
    {
        public static bool BoolPoxy(bool value)
        {
            return value;
        }
    }
}

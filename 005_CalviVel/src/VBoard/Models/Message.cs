namespace VBoard.Models
{
    using System.Windows;

    /// <summary>Shows a message to the user.</summary>
    public static class Message
    {
        public static void Show(string text)
        {
            MessageBox.Show(text);
        }
    }
}

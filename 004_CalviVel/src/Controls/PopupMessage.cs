/*
 * Shows a modal message box; the one-argument form passes an empty title to the two-argument form.
 */
namespace CalviVel.Controls
{
    public static class PopupMessage
    {
        public static void Popup(string message)
        {
            Popup("", message);
        }

        public static void Popup(string title, string message)
        {
            System.Windows.MessageBox.Show(message, title);
        }
    }
}

// PopupMessage.Popup(message) / Popup(title, message), which the document panels call (gaps/004-docs.md
// G4), written from those calls: a message box over the program's window.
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

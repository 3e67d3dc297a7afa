/*
 * A static event carrying two strings, to which listeners for QR code group changes subscribe.
 */
namespace VBoard.Events
{
    using System;

    public static class GroupChangedDispatcher
    {
#pragma warning disable CS0067 // raised by the group management, which is not in this program
        public static event Action<string, string> QRCodeGroupChanged;
#pragma warning restore CS0067
    }
}

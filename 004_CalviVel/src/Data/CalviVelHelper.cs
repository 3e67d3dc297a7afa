namespace CalviVel.Data
{
    using System.Text;

    public static class CalviVelHelper
    {
        /// <summary>
        /// Spaces a phone number as 3-4-4 digits ("13812345678" → "138 1234 5678"); the spaces
        /// already in it are dropped first, and a longer number keeps its rest in the last group.
        /// </summary>
        public static string FormatPhoneNO(string phone)
        {
            var digits = phone.Replace(" ", "");
            var text = new StringBuilder();
            for (int i = 0; i < digits.Length; i++)
            {
                if (i == 3 || i == 7)
                {
                    text.Append(' ');
                }
                text.Append(digits[i]);
            }
            return text.ToString();
        }
    }
}

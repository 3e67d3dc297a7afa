namespace Signal
{
    public static class Common
    {
        /// <summary>The text's length; 0 for null.</summary>
        public static int StringLength(string text)
        {
            return text == null ? 0 : text.Length;
        }

        /// <summary>The text without its last character.</summary>
        public static string RemoveLast(string text)
        {
            return string.IsNullOrEmpty(text) ? text : text.Substring(0, text.Length - 1);
        }
    }
}

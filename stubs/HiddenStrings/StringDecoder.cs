// Stands in for the obfuscator's string decoder: an opaque token from the number, never the hidden text.
namespace a
{
    public static class StringDecoder
    {
        public static string ZZjUuhaX4(int id)
        {
            return "hidden-string-" + id.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class jlu9VlUx8l7734CVMZ
    {
        public static string ZZjUuhaX4(int id)
        {
            return StringDecoder.ZZjUuhaX4(id);
        }
    }
}

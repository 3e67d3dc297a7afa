// Stands in for the obfuscator's string decoder that the shipped build carried (namespace `a`,
// the same decoder under two class names). It decodes nothing and knows no hidden text: each
// call returns an opaque token made from the number, the same token for the same number.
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

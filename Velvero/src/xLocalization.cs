/*
 * Resolves a text code to display text: an assigned Localizer delegate handles it, otherwise the
 * code itself is returned unchanged.
 */
namespace Velvero
{
    public sealed class xLocalization
    {
        public delegate string  ExternalLocalizer(string Code);
        public static ExternalLocalizer Localizer;

        public static string Get(string Code)
        {
            if (Localizer != null)
                return Localizer(Code);
            return InternalLocalizer(Code);
        }

        static string InternalLocalizer(string Code)
        {
            return Code;
        }
    }
}

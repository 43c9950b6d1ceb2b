/*
 * Helpers that mark user-facing strings: they return the text unchanged or formatted with
 * string.Format. The plural forms pick the singular only when n is exactly 1, so 0 gives the
 * plural. The context argument of _p and _pn does not change the result.
 */
namespace SyveDex.ModelRail
{
    class T
    {
        // singular
        public static string _(string text)
        => text;
        public static string _(string text, params object[] args)
        => string.Format(text, args);

        // plural
        public static string _n(string text, string pluralText, long n)
        => n == 1 ? text : pluralText;
        public static string _n(string text, string pluralText, long n, params object[] args)
        => string.Format(_n(text, pluralText, n), args);

        // context
        public static string _p(string context, string text)
        => text;
        public static string _p(string context, string text, params object[] args)
        => string.Format(text, args);

        // context and plural
        public static string _pn(string context, string text, string pluralText, long n)
        => n == 1 ? text : pluralText;
        public static string _pn(string context, string text, string pluralText, long n, params object[] args)
        => string.Format(_n(text, pluralText, n), args);
    }
}

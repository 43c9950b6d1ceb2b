/*
 * Display texts by key: the German text, or the English one when Globals.Language is "en".
 */
namespace SyveDex.ModelRail
{
    public static class Localizer
    {
        public static string GetText(string key, string german, string english)
        => Globals.Language == "en" ? english : german;
    }
}

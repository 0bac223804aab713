namespace Zingy.helpers
{
    /// <summary>
    /// The texts are written in Russian and no translation table ships, so a text is its own translation.
    /// </summary>
    public static class locales
    {
        public static string GetText(string text)
        {
            return text;
        }
    }
}

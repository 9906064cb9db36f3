namespace Microsoft.Module.Forms
{
    /// <summary>
    /// The program's string lookup. Strings stay as the code gives them: the argument is handed back unchanged.
    /// </summary>
    public static class f
    {
        public static string t(string text)
        {
            return text;
        }
    }

    /// <summary>
    /// The program's messages by id. No message table ships, so the fallback text is handed back unchanged.
    /// </summary>
    public static class m
    {
        public static string s(int id, string fallback)
        {
            return fallback;
        }
    }
}

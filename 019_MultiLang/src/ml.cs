namespace MultiLang
{
    /// <summary>
    /// The maker's text lookup by id. No translation table ships with the programs, so each text is the one the
    /// code gives.
    /// </summary>
    public static class ml
    {
        public static string ml_string(int id, string defaultText)
        {
            return defaultText;
        }
    }
}

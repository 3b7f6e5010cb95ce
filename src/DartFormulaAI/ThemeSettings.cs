namespace DartFormulaAI
{
    /// <summary>
    /// Scoreboard colours by their settings key, e.g. "SB_BACK".
    /// </summary>
    public static class ThemeSettings
    {
        public static Color Get(string key)
        {
            return (Color)Properties.Settings.Default[key];
        }
    }
}

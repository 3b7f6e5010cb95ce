namespace DartFormulaAI
{
    /// <summary>
    /// The start-up settings that newer .NET generates under this name.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}

namespace Braledor.Services.AdvancedRetrieve.DTOs
{
    /// <summary>
    /// App-wide switches for how saved per-project preferences are used.
    /// </summary>
    public class AdvancedRetrieveSettings
    {
        /// <summary>
        /// When true, Advanced Retrieve will automatically load saved per-project preferences on startup.
        /// When false, the panel always shows the default (blank) state.
        /// </summary>
        public bool UseSavedPreferencesOnStartup { get; set; }

        /// <summary>
        /// When true, Advanced Retrieve preferences are silently saved to the Braledor project
        /// every time a retrieve is performed. When false, preferences are never auto-saved on retrieve.
        /// </summary>
        public bool SavePreferencesBeforeRetrieve { get; set; }
    }
}

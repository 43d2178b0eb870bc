namespace RapidRedactSharedUI
{
    /// <summary>
    /// A page of the settings dialog: it checks and saves its own controls, and reloads them when
    /// the licence changes.
    /// </summary>
    public interface ISettingsControl
    {
        bool IsValid();
        void Save();
        void LicenceChanged();
        string MenuText { get; }
    }
}

namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    /// The interface languages (AppSettings.Language gives "ro" / "ru").
    /// </summary>
    public enum LanguageTypes
    {
        Română,
        Русский
    }
}

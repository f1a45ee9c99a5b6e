namespace BELRETOR.TaxPayer.GUI
{
    /// <summary>
    /// ProcessHandler.NotifyClient: a status message for the main window.
    /// </summary>
    public delegate void OnNotifyClient(string message);
}

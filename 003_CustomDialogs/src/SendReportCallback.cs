namespace CustomDialogs
{
    /// <summary>
    /// Called when the user asks a message box to send a report of what it shows.
    /// </summary>
    public delegate void SendReportCallback(object sender, SendReportCallbackArgs e);
}

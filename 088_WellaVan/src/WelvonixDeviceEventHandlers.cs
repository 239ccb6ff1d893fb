namespace WellaVan
{
    /// <summary>
    /// Raised by a WelvonixDevice for each report read from the device.
    /// </summary>
    public delegate void OnDataReceivedEventHandler(object sender, DataEventArgs e);

    /// <summary>
    /// Raised by a WelvonixDevice with the data of each report written to the device.
    /// </summary>
    public delegate void OnDataSendEventHandler(object sender, DataEventArgs e);
}

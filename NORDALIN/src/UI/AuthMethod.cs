namespace NORDALIN_UI
{
    /// <summary>
    /// How the program signs in to the ECM server; None while no server is set.
    /// </summary>
    public enum AuthMethod
    {
        None,
        Form,
        Windows,
        OAuth
    }
}

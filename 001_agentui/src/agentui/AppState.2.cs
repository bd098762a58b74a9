namespace agentui
{
    /// <summary>
    /// INSTALLED is 0, so it is also the default value of an unset AppState.
    /// </summary>
    public enum AppState
    {
        INSTALLED = 0,
        UNINSTALLING = 1,
        UNINSTALL_FAILED = 2,
        REBOOT_REQUIRED = 3,
        UNINSTALLED = 4
    }
}

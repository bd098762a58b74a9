/*
 * Declares five named states: installed, uninstalling, uninstall failed, reboot required and
 * uninstalled.
 */
namespace agentui
{
    public enum AppState
    {
        INSTALLED,
        UNINSTALLING,
        UNINSTALL_FAILED,
        REBOOT_REQUIRED,
        UNINSTALLED
    }
}

/*
 * Two activity choices; TrayApp comes first, so it is the enum's default value.
 */
namespace VstoInstaller.Models
{
    public enum ActivityOptions
    {
        TrayApp,
        Chrome
    };
}

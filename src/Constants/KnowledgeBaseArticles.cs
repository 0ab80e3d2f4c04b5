/*
 * Collects help-page addresses as compile-time constants: public pages for downloading .NET,
 * repairing Office and installing the VSTO runtime, a browser extension store listing, and the
 * vendor's own guides and troubleshooting articles. Because they are const, each value is copied
 * into any assembly that uses it when that assembly is compiled, so changing one means rebuilding
 * those assemblies too.
 */
namespace VstoInstaller.Constants
{
    public static class KnowledgeBaseArticles
    {
        public const string MS_NET_INSTALL = "https://www.microsoft.com/net/download";

        public const string MS_OFFICE_REPAIR = "https://support.office.com/article/repair-an-office-application-7821d4b6-7c1d-4205-aa0e-a6b40c5bb88b";

        public const string MS_VSTO_INSTALL = "https://docs.microsoft.com/visualstudio/vsto/how-to-install-the-visual-studio-tools-for-office-runtime-redistributable";

        /// <summary>
        /// Store listing used for installing the browser extension.
        /// </summary>
        public const string TORBEREL_CHROME_EXTENSION_INSTALL = "https://chrome.google.com/webstore/detail/torberel-sales/oiiaigjnkhngdbnoookogelabohpglmd";

        public const string TORBEREL_ACTIVITY_FEED_KB = "https://knowledge.torberel.com/getting-started-with-sales-tools-user-guide/how-to-use-the-activity-feed-and-sales-notifications";

        public const string TORBEREL_ADDIN_INSTALL_ERROR = "https://knowledge.torberel.com/articles/kcs_article/settings/an-error-occurred-attempting-to-install-torberel-sales-in-outlook";

        /// <summary>
        /// The part after # picks a section of the guide page; the tray-app constant below uses the
        /// same page with a different section.
        /// </summary>
        public const string TORBEREL_ADDIN_INSTALL_TROUBLESHOOT = "https://knowledge.torberel.com/torberel-sales-outlook-desktop-add-in-and-office-365-add-in-user-guide/getting-started-with-the-torberel-sales-outlook-desktop-add-in-and-office-365-add-in#troubleshooting-installation-for-the-outlook-desktop-add-in";

        public const string TORBEREL_TRAYAPP_INSTALL_TROUBLESHOOT = "https://knowledge.torberel.com/torberel-sales-outlook-desktop-add-in-and-office-365-add-in-user-guide/getting-started-with-the-torberel-sales-outlook-desktop-add-in-and-office-365-add-in#install-windows-tray-app";
    }
}

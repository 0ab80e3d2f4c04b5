using System;
using VstoInstaller.Resources;

namespace VstoInstaller.Models
{
    /// <summary>
    /// Object for use by BootstrapperException, or external callers to instatiate error
    /// Internal bootstrapper errors have a recoverable flag, exposed through RecoverableException
    /// </summary>
    public class VstoInstallerError
    {
        /// <summary>
        /// The troubleshoot message always starts as the generic text; callers overwrite it through
        /// the setter when a more specific description applies.
        /// </summary>
        public VstoInstallerError(string kbArticle, bool recoverable = false)
        {
            TroubleshootMessage = Strings.ErrorGenericIssuesTroubleshoot;
            // kbArticle is stored as given, with no check for null or empty.
            KBArticle = kbArticle;
            Recoverable = recoverable;
        }

        /// <summary>
        /// This is the description associated with the KB Article, e.g. "Microsoft Outlook"
        /// </summary>
        public string TroubleshootMessage { get; set; }

        /// <summary>
        /// Link to help article
        /// </summary>
        public string KBArticle { get; set; }

        /// <summary>
        /// Is this a recoverable exception or not
        /// If it is recoverable, the recovery process will be attempted
        /// </summary>
        public bool Recoverable { get; set; }
    }
}

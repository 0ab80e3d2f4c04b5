/*
 * Exception that carries an optional troubleshooting message and help link beside its message.
 * Both default to null and, unlike the event data, can still be set publicly after construction.
 */
using System;

namespace VstoInstaller.Models
{
    class VstoInstallerException : Exception
    {
        public VstoInstallerException(string message, string troubleshoot = null, string url = null) : base(message)
        {
            Troubleshoot = troubleshoot;
            TroubleshootUrl = url;
        }

        public string Troubleshoot { get; set; }

        public string TroubleshootUrl { get; set; }
    }
}

/*
 * Carries status text for events, plus an error variant that adds troubleshooting text. Both
 * classes are internal and set their values only in constructors, so handlers receive fixed data.
 */
using System;

namespace VstoInstaller.Models
{
    class StatusUpdateEventArgs : EventArgs
    {
        public StatusUpdateEventArgs(string updateMessage)
        {
            UpdateMessage = updateMessage;
        }

        public string UpdateMessage { get; private set; }
    }

    class ErrorStatusUpdateEventArgs: StatusUpdateEventArgs
    {
        public ErrorStatusUpdateEventArgs(string updateMessage, string troubleshoot)
            : base(updateMessage)
        {
            Troubleshoot = troubleshoot;
        }

        public string Troubleshoot { get; private set; }
    }
}

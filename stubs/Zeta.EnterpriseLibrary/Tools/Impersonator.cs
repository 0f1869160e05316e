// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): the Windows logon impersonation of
// a domain user. There is no Windows logon service here, so nothing runs under another identity:
// Impersonate logs that the work goes on under the current user; Undo and Dispose have nothing
// to undo.
using System;
using Zeta.EnterpriseLibrary.Logging;

namespace Zeta.EnterpriseLibrary.Tools
{
    public sealed class Impersonator : IDisposable
    {
        public void Impersonate(string userName, string domainName, string password)
        {
            LogCentral.Current.LogInfo(string.Format(
                "No Windows logon service on this machine: not impersonating user '{0}' of domain '{1}', running as the current user '{2}'.",
                userName, domainName, Environment.UserName));
        }

        public void Undo()
        {
        }

        public void Dispose()
        {
            Undo();
        }
    }
}

// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): the Windows logon impersonation of
// a domain user. There is no Windows logon service here, so Impersonate refuses with an exception
// and nothing runs under another identity; Undo and Dispose have nothing to undo.
using System;

namespace Zeta.EnterpriseLibrary.Tools
{
    public sealed class Impersonator : IDisposable
    {
        public void Impersonate(string userName, string domainName, string password)
        {
            throw new PlatformNotSupportedException(string.Format(
                "Cannot impersonate user '{0}' of domain '{1}': no Windows logon service on this machine.", userName, domainName));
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

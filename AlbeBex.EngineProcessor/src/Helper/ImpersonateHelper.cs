/*
 * Reads the impersonation settings and, if they ask for it, passes the configured user, domain and
 * password to the given Impersonator. Either way, the choice is logged under the calling user's
 * name. The caller gets back the settings flag, so it knows whether impersonation was requested.
 */
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using Zeta.EnterpriseLibrary.Tools;
namespace AlbeBex.EngineProcessor.Code.Helper
{
    public static class ImpersonateHelper
    {
        public static bool CheckDoImpersonate(Impersonator imp, ProcessorSettings settings, string userName)
        {
            var doUse = settings.ImpersonationUse;

            if (doUse)
            {
                var impersonationUserName = settings.ImpersonationUserName;
                var impersonationPassword = settings.ImpersonationPassword;
                var impersonationDomain = settings.ImpersonationDomain;

                LogManager.Logger.Log(string.Format("Impersonation requested. Impersonating with user name '{0}', domain name '{1}'.",
                    impersonationUserName, impersonationDomain), userName, LoggingType.Normal);

                imp.Impersonate(impersonationUserName, impersonationDomain, impersonationPassword);
            }
            else
            {
                LogManager.Logger.Log("No impersonation requested.", userName, LoggingType.Normal);
            }

            // This is the settings flag itself, not a report that Impersonate succeeded.
            return doUse;
        }
    }
}

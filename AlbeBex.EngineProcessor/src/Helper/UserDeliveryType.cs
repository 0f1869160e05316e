/*
 * User delivery choices by email, folder or both, each tagged with a Description text.
 */
using Zeta.EnterpriseLibrary.Common;
namespace AlbeBex.EngineProcessor.Code.Helper
{
    public enum UserDeliveryType
    {
        [Description("EMail")]
        Email = 1,

        [Description("Folder")]
        Folder = 2,

        [Description("Both")]
        Both = 3
    }
}

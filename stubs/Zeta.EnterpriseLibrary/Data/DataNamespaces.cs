// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): the engine's database files import
// these two namespaces of the library, while every member they use lives in
// Zeta.EnterpriseLibrary.Data. Each holds only this marker so that the imports resolve.
namespace Zeta.EnterpriseLibrary.Data.Base
{
    internal static class NamespaceMarker
    {
    }
}

namespace Zeta.EnterpriseLibrary.Data.Common
{
    internal static class NamespaceMarker
    {
    }
}

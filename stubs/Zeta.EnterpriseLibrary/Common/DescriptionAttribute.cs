// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): a description for enum values and
// members, read like the framework's DescriptionAttribute it derives from.
namespace Zeta.EnterpriseLibrary.Common
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    public sealed class DescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        public DescriptionAttribute(string description)
            : base(description)
        {
        }
    }
}

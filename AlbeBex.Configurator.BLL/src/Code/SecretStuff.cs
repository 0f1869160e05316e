using AlbeBex.Runtime.Code.Licensing;

namespace Configurator.BLL.Code
{
    /// <summary>
    /// The product's hidden constants. Their values are not known here.
    /// </summary>
    internal static class SecretStuff
    {
        /// <summary>
        /// The application ID the freeware licence key is made for. A neutral value: with
        /// ApplicationID.Unknown the key validates for no application (the licence count checks
        /// ApplicationID.V2), so the licence count falls back to one user.
        /// </summary>
        public const int cd_F1 = (int)ApplicationID.Unknown;
    }
}

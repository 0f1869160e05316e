namespace AlbeBex.Configurator.DAL.EntityTypes
{
    /// <summary>
    /// Der Benutzername-Vorschlag eines Mail-Providers (IMailServiceProvider.GetSuggestedSmtpUserName)
    /// aus seiner Vorlage: {0} ist der Teil der Beispiel-Adresse vor dem '@', {1} die Domäne danach,
    /// so gibt "{0}@{1}" die ganze Adresse und "nc-{0}" z.B. "nc-someone".
    /// </summary>
    public static class SmtpUserNameTemplate
    {
        public static string Format(string template, string sampleMailAddress)
        {
            if (template == null || sampleMailAddress == null)
                return null;

            string[] addressParts = sampleMailAddress.Split('@');
            return string.Format(template, addressParts[0], addressParts.Length > 1 ? addressParts[1] : string.Empty);
        }
    }
}

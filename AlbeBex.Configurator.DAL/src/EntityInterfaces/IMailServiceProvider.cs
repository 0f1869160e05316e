using System;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// Dies ist ein vordefinierter Mail-Provider, mit Einträgen die automatisch erkannt werden und Vorschläge bzgl. Servereinstellungen sowie Username liefern können
    /// Bekannte Provider sind praktisch nicht editierbar, nur für Hotmail ist eine Benutzereinstellung im Settings-Centre vorgesehen, alle anderen werden zur Sicherheit
    /// als ReadOnly deklariert
    /// </summary>
    public interface IMailServiceProvider
    {
        /// <summary>
        /// No member of this interface carries a validator. SmtpPort in particular is not
        /// range-checked, so a port outside 0..65535 is not caught here.
        /// </summary>
        String Name { get; set; }
        String SmtpServerAddress { get; set; }
        Int32 SmtpPort { get; set; }
        Boolean UseSSL { get; set; }

        /// <summary>
        /// Liefert die empirisch ermittelten Benutzernamen, soweit sie bekannt sind
        /// </summary>
        /// <returns></returns>
        String GetSuggestedSmtpUserName();

    }
}

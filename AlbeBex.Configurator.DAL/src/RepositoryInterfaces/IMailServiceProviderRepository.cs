using System;
using System.Collections.Generic;
using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// Je nach dem wird anstatt der Datenbank ein XML-basierendes Repository eingesetzt, falls nicht Standardmässig ein datenbank-basierendes verwendet wird
    /// </summary>
    public interface IMailServiceProviderRepository
    {
        /// <summary>
        /// Sucht einen allfälligen MailProvider für die angegebene Mail-Adresse und liefert, falls vorhanden, den passenden Provider retour
        /// </summary>
        /// <param name="sampleEmailAddress"></param>
        /// <returns></returns>
        IMailServiceProvider GetProvider(string sampleEmailAddress);

        /// <summary>
        /// Erstellt ein Array von belegten Mail-Provider. Kann von Client-Seite aus verwendet werden, um eine Liste zu erzeugen...
        /// </summary>
        /// <returns></returns>
        List<IMailServiceProvider> ServiceProviders();
    }
}

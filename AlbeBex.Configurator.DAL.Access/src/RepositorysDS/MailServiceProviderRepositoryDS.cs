/*
 * Serves mail service provider records from the Access data set. The constructor loads the whole
 * table once for listing, while address lookups query the database afresh and stamp the caller's
 * address onto the matched row.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AlbeBex.Configurator.DAL.Access.AlbeBexAccessDataSetTableAdapters;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.EntityTypes;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.DAL.Access.RepositorysDS
{
    public class MailServiceProviderRepositoryDS : IMailServiceProviderRepository
    {
        private MailServiceProviderTableAdapter tableAdapter;
        /// <summary>
        /// Filled only in the constructor, so ServiceProviders returns this snapshot and does not
        /// see rows added later.
        /// </summary>
        private AlbeBexAccessDataSet.MailServiceProviderDataTable dataTable;

        public MailServiceProviderRepositoryDS()
        {
            tableAdapter = new MailServiceProviderTableAdapter();
            dataTable = new AlbeBexAccessDataSet.MailServiceProviderDataTable();
            tableAdapter.Fill(dataTable);
        }

        public IMailServiceProvider GetProvider(string sampleEmailAddress)
        {
            if (string.IsNullOrWhiteSpace(sampleEmailAddress)) throw new ArgumentNullException("sampleEmailAddress");
            if (!sampleEmailAddress.Contains("@")) throw new ArgumentException("No email address", "sampleEmailAddress");
            // For "a@b@c" the parts are "a", "b" and "c", and only "b" is used as the provider
            // string.
            string[] addressParts = sampleEmailAddress.Split('@');
            AlbeBexAccessDataSet.MailServiceProviderRow existingEntity = null; 
            if (addressParts.Length <  2 ) return null;
            // This local adapter shadows the field and is disposed once the query returns.
            using (MailServiceProviderTableAdapter tableAdapter = new MailServiceProviderTableAdapter())
            {
                AlbeBexAccessDataSet.MailServiceProviderDataTable queryResult = tableAdapter.GetDataByAddressProviderString(addressParts[1]);
                if (queryResult == null || queryResult.Count == 0) return null;
                // When several rows match, the first is taken.
                existingEntity = queryResult[0];
            }
            // The row is changed in memory only; no Update is called here.
            existingEntity.SampleMailAddress = sampleEmailAddress;
            return existingEntity;
        }

        public List<IMailServiceProvider> ServiceProviders()
        {
            return dataTable.ToList<IMailServiceProvider>();
        }
    }
}

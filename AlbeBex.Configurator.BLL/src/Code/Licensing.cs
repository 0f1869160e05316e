/*
 * Reads the serial number and PC identifier stored as settings, checks them with LicenseKeyer
 * under the standard license name, and returns the key's numeric value as the licensed user count,
 * or 1 when the key does not validate.
 */
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.Aggregator;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using AlbeBex.Runtime.Code.Licensing;
using AlbeBex.Configurator.BLL.RepositoryAggregator;

namespace AlbeBex.Configurator.BLL.Code
{
    public class Licensing
    {
        private static ISettingRepository settingRepository =
            RepositoryDSFactory.CreateRepository<ISettingRepository>(RepositoryChangedAggregator.Aggregator);
        static public int GetNumberOfLicencedUsers()
        {
            // Reloads the settings first, so a serial number entered since the last read is used.
            settingRepository.Refresh();
            var sn = settingRepository.GetByID(20001);
            string SerialNumber = sn.SettingsValue;
            sn = settingRepository.GetByID(20000);
            string PCID = sn.SettingsValue;

            bool keyvalid = false;
            LicenseKeyer keyer = new LicenseKeyer();
            keyer.SetPCID(PCID);
            keyer.SetLicenseNo(SerialNumber);
            keyer.SetLicenseName(LicenseKeyer.StandardLicenseName);

            keyvalid = keyer.IsLicenseNumberValid(320498343);
            // An invalid key still yields one user instead of an error.
            if (keyvalid)
                return keyer.NumericValue;
            else
                return 1;
        }
    }
}

/*
 * Setting repository that adds a method for saving a single setting.
 */
using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    public interface ISettingRepository : IRepository<ISetting>
    {
        void SaveItem(ISetting setting);
    }
}

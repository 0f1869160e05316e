using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// Die festen Default DeliveryTypes (email, folder, both), vgl. IDefaultDeliveryType
    /// </summary>
    public interface IDefaultDeliveryTypeRepository : IRepository<IDefaultDeliveryType>
    {
    }
}

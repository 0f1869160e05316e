using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// Users can be deleted, typed (ViewModel.Delete, the AD sync) and untyped; a deleted user
    /// leaves the database with the next SubmitChanges.
    /// </summary>
    public interface IUserRepository : IRepository<IUser>, ICanDeleteRepository, ICanDeleteRepository<IUser>
    {
    }
}

using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// GetCountByAvailablePrinterId counts default metadata linked to the given printer ID, and
    /// returns zero when none refer to it.
    /// </summary>
    public interface IDefaultMetadatumRepository : IRepository<IDefaultMetadatum>
    {
        /// <summary>
        /// Sorgt dafür, dass eine IDefaultMetadatum aus dem Repository gelsöcht wird
        /// </summary>
        /// <param name="entity"></param>
        void Delete(IDefaultMetadatum entity);

        /// <summary>
        /// Eine interne Methode um die Grösse eines Subsets eines Default Metadaten anhand einer Drucker Id zu erhalten
        /// </summary>
        /// <param name="printerId"></param>
        /// <returns></returns>
        int GetCountByAvailablePrinterId(int printerId);
    }
}

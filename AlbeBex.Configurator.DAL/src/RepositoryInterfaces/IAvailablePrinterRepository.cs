using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// Adds a typed Delete, which IRepository&lt;T&gt; itself does not declare.
    /// </summary>
    public interface IAvailablePrinterRepository : IRepository<IAvailablePrinter>
    {
        /// <summary>
        /// Sorgt dafür, dass ein IAvailablePrinter aus dem Repository gelöscht wird
        /// </summary>
        /// <param name="entity"></param>
        void Delete(IAvailablePrinter entity);
    }
}

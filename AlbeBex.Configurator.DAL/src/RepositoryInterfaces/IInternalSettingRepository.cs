using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// Reading the indexer with an unknown name creates that setting, so lookups have side effects.
    /// "Foo" and "foo" find the same entry.
    /// </summary>
    public interface IInternalSettingRepository : IRepository<IInternalSetting>
    {
        /// <summary>
        /// Gibt die Einstellung mit dem gewünschten Namen zurück. Ist die Einstellung beim Aufruf nicht vorhanden, wird sie automatisch erstellt.
        /// Case In-Sensitive
        /// </summary>
        /// <param name="name"></param>
        /// <returns></returns>
        IInternalSetting this[string name] { get; }
    }
}

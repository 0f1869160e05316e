using AlbeBex.Configurator.DAL.EntityInterfaces;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// CreateNew takes the type first. When called through this interface, the null default for
    /// userID comes from this declaration.
    /// </summary>
    public interface IEventRepository : IRepository<IEvent>
    {
        /// <summary>
        /// Erzeugt einen neuen Logging-Eintrag 
        /// </summary>
        /// <param name="eventText">Der Text des Logging-Eintrags, der gespeichert werden soll</param>
        /// <param name="loggingType">Der Typ des Loggings basierend auf der Logger.LogType enum</param>
        /// <returns>Logging-Eintrag der gespeichert wurde</returns>
        IEvent CreateNew(int loggingType, string eventText, string userID = null);
    }
}

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /// <summary>
    /// Ein generisches Interface für Repositories, die das Löschen erlauben möchten, speziell z.B. Repository Base Light braucht es noch etwas anderes.
    /// Daher braucht es  dieses Interface
    /// </summary>
    public interface ICanDeleteRepository
    {
        /// <summary>
        /// Untyped variant for callers that hold only an object. The generic interface below does
        /// not derive from this one.
        /// </summary>
        void Delete(object objectToDelete);
    }
    /// <summary>
    /// Ein generisches Interface für Repositories, die das Löschen erlauben möchten, speziell z.B. Repository Base Light braucht es noch etwas anderes.
    /// Daher braucht es  dieses Interface
    /// </summary>
    public interface ICanDeleteRepository<T>
    {
        void Delete(T objectToDelete);
    }
}

using System.Collections.Generic;
using System.ComponentModel;
using System.Collections;
using System.Collections.Specialized;

namespace AlbeBex.Configurator.DAL.RepositoryInterfaces
{
    /*
    Ein generisches Interface, dass weiss wie man auf ein Repository, das von einem ORM gebacked ist, reazgiert
    */
    public interface IRepository : IEnumerable, IListSource, INotifyCollectionChanged
    {
        /// <summary>
        /// IListSource lets the repository bind directly to UI controls, and
        /// INotifyCollectionChanged informs bound views of added or removed items.
        /// </summary>
        void SubmitChanges();        
        /// <summary>
        /// Entfernt alle Neu hinzugefügten Items aus dem Repository, ungeachtet dessen ob sie gespeichert wurden oder nicht...
        /// </summary>
        void RejectChanges();
        
        /// <summary>
        /// IRepository&lt;T&gt; hides CreateNew with a typed version. A caller holding only
        /// IRepository gets object and must cast it.
        /// </summary>
        void Refresh();

        /// <summary>
        /// Erstellt eine neue Instanz des von diesem Repo verwalteten Type, muss von Hand wieder per AddItem hinzugefügt werden.
        /// </summary>
        /// <returns></returns>
        object CreateNew();
    }

    /// <summary>
    /// Ein generisches Interface, dass weiss wie man auf ein Repository, das von einem ORM gebacked ist, reazgiert
    /// Dieses Interface gehört wohl eher in die Infrastructure hinein...
    /// </summary>
    /// <typeparam name="T">Interface, welches für das Repository verwendet wird, als T werden NIE Klassen verwendet, da sonst der Entwicklung von Fake-Repositories im Weg stehen.</typeparam>
    public interface IRepository<T> : IEnumerable<T>, IRepository
    {
        /// <summary>
        /// Erstellt eine neue Instanz des von diesem Repo verwalteten Type, muss von Hand wieder per AddItem hinzugefügt werden.
        /// </summary>
        /// <returns></returns>
        new T CreateNew();
        
        /// <summary>
        /// Gibt das Objekt mit der angegebenen ID zurück
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        T GetByID(int ID);

        /// <summary>
        /// Gibt das Objekt mit der angegebenen ID zurück
        /// </summary>
        /// <param name="ID"></param>
        /// <returns></returns>
        T this[int ID] { get; }
    }
}

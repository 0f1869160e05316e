/*
 * Builds a repository for T by finding the one type in this assembly assignable to T and
 * constructing it with the aggregator as its sole argument.
 */
using System.Linq;
using System.Reflection;

namespace AlbeBex.Configurator.DAL.Access.RepositorysDS
{
    using AlbeBex.Configurator.DAL.Aggregator;

    public static class RepositoryDSFactory
    {
        public static T CreateRepository<T>(IRepositoryChangedAggregator repositoryChangedAggregator)
        {
            Assembly assembly = Assembly.
                                GetExecutingAssembly();

            // Single throws when no type or several types match.
            var instanceType = assembly.
                              GetTypes().
                              Single(typ => typeof(T).IsAssignableFrom(typ));
            return (T)System.Activator.
            CreateInstance(instanceType, repositoryChangedAggregator);
        }
    }
}

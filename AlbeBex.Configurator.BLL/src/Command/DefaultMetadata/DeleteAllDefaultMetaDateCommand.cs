/*
 * Empties the default-metadata repository by deleting its first item with the single-item delete
 * command until the repository has no items left; a null repository makes Execute do nothing.
 */
using System.Linq;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.BLL.Command.DefaultMetadata
{
	public class DeleteAllDefaultMetaDateCommand : ICommand
	{
		public IDefaultMetadatumRepository Rules
		{
			get;
			set;
		}

		public DeleteAllDefaultMetaDateCommand(IDefaultMetadatumRepository repository)
		{
			Rules = repository;
		}

		#region ICommand Members

		public void Execute()
		{
			if (Rules == null) return;

			// The loop ends only if each DeleteDefaultMetaDateCommand run actually removes that
			// item from the repository.
			while (Rules.Any())
			{
				ICommand de = new DeleteDefaultMetaDateCommand(Rules, Rules.First().ID);
				de.Execute();
			}


		}

		#endregion
	}
}

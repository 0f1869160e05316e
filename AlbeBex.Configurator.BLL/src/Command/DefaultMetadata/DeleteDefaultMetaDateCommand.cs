using AlbeBex.Configurator.DAL.RepositoryInterfaces;

namespace AlbeBex.Configurator.BLL.Command.DefaultMetadata
{
	/// <summary>
	/// Deletes one default metadata rule, by its ID, and saves the repository.
	/// </summary>
	public class DeleteDefaultMetaDateCommand : ICommand
	{
		public DeleteDefaultMetaDateCommand(IDefaultMetadatumRepository repository, int id)
		{
			rules = repository;
			this.id = id;
		}

		#region ICommand Members

		public void Execute()
		{
			rules.Delete(rules[id]);
			rules.SubmitChanges();
		}

		#endregion

		private readonly IDefaultMetadatumRepository rules;
		private readonly int id;
	}
}

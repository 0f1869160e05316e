/*
 * Exposes the internal setting keyed "FaxReplacements" as a FaxReplacementCollection. Each read
 * parses the stored string, and each write serializes the collection and submits it.
 * StoreFaxReplacements stores a raw string instead.
 */
namespace AlbeBex.Configurator.BLL.ViewModel
{
    using AlbeBex.Configurator.DAL.Access;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;
    using AlbeBex.Runtime.Code.FaxReplacements;

    public class InternalSettingViewModel : ViewModel<IInternalSettingRepository, IInternalSetting>
    {
        public FaxReplacementCollection FaxReplacements
        {
            get
            {
                // Nothing is cached, so edits made to a returned collection are lost unless the
                // collection is assigned back through the setter.
                return FaxReplacementCollection.LoadFromString(Repository["FaxReplacements"].Value);
            }
            set
            {
                // A null collection is stored as an empty string, and the write is persisted at
                // once.
                Repository["FaxReplacements"].Value = value == null ? string.Empty : value.StoreToString();
                Repository.SubmitChanges();
            }
        }

        public InternalSettingViewModel()
        {
        }

        /// <summary>
        /// Stores the value exactly as given, without parsing or serializing it, and submits it
        /// immediately.
        /// </summary>
        public void StoreFaxReplacements(string value)
        {
            IInternalSetting setting = Repository["FaxReplacements"];
            setting.Value = value;
            Repository.SubmitChanges();
        }

        public override void ForeignRepositoryHasChanged(IRepository changedRepository)
        {
        }
    }
}

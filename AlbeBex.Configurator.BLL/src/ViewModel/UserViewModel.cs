/*
 * Manages users for the configuration UI on top of the generic view model for the user repository.
 * SyncWithAD asks for confirmation and reads person objects from the current user's Active
 * Directory domain. It then updates, creates or deletes repository users, writes one event per
 * nonzero count, and saves both repositories. The remaining members check for duplicate user IDs,
 * build the license usage text from active users, and run user rules after the base validation.
 * Changes reported by the repository aggregator become LicenseCountChanged and UsersChanged
 * events.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using AlbeBex.Configurator.BLL.Code;
using AlbeBex.Configurator.BLL.RepositoryAggregator;
using AlbeBex.Configurator.BLL.Validation;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.Aggregator;
using System.DirectoryServices;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.EngineProcessor.Code.Helper;

namespace AlbeBex.Configurator.BLL.ViewModel
{
	[HasSelfValidation]
    public class UserViewModel : ViewModel<IUserRepository, IUser>, IListenToRepositoryChanges
    {
	    /// <summary>
	    /// SyncWithAD writes its events here and saves them after the user changes.
	    /// </summary>
	    private IEventRepository eventRepository = RepositoryDSFactory.CreateRepository<IEventRepository>(RepositoryChangedAggregator.Aggregator);

        public UserViewModel()
        {
            // The default delivery types are exposed both as a repository and through a binding
            // source for list controls.
            defaultDeliveryTypeRepository = RepositoryDSFactory.CreateRepository<IDefaultDeliveryTypeRepository>(RepositoryChangedAggregator.Aggregator);
            defaultDeliveryTypeData.DataSource = defaultDeliveryTypeRepository;
        }

        public void SyncWithAD()
        {
            if (MessageBox.Show("Synchronize users with current active directory users?", "Warning",
                                MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
            {
                return;
            }

            var ADSeeker = GetADSeeker();
            var searchResults = ADSeeker.FindAll();
            // The results are turned into a list of directory entries once, so the deletion pass
            // below can check them again without another search.
            var entries = searchResults.OfType<SearchResult>().Select(result => result.GetDirectoryEntry()).ToList();
            var usersAdded = 0;
            var usersUpdated = 0;
            var usersFailed = 0;
            foreach (var entry in entries)
            {
                // Users are matched by objectGUID in its Guid string form, the same form
                // SyncUserValues stores, so a renamed account still updates its existing user.
                var user = Repository.FirstOrDefault(u => u.ObjectGUID == new Guid((byte[])entry.Properties["objectGUID"].Value).ToString());
                if (user != null)
                {
                    UpdateExistingUser(user, entry);
                    usersUpdated = usersUpdated+1;
                }
                else
                {
                    // Without a GUID match, a user is created only if no existing UserID equals
                    // the samAccountName ignoring case. Otherwise, for example when a user with
                    // the same login was created by hand, the entry counts as failed and nothing
                    // changes.
                    if (!Repository.Any(u => u.UserID.ToLower() == entry.Properties["samAccountName"].Value.ToString().ToLower()))
                    {
                        CreateNewUser(entry);
                        usersAdded = usersAdded + 1;
                    }
                    else
                    {
                        usersFailed = usersFailed + 1;
                    }
                }
            }
            var usersDeleted = 0;
            // Only users that carry an ObjectGUID can be deleted, so users never linked to AD are
            // kept; a linked user whose GUID is absent from the results is deleted.
            foreach (var user in Repository)
            {
                if (!String.IsNullOrWhiteSpace(user.ObjectGUID))
                {
                    if (entries.All(entry => new Guid((byte[])entry.Properties["objectGUID"].Value).ToString() != user.ObjectGUID))
                    {
                        Repository.Delete(user);
                        usersDeleted = usersDeleted + 1;
                    }
                }
            }
            if (usersUpdated > 0)
            {
                eventRepository.CreateNew((int)LoggingType.Normal, string.Format("Syncronization with AD updated {0} users", usersUpdated));    
            }
            if (usersAdded > 0)
            {
                eventRepository.CreateNew((int)LoggingType.Normal, string.Format("Syncronization with AD created {0} users", usersAdded));
            }
            if (usersFailed > 0)
            {
                eventRepository.CreateNew((int)LoggingType.Normal, string.Format("Syncronization with AD couldn't create {0} users", usersFailed));
            }
            if (usersDeleted > 0)
            {
                eventRepository.CreateNew((int)LoggingType.Normal, string.Format("Syncronization with AD deleted {0} users", usersDeleted));
            }
            // All user changes above stay pending until this call, and the events are saved after
            // it.
            Repository.SubmitChanges();
            eventRepository.SubmitChanges();
        }

        private void CreateNewUser(DirectoryEntry entry)
        {
            var user = Repository.CreateNew();
            SyncUserValues(user, entry);
            // New users start inactive, so UpdateUserLicenceInfo does not count them until they
            // are activated.
            user.Active = false;
        }

        private void UpdateExistingUser(IUser user, DirectoryEntry entry)
        {
            SyncUserValues(user, entry);
        }

		/// <summary>
		/// samAccountName and objectGUID are written every time; mail, givenName and sn are copied
		/// only when present, so a missing attribute keeps the previous value.
		/// </summary>
		private void SyncUserValues(IUser user, DirectoryEntry entry)
		{
			user.UserID = entry.Properties["samAccountName"].Value.ToString();
            var mail = entry.Properties["mail"].Value;
            if (mail != null)
            {
                user.EMail = mail.ToString();
            }
        	var first_name = entry.Properties["givenName"].Value;
            if (first_name != null)
            {
                user.First_Name = first_name.ToString();
            }
            var surname = entry.Properties["sn"].Value;
            if (surname != null)
            {
                user.Surname = surname.ToString();
            }
            user.ObjectGUID = new Guid((byte[])entry.Properties["objectGUID"].Value).ToString();
		}

        private DirectorySearcher GetADSeeker()
        {
            // Selects person user objects and, through the bitwise-AND matching rule, leaves out
            // entries whose userAccountControl has bit 2 set.
            var filter = "(&(objectClass=user)(objectCategory=person)(!(userAccountControl:1.2.840.113556.1.4.803:=2)))";
            var user = System.Security.Principal.WindowsIdentity.GetCurrent().Name;
            var domain = user.Substring(0, user.IndexOf("\\"));
            user = user.Substring(user.LastIndexOf("\\") + 1);
			var entry = new DirectoryEntry("LDAP://" + domain, null, null, AuthenticationTypes.Secure);
			return new DirectorySearcher(entry)
		    {
		        SearchScope = SearchScope.Subtree,
                ReferralChasing = ReferralChasingOption.All,
                PropertiesToLoad = { "sn", "givenname", "samaccountname", "mail", "objectGUID" },
                Filter = filter
            };
        }

        /// <summary>
        /// Returns true only when a different user already has this UserID. With id 5, finding user
        /// 5 itself returns false, finding user 7 returns true, and no match returns false.
        /// </summary>
        public bool CheckUserID(string UserID, int id)
        {
            var existingUser = (from user in Repository
                                    where user.UserID == UserID
                                    select user).FirstOrDefault();

            if (existingUser == null)
            {
                return false;
            }

			return existingUser.ID != id;
        }

        public string UpdateUserLicenceInfo()
        {
            string licenseInfo;
            var currentUsers = 0;
            var licensedUsers = Licensing.GetNumberOfLicencedUsers();
            foreach (var user in Repository)
            {
                if (user.Active) currentUsers++;
            }
            // Only active users are counted: 12 active against 10 licenses gives the inoperable
            // message, while 10 against 10 gives the plain one.
            if (licensedUsers < currentUsers)
            {
                licenseInfo = string.Format("{0} of {1} licenses in use! albebex is currently inoperable", currentUsers, licensedUsers);
            }
            else
            {
                licenseInfo = string.Format("{0} of {1} licenses in use", currentUsers, licensedUsers);
            }
            return licenseInfo;
        }

        public IDefaultDeliveryTypeRepository DefaultDeliveryTypeRepository
        {
            get { return defaultDeliveryTypeRepository; }
        }
        public BindingSource DefaultDeliveryTypeData
        {
            get { return defaultDeliveryTypeData; }
        }
        
        [SelfValidation]
        public override ValidationResults Validate(object userToValidate)
        {
            var validationResult = base.Validate(userToValidate);

            // The user rules add to the base results instead of replacing them.
            validationResult = UserValidator.Validate((IUser)userToValidate, validationResult);

            return validationResult;
        }

        public override void ForeignRepositoryHasChanged(IRepository changedRepository)
        {
            // Both checks run independently, and each event is raised with null arguments only
            // when a handler is attached.
            if (changedRepository is ISettingRepository && LicenseCountChanged != null)
            {
                LicenseCountChanged(this, null);
            }

            if (changedRepository is IUserRepository && UsersChanged != null)
            {
                UsersChanged(this, null);
            }
        }

        public event EventHandler LicenseCountChanged;

        public event EventHandler UsersChanged;

        private IDefaultDeliveryTypeRepository defaultDeliveryTypeRepository;
        private BindingSource defaultDeliveryTypeData = new BindingSource();

    }
}

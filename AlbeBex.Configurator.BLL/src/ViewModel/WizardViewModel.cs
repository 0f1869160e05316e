/*
 * Backs a setup wizard. It reads and saves settings (folders, SMTP, sender details), builds and
 * validates a first user, sends a test email, and forwards available-printer changes as a
 * PrintersChanged event that carries the printer count. Setting properties fetch a fresh entity
 * from the settings repository on every access. Edits reach storage only through SaveSetting,
 * SubmitSettingsChanges or SubmitUserChanges. SaveSetting for the sender address can auto-fill
 * empty SMTP settings from a known mail provider and then submit them, which raises
 * SettingsChanged.
 */
namespace AlbeBex.Configurator.BLL.ViewModel
{
    using Microsoft.Practices.EnterpriseLibrary.Validation;
    using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
    using AlbeBex.Configurator.BLL.Code;
    using AlbeBex.Configurator.BLL.RepositoryAggregator;
    using AlbeBex.Configurator.BLL.Validation;
    using AlbeBex.Configurator.DAL.Access;
    using AlbeBex.Configurator.DAL.Access.RepositorysDS;
    using AlbeBex.Configurator.DAL.Aggregator;
    using AlbeBex.Configurator.DAL.EntityInterfaces;
    using AlbeBex.Configurator.DAL.RepositoryInterfaces;
    using AlbeBex.EngineProcessor.Code;
    using AlbeBex.EngineProcessor.Code.Helper;
    using System;
    using System.Linq;

    [HasSelfValidation]
    public class WizardViewModel : IListenToRepositoryChanges
    {
        /// <summary>
        /// These repositories are set only in the constructor, from the arguments or from defaults
        /// created there.
        /// </summary>
        private ISettingRepository settingsRepository;
        private IUserRepository userRepository;
        private IDefaultDeliveryTypeRepository defaultDeliveryTypeRepository;
        private IMailServiceProviderRepository mailServiceProviderRepository;
        /// <summary>
        /// Empty until SendTestEmail succeeds; it is reset at the start of every attempt.
        /// </summary>
        private string sendTestMailSuccessMessage = string.Empty;

        /// <summary>
        /// Created lazily by NewCreatedUser.
        /// </summary>
        private IUser newCreatedUser;

        /// <summary>
        /// Each setting property does a new GetByID lookup on every access, keyed by the
        /// SettingParameter value cast to int.
        /// </summary>
        public ISetting LaunchWizardOnStartup { get { return settingsRepository.GetByID((int)SettingParameter.LaunchWizardOnStartup); } }
        /// <summary>
        /// Flags are stored as integer strings: "1" parses to 1 and gives true, "0" gives false. A
        /// non-numeric value makes Int32.Parse throw a FormatException.
        /// </summary>
        public bool LaunchWizardOnStartupValue { get { return Convert.ToBoolean(Int32.Parse(LaunchWizardOnStartup.SettingsValue)); } }
        public ISetting DefaultFolder { get { return settingsRepository.GetByID((int)SettingParameter.DefaultFolderPath); } }
        public ISetting TempFolder { get { return settingsRepository.GetByID((int)SettingParameter.TemporaryFolderPath); } }
        public ISetting TemplateFolder { get { return settingsRepository.GetByID((int)SettingParameter.TemplatePdfFolderPath); } }
        public ISetting SysCallerFolder { get { return settingsRepository.GetByID((int)SettingParameter.SysCallerFolderPath); } }
        public ISetting SMTPServer { get { return settingsRepository.GetByID((int)SettingParameter.SmtpServerName); } }
        public ISetting SMTPPort { get { return settingsRepository.GetByID((int)SettingParameter.SmtpServerPort); } }
        public ISetting SMTPUsername { get { return settingsRepository.GetByID((int)SettingParameter.SmtpUserName); } }
        public ISetting SMTPPassword { get { return settingsRepository.GetByID((int)SettingParameter.SmtpUserPassword); } }
        public ISetting EnableSsl { get { return settingsRepository.GetByID((int)SettingParameter.SmtpEnableSSL); } }
        /// <summary>
        /// Uses the same conversion as LaunchWizardOnStartupValue, but reads the SmtpEnableSSL
        /// setting directly instead of through EnableSsl.
        /// </summary>
        public bool EnableSslValue { get { return Convert.ToBoolean(Int32.Parse(settingsRepository.GetByID((int)SettingParameter.SmtpEnableSSL).SettingsValue)); } }
        public ISetting AdministratorEmailAddress { get { return settingsRepository.GetByID((int)SettingParameter.AdministratorEMailAddress); } }
        public ISetting SenderEmailAddress { get { return settingsRepository.GetByID((int)SettingParameter.SenderEMailAddress); } }
        public ISetting SenderDisplayName { get { return settingsRepository.GetByID((int)SettingParameter.SenderDisplayName); } }
        public ISetting DefaultEmailSubject { get { return settingsRepository.GetByID((int)SettingParameter.EMailSubject); } }
        public ISetting DefaultMailBody { get { return settingsRepository.GetByID((int)SettingParameter.EMailBody); } }

        public IUser NewCreatedUser
        {
            get
            {
                // On the first read, this creates a user through the repository, sets its UserID
                // to the current process's user name, and sets its delivery type to Email. Later
                // reads return the same instance. Assigning null makes the next read build a new
                // user.
                if (newCreatedUser == null)
                {
                    newCreatedUser = userRepository.CreateNew();
                    newCreatedUser.UserID = Environment.UserName;
                    newCreatedUser.DefaultDeliveryType = defaultDeliveryTypeRepository.GetByID((int)UserDeliveryType.Email);
                }
                return newCreatedUser;
            }
            set { newCreatedUser = value; }
        }

        public IDefaultDeliveryTypeRepository DefaultDeliveryTypeRepository { get { return defaultDeliveryTypeRepository; } }
        public IMailServiceProviderRepository MailServiceProviderRepository { get { return mailServiceProviderRepository; } }

        /// <summary>
        /// Defines the <see cref="PrintersChanged"/> event.
        /// </summary>
        public event PrintersChangedEventHandler PrintersChanged;

        /// <summary>
        /// Defines the <see cref="SettingsChanged"/> event.
        /// </summary>
        public event EventHandler SettingsChanged;

        /// <summary>
        /// Defines the <see cref="PrintersChangedEventHandler"/> delegate.
        /// </summary>
        /// <param name="sender">The sender<see cref="object"/>.</param>
        /// <param name="args">The args<see cref="PrintersChangedEventArgs"/>.</param>
        public delegate void PrintersChangedEventHandler(object sender, PrintersChangedEventArgs args);

        /// <summary>
        /// Defines the <see cref="PrintersChangedEventArgs"/>.
        /// </summary>
        public class PrintersChangedEventArgs : EventArgs
        {
            /// <summary>
            /// Gets or sets the PrinterCount.
            /// </summary>
            public int PrinterCount { get; set; }
        }

        public string SendTestMailSuccessMessage { get { return sendTestMailSuccessMessage; } }

        /// <summary>
        /// Initializes a new instance of the <see cref="WizardViewModel"/> class.
        /// </summary>
        /// <param name="repositoryChangedAggregator">The repositoryChangedAggregator<see cref="IRepositoryChangedAggregator"/>.</param>
        /// <param name="settingRepo">The settingRepo<see cref="ISettingRepository"/>.</param>
        /// <param name="userRepo">The userRepo<see cref="IUserRepository"/>.</param>
        /// <param name="deliveryTypeRepo">The deliveryTypeRepo<see cref="IDefaultDeliveryTypeRepository"/>.</param>
        /// <param name="mailServiceProviderRepo">The mailServiceProviderRepo<see cref="IMailServiceProviderRepository"/>.</param>
        public WizardViewModel(IRepositoryChangedAggregator repositoryChangedAggregator, ISettingRepository settingRepo = null, IUserRepository userRepo = null, IDefaultDeliveryTypeRepository deliveryTypeRepo = null, IMailServiceProviderRepository mailServiceProviderRepo = null)
        {
            // Injected repositories are used when given. Otherwise default data-source
            // repositories are created on the passed aggregator, except the mail provider
            // repository, which takes no aggregator.
            settingsRepository = settingRepo ?? new SettingsRepositoryDS(repositoryChangedAggregator);
            userRepository = userRepo ?? new UsersRepositoryDS(repositoryChangedAggregator);
            defaultDeliveryTypeRepository = deliveryTypeRepo ?? new DefaultDeliveryTypeRepositoryDS(repositoryChangedAggregator);
            mailServiceProviderRepository = mailServiceProviderRepo ?? new MailServiceProviderRepositoryDS();

            // Registers with the static RepositoryChangedAggregator.Aggregator rather than with
            // the repositoryChangedAggregator parameter, so change notifications from that shared
            // aggregator reach ForeignRepositoryHasChanged.
            RepositoryChangedAggregator.Aggregator.StartListening(this);
        }

        /// <summary>
        /// The DoesUserExist.
        /// </summary>
        /// <returns>The <see cref="bool"/>.</returns>
        public bool DoesUserExist() { return userRepository.Any(); }

        /// <summary>
        /// The ValidateSetting.
        /// </summary>
        /// <param name="setting">The setting<see cref="ISetting"/>.</param>
        /// <returns>The <see cref="ValidationResults"/>.</returns>
        public ValidationResults ValidateSetting(ISetting setting)
        {
            return SettingsValidator.Validate(setting);
        }

        /// <summary>
        /// The ValidateUser.
        /// </summary>
        /// <param name="user">The user<see cref="IUser"/>.</param>
        /// <returns>The <see cref="ValidationResults"/>.</returns>
        [SelfValidation]
        public ValidationResults ValidateUser(IUser user)
        {
            // Results accumulate through three checks: the Enterprise Library pass, then
            // UserValidator, which receives and extends the same results, then the explicit email
            // check. The returned set can therefore hold errors from all three.
            ValidationResults valResults = BLL.Validation.Validator.Validate(user); //Do entlib validation since it is not done automatically while performing manual validation
            valResults = UserValidator.Validate(user, valResults);

            // An address made only of whitespace counts as missing. The result is tagged with the
            // key "EMail" so it refers to that property of the user.
            if (string.IsNullOrWhiteSpace(user.EMail))
            {
                valResults.AddResult(new ValidationResult("Email address is required", user, "EMail", string.Empty, null));
            }

            return valResults;
        }

        /// <summary>
        /// The SendTestEmail.
        /// </summary>
        /// <returns>The <see cref="ValidationResults"/>.</returns>
        public ValidationResults SendTestEmail()
        {
            // Clearing the message first ensures a failed attempt never leaves an older success
            // message in place.
            this.sendTestMailSuccessMessage = string.Empty;
            // The port is converted with Convert.ToInt32, so a non-numeric port throws instead of
            // producing a validation result. The success message shows the administrator address
            // as the recipient and the sender address as the sender.
            ValidationResults results = CheckSmtpConfiguration.TrySendTestEmail(this.SMTPServer.SettingsValue, Convert.ToInt32(this.SMTPPort.SettingsValue), this.SMTPUsername.SettingsValue, this.SMTPPassword.SettingsValue, this.EnableSslValue, this.AdministratorEmailAddress.SettingsValue, this.SenderEmailAddress.SettingsValue);
            if (results.IsValid)
            {
                this.sendTestMailSuccessMessage = string.Format("Test email was sent to '{0}' from '{1}'", this.AdministratorEmailAddress.SettingsValue, this.SenderEmailAddress.SettingsValue);
            }

            return results;
        }

        /// <summary>
        /// The SubmitSettingsChanges.
        /// </summary>
        public void SubmitSettingsChanges()
        {
            // Changes are persisted before SettingsChanged is raised, which is passed null event
            // arguments.
            settingsRepository.SubmitChanges();
            if (SettingsChanged != null)
                SettingsChanged(this, null);
        }

        /// <summary>
        /// The SubmitUserChanges.
        /// </summary>
        public void SubmitUserChanges()
        {
            // Unlike SubmitSettingsChanges, this raises no event.
            userRepository.SubmitChanges();
        }

        /// <summary>
        /// The SaveSetting.
        /// </summary>
        /// <param name="setting">The setting<see cref="ISetting"/>.</param>
        public void SaveSetting(ISetting setting)
        {
            // The setting is always saved. The auto-fill below runs only for the sender address
            // and only while the SMTP server is empty, so an existing server configuration is not
            // overwritten. Example: the sender address is saved, the server is blank, and a
            // provider is found; the server, port and SSL flag are filled in, the username only if
            // it is blank, and then everything is submitted.
            settingsRepository.SaveItem(setting);

            if (setting.ID == (int)SettingParameter.SenderEMailAddress) //Do this only if Ssaved setting is 'Sender email' setting
            {
                if (string.IsNullOrWhiteSpace(SMTPServer.SettingsValue))
                {
                    // The provider is looked up by the sender address value. If it returns null,
                    // nothing is filled in or submitted.
                    IMailServiceProvider provider = mailServiceProviderRepository.GetProvider(setting.SettingsValue);
                    if (provider != null)
                    {
						SMTPServer.SettingsValue = provider.SmtpServerAddress;
						SMTPPort.SettingsValue = provider.SmtpPort.ToString();
                        // SSL is stored as "1" or "0", matching the Int32.Parse conversion in
                        // EnableSslValue.
                        EnableSsl.SettingsValue = Convert.ToInt32(provider.UseSSL).ToString();

                        if (string.IsNullOrWhiteSpace(SMTPUsername.SettingsValue))
                        {
                            SMTPUsername.SettingsValue = provider.GetSuggestedSmtpUserName();
                        }
                        // Submitting here also raises SettingsChanged.
                        SubmitSettingsChanges();
                    }
                }
            }
        }

        /// <summary>
        /// The ForeignRepositoryHasChanged.
        /// </summary>
        /// <param name="changedRepository">The changedRepository<see cref="IRepository"/>.</param>
        void IListenToRepositoryChanges.ForeignRepositoryHasChanged(IRepository changedRepository)
        {
            // This is an explicit interface implementation, callable only through
            // IListenToRepositoryChanges. Only available-printer changes are forwarded, and
            // PrinterCount is computed with LINQ Count over the changed repository when the
            // notification arrives.
            if (changedRepository is IAvailablePrinterRepository)
            {
                if (PrintersChanged != null)
                    PrintersChanged(this, new PrintersChangedEventArgs { PrinterCount = ((IAvailablePrinterRepository)changedRepository).Count() });
            }
        }
    }
}

/*
 * Binds DevExpress editor controls to settings, using the integer in each control's Tag as the
 * setting ID, and writes edits back to the settings repository. Text-type editors save when they
 * lose focus and check boxes save as soon as they change. Saving goes through SubmitChanges, which
 * validates every setting by self-validation and raises SettingViewModelValidated. A failed save
 * can still store the edited setting alone and raise SettingSaved. The class also replaces marker
 * values in stored settings, fills SMTP settings from a mail provider found by sender address, and
 * runs a database upgrade check that restarts the application.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Configurator.BLL.Code;
using AlbeBex.Configurator.BLL.Code;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.BLL.Validation;
using AlbeBex.Configurator.DAL;
using AlbeBex.Configurator.DAL.Access.RepositorysDS;
using AlbeBex.Configurator.DAL.Aggregator;
using AlbeBex.Configurator.DAL.EntityInterfaces;
using AlbeBex.Configurator.DAL.RepositoryInterfaces;
using AlbeBex.Configurator.UI.Helper.Progress;
using AlbeBex.EngineProcessor.Code;
using AlbeBex.Runtime.Code.Licensing;
using Zeta.EnterpriseLibrary.Tools;

namespace AlbeBex.Configurator.BLL.ViewModel
{
	/// <summary>
	/// HasSelfValidation makes Validator.Validate(this) call the [SelfValidation] Validate method
	/// below, so one call checks the whole settings repository.
	/// </summary>
	[HasSelfValidation]
	public class SettingViewModel : ViewModel<ISettingRepository, ISetting>, IListenToRepositoryChanges
	{

		#region Events

		public class SettingViewModelValidatedEventArgs : EventArgs
		{

			public ValidationResults Results { get; set; }
		}
		public class SettingSavedEventArgs : EventArgs
		{
			public int SettingId { get; set; }
		}

		public delegate void SettingViewModelValidatedEventHandler(object sender, SettingViewModelValidatedEventArgs args);
		public event SettingViewModelValidatedEventHandler SettingViewModelValidated;

		public delegate void SettingSavedEventHandler(object sender, SettingSavedEventArgs args);
		public event SettingSavedEventHandler SettingSaved;

		#endregion

		#region Fields

		/// <summary>
		/// Used in con_Leave to find a mail provider for the sender address.
		/// </summary>
		private IMailServiceProviderRepository mailServiceProviderRepository = new MailServiceProviderRepositoryDS();

		#endregion

		#region Properties

		public IMailServiceProviderRepository MailServiceProviderRepository
		{
			get { return mailServiceProviderRepository; }
		}

		/// <summary>
		/// Controls registered by FillControls, kept so RefreshControlValues can reload them after
		/// repository changes.
		/// </summary>
		private List<Control> formControls;

		public SettingViewModel()
		{
			formControls = new List<Control>();
		}

		public void FillControls(IEnumerable<Control> controls)
		{

			if (formControls.Any())
			{
				formControls.Clear();
			}

			controls.ToList().ForEach(con => FillControl(con));
		}

		private void FillControl(Control con)
		{
			formControls.Add(con);

			// Tag must hold the setting ID as a decimal integer; for example, Tag "12" reads
			// Repository[12]. Any other text makes int.Parse throw FormatException.
			ISetting currentSetting = Repository[int.Parse(con.Tag.ToString())];

			if (con is DevExpress.XtraEditors.TextEdit ||
				con is DevExpress.XtraEditors.MemoEdit ||
				con is DevExpress.XtraEditors.ButtonEdit)
			{
				// The impersonation password is stored encrypted and decrypted only for display;
				// con_Leave encrypts it again on the way back.
				if (currentSetting.ID == (int)SettingParameter.ImpersonationPassword)
				{
					con.Text = StringHelper.DecryptString(currentSetting.SettingsValue);
				}
				else
				{
					con.Text = currentSetting.SettingsValue;
				}

				// Text editors write back once, when focus leaves, not on every keystroke.
				con.Leave += new EventHandler(con_Leave);


			}
			else if (con is DevExpress.XtraEditors.CheckEdit)
			{
				DevExpress.XtraEditors.CheckEdit checkCon = con as DevExpress.XtraEditors.CheckEdit;
				// A stored "1" means checked; any other value, including null, shows the box
				// unchecked.
				checkCon.Checked = currentSetting.SettingsValue == "1";

				checkCon.CheckedChanged += new EventHandler(checkCon_CheckedChanged);
			}


		}

		/// <summary>
		/// Repeats the value loading of FillControl without attaching handlers, so it can run after
		/// every save without adding more handlers.
		/// </summary>
		private void RefreshControlValues()
		{

			foreach (Control con in formControls)
			{
				ISetting currentSetting = Repository[int.Parse(con.Tag.ToString())];

				if (con is DevExpress.XtraEditors.TextEdit ||
				con is DevExpress.XtraEditors.MemoEdit ||
				con is DevExpress.XtraEditors.ButtonEdit)
				{
					if (currentSetting.ID == (int)SettingParameter.ImpersonationPassword)
					{
						con.Text = StringHelper.DecryptString(currentSetting.SettingsValue);
					}
					else
					{
						con.Text = currentSetting.SettingsValue;
					}


				}
				else if (con is DevExpress.XtraEditors.CheckEdit)
				{
					DevExpress.XtraEditors.CheckEdit checkCon = con as DevExpress.XtraEditors.CheckEdit;
					checkCon.Checked = currentSetting.SettingsValue == "1";

				}
			}
		}

		/// <summary>
		/// Only a changed setting leads to a save, and that save passes ignoreValidationErrors, so
		/// the replaced values are stored even if other settings fail validation.
		/// </summary>
		public void CheckForSettingPlaceholders()
		{
			bool hasChanged = false;

			#region Check for working folder

			//HardCoded YString
			var workingFolders = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location).
				Replace(@"\Application\albebex_Configurator", @"\WorkingFolders");

			// The working folder is the executable's directory with the application subfolder
			// swapped, e.g. C:\X\Application\albebex_Configurator becomes C:\X\WorkingFolders;
			// null values are filtered out first so Contains cannot throw. Only the marker text
			// inside each value is replaced.
			var settingsWithPlaceholderWorkingFolders =
				Repository.Where(set => set.SettingsValue != null).Where(set => set.SettingsValue.Contains("$$WorkingFolders$$"));

			if (settingsWithPlaceholderWorkingFolders.Any())
			{
				// ToList fixes the matching settings before their values are changed.
				var settingsAsList = settingsWithPlaceholderWorkingFolders.ToList();
				settingsAsList.ForEach(s => s.SettingsValue = s.SettingsValue.Replace("$$WorkingFolders$$", workingFolders));
				hasChanged = true;
			}

			#endregion

			#region Check for PCID

			//HardCoded YString
			ISetting PCIDTRigger = Repository.Where(set => set.SettingsValue == "$$PCID$$").
				FirstOrDefault();

			// Only the first setting whose whole value equals the marker is replaced; values that
			// merely contain it are left alone.
			if (PCIDTRigger != null)
			{
				PCIDTRigger.SettingsValue = LicenseKeyer.CurrentPCID;
				hasChanged = true;
			}

			#endregion

			#region Check if Freewaretrigger is set

			//HardCoded YString
			ISetting freewareTrigger = Repository.Where(set => set.SettingsValue == "$$FreewareLicenceKey$$").
				FirstOrDefault();

			//HardCoded YString
			if (freewareTrigger != null)
			{
				// Builds a license for this PC with the activation, PC-ID check and website
				// options turned on; its string replaces the marker value.
				LicenseKeyer lictool = new LicenseKeyer();
				lictool.SetLicenseName(LicenseKeyer.StandardLicenseName);
				lictool.NumericValue = 1;
				lictool.SetPCID(LicenseKeyer.CurrentPCID);

				lictool.SetOption(LicenseKeyer.OptionState.Activate, true);
				lictool.SetOption(LicenseKeyer.OptionState.PCIDCheck, true);
				lictool.SetOption(LicenseKeyer.OptionState.Website, true);

				freewareTrigger.SettingsValue = lictool.GetLicenseString(SecretStuff.cd_F1);
				hasChanged = true;
			}

			#endregion

			if (hasChanged)
			{
				SubmitChanges(true);
			}
		}

		#endregion

		#region Methods

		/// <summary>
		/// When the database needs an upgrade, this runs it in the background behind a progress
		/// dialog that cannot be cancelled. It then informs the user, starts a new instance and
		/// kills the current process, so a caller's code after this call does not run in that case.
		/// </summary>
		public static void checkUpgrade()
		{

			using (UpgradeConverter conv = new UpgradeConverter(false))
			{
				if (conv.NeedUpgradeDatabase)
				{


					using (BackgroundWorkerLongProgressGui gui = new BackgroundWorkerLongProgressGui(
						new DoWorkEventHandler(
							(sender, e) =>
							{
								conv.UpgradeDatabase();
							}),
							"Database is being updated. This might take several minutes...",
							BackgroundWorkerLongProgressGui.CancellationMode.NotCancelable
						))
					{
					}

					MessageBox.Show("Update finished successfully. The application must be restarted.\r\n\r\nPlease click 'OK' to let the application restart itself now.",
						"albebex Configurator",
						MessageBoxButtons.OK,
						MessageBoxIcon.Information);

					// The new instance is started before the kill, because nothing in this process
					// runs after Kill.
					Process.Start(Application.ExecutablePath);
					Process.GetCurrentProcess().Kill();
				}
			}

		}

		/// <summary>
		/// Returns true only when the stored value parses to exactly 1; a non-numeric or null value
		/// leaves numValue at 0 and gives false.
		/// </summary>
		public bool LaunchWizardAtStartup()
		{
			ISetting wizardAtStart = Repository.GetByID((int)SettingParameter.LaunchWizardOnStartup);

			int numValue;
			
			int.TryParse(wizardAtStart.SettingsValue, out numValue);

			if (numValue == 1)
				return true;

			return false;

		}

		#endregion
		#region GenericImplementation

		[SelfValidation]
		public void Validate(ValidationResults results)
		{
			// Adds the results of SettingsValidator for every setting in the repository, not only
			// the one being edited.
			results.AddAllResults(SettingsValidator.Validate(Repository));
		}

		public override ValidationResults SubmitChanges()
		{
			return SubmitChanges(false);
		}

		/// <summary>
		/// Raises the validated event with the results whether or not anything was saved, and
		/// returns the same results to the caller.
		/// </summary>
		public ValidationResults SubmitChanges(bool ignoreValidationErrors)
		{
			var validationResults = Validation.Validator.Validate(this);

			// With ignoreValidationErrors true, invalid values are saved as well.
			if (!validationResults.Any() || ignoreValidationErrors)
			{
				Repository.SubmitChanges();
			}

			lock (this)
			{
				//Raise Event
				if (SettingViewModelValidated != null)
				{
					SettingViewModelValidated(this, new SettingViewModelValidatedEventArgs() { Results = validationResults });
				}
			}

			return validationResults;
		}

		/// <summary>
		/// Update the Mail settings in albebex also with the given provider
		/// </summary>
		/// <param name="provider">The SMTP Provider</param>
		public void UpdateSmtpServerSettingsByMailServiceProvider(IMailServiceProvider provider)
		{
			// A null provider changes nothing. The port is stored as decimal text and the SSL flag
			// as "1" or "0" from Convert.ToInt32, the same form the check boxes use.
			if (provider != null)
			{
				ISetting smtpServerAddress = Repository[(int)SettingParameter.SmtpServerName];
				smtpServerAddress.SettingsValue = provider.SmtpServerAddress;

				ISetting smtpPort = Repository[(int)SettingParameter.SmtpServerPort];
				smtpPort.SettingsValue = provider.SmtpPort.ToString();

				ISetting smtpSSL = Repository[(int)SettingParameter.SmtpEnableSSL];
				smtpSSL.SettingsValue = Convert.ToInt32(provider.UseSSL).ToString();

				// Saved directly without validation, then the bound controls are reloaded to show
				// the new values.
				Repository.SubmitChanges();
				RefreshControlValues();

			}
		}

		/// <summary>
		/// Fills the user name only when it is empty or whitespace, so a name the user typed is
		/// kept; it still saves and refreshes either way.
		/// </summary>
		private void UpdateSmtpUsername(IMailServiceProvider provider)
		{
			ISetting smtpUsername = Repository[(int)SettingParameter.SmtpUserName];

			if (string.IsNullOrWhiteSpace(smtpUsername.SettingsValue))
			{
				smtpUsername.SettingsValue = provider.GetSuggestedSmtpUserName();
			}

			Repository.SubmitChanges();
			RefreshControlValues();
		}

		/// <summary>
		/// Writes "1" or "0" and saves through the repository directly, bypassing SubmitChanges, so
		/// no validation runs and no validated event is raised.
		/// </summary>
		private void checkCon_CheckedChanged(object sender, EventArgs e)
		{
			DevExpress.XtraEditors.CheckEdit con = sender as DevExpress.XtraEditors.CheckEdit;
			ISetting currentSetting = Repository[int.Parse(con.Tag.ToString())];

			if (con.Checked)
			{
				currentSetting.SettingsValue = "1";
			}
			else
			{
				currentSetting.SettingsValue = "0";
			}


			Repository.SubmitChanges();


		}

		/// <summary>
		/// Copies the editor value into its setting, encrypting the impersonation password. Then it
		/// attempts a full validated save.
		/// </summary>
		private void con_Leave(object sender, EventArgs e)
		{
			try
			{

				DevExpress.XtraEditors.BaseEdit con = sender as DevExpress.XtraEditors.BaseEdit;
				ISetting currentSetting = Repository[int.Parse(con.Tag.ToString())];


				// A null EditValue leaves the stored value as it was, but the save below still
				// runs.
				if (con.EditValue != null)
				{
					if (currentSetting.ID == (int)SettingParameter.ImpersonationPassword)
					{
						currentSetting.SettingsValue = StringHelper.EncryptString(con.EditValue.ToString());
					}
					else
					{
						currentSetting.SettingsValue = con.EditValue.ToString();
					}

				}


				// Stores all changes only if every setting is valid.
				ValidationResults results = SubmitChanges();

				// With no results, everything is already saved and nothing more happens here. With
				// results, this setting is saved alone only when none of them targets it; if it is
				// invalid, nothing is stored. Each result's Target is cast to ISetting.
				if (results.Any())
				{
					var valResult = results.FirstOrDefault(res => ((ISetting)res.Target).ID == int.Parse(con.Tag.ToString()));
					if (valResult == null)
					{
						int id = currentSetting.ID;
						//submit only isn't valid setting
						Repository.SaveItem(currentSetting);

						lock (this)
						{
							//Raise Event
							if (SettingSaved != null)
							{
								SettingSaved(this, new SettingSavedEventArgs() { SettingId = id });
							}
						}

						// Setting 6 holds the sender address; the SMTP defaults of its provider are
						// only applied while setting 4, the server address, is still empty, so a
						// server entered by hand is not overwritten.
						if (int.Parse(con.Tag.ToString()) == (int)SettingParameter.SenderEMailAddress)
						{
							ISetting senderAddressSetting = Repository[(int)SettingParameter.SenderEMailAddress],
								  smtpServerAddress = Repository[(int)SettingParameter.SmtpServerName];

							if (String.IsNullOrWhiteSpace(smtpServerAddress.SettingsValue))
							{
								// The provider is chosen from the saved sender address; if none
								// matches, no SMTP setting changes.
								IMailServiceProvider provider = mailServiceProviderRepository.GetProvider(senderAddressSetting.SettingsValue);

								if (provider != null)
								{
									this.UpdateSmtpServerSettingsByMailServiceProvider(provider);
									this.UpdateSmtpUsername(provider);
								}
							}
						}
					}
				}
			}
			catch (FormatException ex)
			{
				// Only a bad Tag from int.Parse is rewrapped with this hint; other exceptions pass
				// through unchanged.
				throw new FormatException("Please check if the controls in SettingsUserControl have correct SettingIDs in their Tag Properties", ex);
			}
		}
		/// <summary>
		/// Reacts only to changes in a settings repository: Refresh reloads the data, then the
		/// tracked controls read the new values.
		/// </summary>
		public override void ForeignRepositoryHasChanged(IRepository changedRepository)
		{
			if (changedRepository is ISettingRepository)
			{
				Refresh();
				RefreshControlValues();
			}
		}
		#endregion
	}
}

/*
 * Declares a user record with identifiers, e-mail, names, folder, active flag and a default
 * delivery type held both as ID and as object. Length rules without a ruleset belong to the
 * default ruleset, while the UserValidation ruleset covers the user and object identifiers.
 */
using AlbeBex.Configurator.DAL.Properties;
using Microsoft.Practices.EnterpriseLibrary.Validation;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// Ein Interface für einen auf User bezogenen Datensatz
    /// </summary>
    public interface IUser
    {
        /// <summary>
        /// The 1 to 50 length rule names no ruleset, while the not-null rule and the Or composition
        /// belong to UserValidation, so the two rulesets check UserID differently.
        /// </summary>
        [ValidatorComposition(CompositionType.Or, Ruleset = "UserValidation")]
        [StringLengthValidator(1, 50, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IUser_UserID_Length")]
        [NotNullValidator(Ruleset = "UserValidation")]
        string UserID { get; set; }
        /// <summary>
        /// E-mail allows at most 100 characters, and the name and folder fields below allow 50.
        /// </summary>
        [StringLengthValidator(100, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IUser_Email_Length")]
        string EMail { get; set; }
        [StringLengthValidator(50, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IUser_FirstName_Length")]
        string First_Name { get; set; }
        [StringLengthValidator(50, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IUser_Surname_Length")]
        string Surname { get; set; }
        [StringLengthValidator(50, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IUser_Folder_Length")]
        string Folder { get; set; }
        bool Active { get; set; }
        /// <summary>
        /// Getter only, so the identifier cannot be changed through this contract.
        /// </summary>
        int ID { get; }
        /// <summary>
        /// Wird aus Sicherheitsgründen, im Normalfall nicht auf Ebene Repository für New_Entries aufgerufen, sondern durch RepositoryFactory mit entsprechendem
        /// Input gefüllt.
        /// </summary>
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IUser_ObjectGUID_Length", Ruleset="UserValidation")]
        [NotNullValidator(Ruleset = "UserValidation", Negated=true)]
        [ValidatorComposition(CompositionType.Or, Ruleset="UserValidation")]
        string ObjectGUID { get; set; }
        IDefaultDeliveryType DefaultDeliveryType { get; set; }
        int DefaultDeliveryTypeID { get; set; }
    }
}

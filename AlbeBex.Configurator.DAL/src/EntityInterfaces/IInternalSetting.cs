using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.DAL.Properties;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    // HINWEIS: Diese Klasse muss nicht geändert werden, vielmehr sollten dafür Unterklassen von InternalSetting geschrieben werden
    /// <summary>
    /// Interface für den Eintrag einer internen Einstellung. Vergiss LINQ, denn dafür müssten alle erforderlichen Einstellungen bekannt sein...
    /// Dies speichert ausschliesslich Settings die nicht im normalen Setting-Centre geändert werden können, sondern nur im Configurator.exe
    /// wie zum Beispiel, die Ruleset Definition für den Command-Mode
    /// </summary>
    public interface IInternalSetting
    {
        /// <summary>
        /// Name is the key for the repository indexer, which compares case-insensitively. It is
        /// required and at most 255 characters.
        /// </summary>
        [NotNullValidator(MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IInternalSetting_Name_NotNull")]
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IInternalSetting_Name_Length")]
        string Name { get; set; }
        /// <summary>
        /// Value has no null or length check.
        /// </summary>
        string Value { get; set; }
    }
}

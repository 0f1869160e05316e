/*
 * Declares a default metadata entry that links a routing user and an available printer, each held
 * both as an ID and as an object, plus a search expression, command, value and description. Its
 * validators reject zero IDs and bound string lengths.
 */
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.DAL.Properties;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// In dieser Tabelle werden die Default Metadaten hinterlegt, die auf jedem Datensatz einer Verarbeitung geschrieben werden sollen
    /// </summary>
    public interface IDefaultMetadatum
    {
        int ID { get; }
        bool Active { get; set; }
        int Sort { get; set; }
        /// <summary>
        /// The negated range from 0 to 0 fails only for the value 0, so 0 is rejected while 7 or -1
        /// pass.
        /// </summary>
        [RangeValidator(0, RangeBoundaryType.Inclusive, 0, RangeBoundaryType.Inclusive, Negated=true, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaultMetadatum_UserId_0")]
        int RoutingUserID { get; set; }
        IUser User { get; set; }
        /// <summary>
        /// Same rule as the routing user ID: 0 fails and any other value passes.
        /// </summary>
        [RangeValidator(0, RangeBoundaryType.Inclusive, 0, RangeBoundaryType.Inclusive, Negated=true, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaultMetadatum_PrinterId_0")]
        int AvailablePrinterID { get; set; }
        IAvailablePrinter AvailablePrinter { get; set; }
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaultMetadatum_SearchExpression_Length")]
        string SearchExpression { get; set; }
        /// <summary>
        /// Must be non-null and 1 to 255 characters long, so an empty string fails the length
        /// check.
        /// </summary>
        [NotNullValidator(MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaultMetadatum_Command_NotNull")]
        [StringLengthValidator(1, 255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaultMetadatum_Command_Length")]
        string Command { get; set; }
        /// <summary>
        /// The 1 to 255 length rule applies, but unlike Command no not-null rule is declared.
        /// </summary>
        [StringLengthValidator(1, 255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaultMetadatum_MetaValue_Length")]
        string MetaValue { get; set; }
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaultMetadatum_Description_Length")]
        string Description { get; set; }
    }
}

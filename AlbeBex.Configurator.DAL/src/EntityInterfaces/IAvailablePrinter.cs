/*
 * Declares the printer entity: a read-only ID plus a name and comment checked by Enterprise
 * Library validators, whose messages are looked up by name in the Resources type.
 */
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.DAL.Properties;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// Hält alle zur Verfügung stehenden Drucker
    /// </summary>
    public interface IAvailablePrinter
    {
        /// <summary>
        /// Getter only, so callers cannot change the identifier through this contract.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// Name must be non-null and at most 255 characters, and each rule reports its own resource
        /// message.
        /// </summary>
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IAvailablePrinter_PrinterName_Length")]
        [NotNullValidator(MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IAvailablePrinter_PrinterName_NotNull")]
        string PrinterName { get; set; }

        /// <summary>
        /// Only the length of the comment is constrained, to at most 255 characters.
        /// </summary>
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IAvailablePrinter_Comment_Length")]
        string Comment { get; set; }
    }
}

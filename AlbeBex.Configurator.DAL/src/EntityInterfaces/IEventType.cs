using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.DAL.Properties;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// Hält alle möglichen Event-Typen, für das Logging. Vgl. Logger.LogType enum
    /// </summary>
    public interface IEventType
    {
        int ID { get; }
        /// <summary>
        /// Getter only and at most 50 characters. IDs are meant to line up with Logger.LogType
        /// values.
        /// </summary>
        [StringLengthValidator(50, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IEventType_TypeText_Length")]
        string TypeText { get; }
    }
}

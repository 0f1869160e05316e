/*
 * Declares a log entry with timestamp, user, text, source and process identifiers, and an event
 * type held both as TypeID and as an IEventType object.
 */
using System;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.DAL.Properties;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// Dies ist ein Logging-Eintrag, der Typ repräsentiert dabei einen Eintrag aus der Tabelle Event_Types
    /// </summary>
    public interface IEvent
    {
        int ID { get; }
        DateTime DateTime { get; set; }
        /// <summary>
        /// User identifiers longer than 50 characters fail validation.
        /// </summary>
        [StringLengthValidator(50, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IEvent_UserID_Length")]
        string UserID { get; set; }
        /// <summary>
        /// Event text carries no validator, so its length is not checked here.
        /// </summary>
        String EventText { get; set; }
        int TypeID { get; set; }
        IEventType Type { get; set; }
        /// <summary>
        /// Source allows 250 characters, five fewer than ProcessID.
        /// </summary>
        [StringLengthValidator(250, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IEvent_Source_Length")]
        string Source { get; set; }
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IEvent_ProcessID_Length")]
        string ProcessID { get; set; }
    }
}

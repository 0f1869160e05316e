using System;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.DAL.Properties;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// Interface für den Eintrag einer Custom-Einstellung. Vergiss LINQ, denn dafür müssten alle erforderlichen Einstellungen bekannt sein...
    /// </summary>
    public interface ISetting
    {
        /// <summary>
        /// Für Validierungs- und Bindingszwecke, identifiziert eine Datenzeile in der SQL-Tabelle
        /// </summary>
        int ID { get; }
        /// <summary>
        /// Description allows up to 255 characters.
        /// </summary>
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_ISetting_Description_Length")]
        string Description { get; set; }
        /// <summary>
        /// SettingsValue and Comments have no checks. The value is always stored as text; with Type
        /// "1" it is meant to be read as an integer, such as "42".
        /// </summary>
        string SettingsValue { get; set; }
        string Comments { get; set; }
        /// <summary>
        /// 0 oder NULL=Text, 1=Integer
        /// </summary>
        [StringLengthValidator(250, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_ISetting_Type_Length")]
        string Type { get; set; }
    }
}

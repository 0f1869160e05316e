using System;
using Microsoft.Practices.EnterpriseLibrary.Validation.Validators;
using AlbeBex.Configurator.DAL.Properties;

namespace AlbeBex.Configurator.DAL.EntityInterfaces
{
    /// <summary>
    /// Hält alle möglichen Default DeliveryTypes. Zur Zeit gibt es lediglich die Möglichkeit zwischen Barcode und Meta-Transfer,
    /// daher ist diese Tabelle auch fix, das heisst, Einträge können zwar geändert und auch gelöscht, aber nicht hinzugefügt werden.
    /// </summary>
    public interface IDefaultDeliveryType
    {
        int ID { get; }

        /// <summary>
        /// Getter only, so the 255-character check only sees values the implementation supplies.
        /// The resource key keeps the spelling "Defaul" and must match Resources.
        /// </summary>
        [StringLengthValidator(255, MessageTemplateResourceType = typeof(Resources), MessageTemplateResourceName = "Err_IDefaulDeliveryType_Type_Length")]
        string Type { get; }
    }
}

/*
 * A list of mail addresses that grows only by the fax entries picked from other lists; the add
 * method returns the same list, so calls can be chained.
 */
using System.Collections.Generic;
using System.Linq;

namespace AlbeBex.EngineProcessor.Code.Helper
{
	public class ListOfFaxReceivers : List<ErrorTolerantMailAddress>
	{
		#region DRY methods

		public ListOfFaxReceivers AddFaxReceiversIfNotNull(List<ErrorTolerantMailAddress> addressCollection)
		{
			if (addressCollection == null)
				return this;

			var faxAddresses 
				= from ErrorTolerantMailAddress address in addressCollection
				  where address.IsFax == true
				  select address;

			if (faxAddresses != null && faxAddresses.Any())
			{
				this.AddRange(faxAddresses);
			}

			return this;
		}
		#endregion
	}
}

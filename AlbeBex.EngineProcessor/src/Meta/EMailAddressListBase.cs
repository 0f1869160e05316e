using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Mail;

using AlbeBex.EngineProcessor.Code.Helper;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// A token that may appear several times, each time with one address as "address" or
	/// "address;display name"; a fax number is kept as it is. The occurrences of a job are joined
	/// into one list.
	/// </summary>
	public abstract class EMailAddressListBase : MetaDataBase, IMetaData
	{
		protected List<ErrorTolerantMailAddress> metaValue;

		/// <summary>
		/// Reading drops repeated addresses (compared ignoring case), keeping the first.
		/// </summary>
		public override object Value
		{
			get
			{
				if (this.metaValue != null)
				{
					this.metaValue = this.metaValue
						.GroupBy(address => address.Address, StringComparer.OrdinalIgnoreCase)
						.Select(group => group.First())
						.ToList();
				}
				return this.metaValue;
			}
			set
			{
				try
				{
					this.metaValue = GetListFromValue(value);
				}
				catch (Exception)
				{
					this.Errorlist.Add(string.Format("Could not convert '{0}' to an email address.", value));
				}
			}
		}

		public override MetaGroup MetaDataGroup
		{
			get
			{
				return MetaGroup.PdfDelivery;
			}
		}

		private static List<ErrorTolerantMailAddress> GetListFromValue(object value)
		{
			var addresses = value as List<ErrorTolerantMailAddress>;
			if (addresses != null)
			{
				return addresses;
			}

			var text = value as string;
			if (text == null)
			{
				throw new ArgumentException();
			}

			string[] addressValues = text.Split(';');
			string displayName = addressValues.Length == 2 ? addressValues[1] : string.Empty;

			// A fax number stays as it is; anything else must be an e-mail address.
			if (!TokenBag.IsFaxNumber(addressValues[0]))
			{
				new MailAddress(addressValues[0]);
			}

			return new List<ErrorTolerantMailAddress> { new ErrorTolerantMailAddress(addressValues[0], displayName) };
		}

		public override string GetAsFormattedString()
		{
			return string.Format("{0}: {1}", this.PostScriptToken,
				this.metaValue == null ? string.Empty : string.Join(", ", this.metaValue));
		}

		public override List<string> Validate()
		{
			base.Validate();

			if (this.metaValue == null)
			{
				return this.Errorlist;
			}

			foreach (var address in this.metaValue)
			{
				try
				{
					new MailAddress(address.Address, address.DisplayName);
				}
				catch (Exception ex)
				{
					this.Errorlist.Add(ex.Message);
				}
			}

			return this.Errorlist;
		}
	}
}

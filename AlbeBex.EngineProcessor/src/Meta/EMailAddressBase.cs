/*
 * Base for meta tokens holding one mail address for PDF delivery. Value accepts an address object
 * or an "address;display name" string, checks the address by building a MailAddress, and records
 * failures in Errorlist rather than throwing. Fax numbers are checked in their gateway form but
 * stored as given.
 */
using System;
using System.Collections.Generic;
using System.Net.Mail;

using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.CoreProcessing;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// Summary description for EMailAddressBase.
	/// </summary>
	public abstract class EMailAddressBase : MetaDataBase, IMetaData
	{
		protected ErrorTolerantMailAddress metaValue;

		/// <summary>
		/// Doesn't throw exceptions on setting the value.
		/// Uses ErrorList for yielding errors.
		/// </summary>
		public override object Value
		{
			get
			{
				return metaValue;
			}
			set
			{
				try
				{
					this.metaValue = GetErrorTolerantMailAddressFromValue(value);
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

		private ErrorTolerantMailAddress GetErrorTolerantMailAddressFromValue(object value)
		{
			var mailAddress = value as ErrorTolerantMailAddress;
			if (mailAddress == null)
			{
				var mailAddressList = value as String;

				if (mailAddressList == null)
				{
					throw new ArgumentException();
				}

				string[] addressValues = mailAddressList.Split(';');

				if (TokenBag.IsFaxNumber(addressValues[0]))
				{
					string addressValue = new InternalSettings().FaxReplacements.Replace(addressValues[0]);
					addressValue = string.Format("{0}@{1}",
						addressValue,
						Processor.TokenBag.ProcessorSettings.FaxGatewaySuffix);

					// Built only so that an invalid gateway address throws; the stored address
					// stays the unreplaced fax number.
					new MailAddress(addressValue);

					mailAddress = new ErrorTolerantMailAddress(addressValues[0], string.Empty);
				}
				else
				{
					new MailAddress(addressValues[0]);

					if (addressValues.Length == 2)
					{
						mailAddress = new ErrorTolerantMailAddress(addressValues[0], addressValues[1]);
					}
					else
					{
						mailAddress = new ErrorTolerantMailAddress(addressValues[0], string.Empty);
					}
				}
			}
			return mailAddress;
		}

		public override string GetAsFormattedString()
		{
			return string.Format("{0}: {1}", this.PostScriptToken, this.metaValue);
		}

		public override List<string> Validate()
		{
			base.Validate();

			// A null value makes this line throw too, so it is reported in Errorlist instead of
			// escaping.
			try
			{
				new MailAddress(this.metaValue.Address, this.metaValue.DisplayName);
			}
			catch (Exception ex)
			{
				this.Errorlist.Add(ex.Message);
			}

			return this.Errorlist;
		}
	}
}

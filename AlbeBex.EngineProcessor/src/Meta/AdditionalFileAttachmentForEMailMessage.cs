/*
 * Holds the file paths given under the bcattach token for PDF delivery. Value accepts one path or
 * a list, records conversion failures in Errorlist instead of throwing, and returns the list
 * deduplicated; Validate checks that each path is set and names an existing file.
 */
using System;
using System.Collections.Generic;

using System.IO;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	/// <summary>
	/// Summary description for AdditionalFileAttachmentForEMailMessage.
	/// </summary>
	public class AdditionalFileAttachmentForEMailMessage : MetaDataBase, IMetaData
	{
		protected List<string> metaValue;

		/// <summary>
		/// PostScript token of this parameter.
		/// </summary>
		public override string PostScriptToken
		{
			get
			{
				return "bcattach";
			}
		}

		/// <summary>
		/// File path of this meta.
		/// </summary>
		public override object Value
		{
			get
			{
				// Reading Value stores the deduplicated list back, so later formatting and
				// validation see it too.
				this.metaValue = MetaValueHelper.TryRemoveDuplicate(metaValue);
				return this.metaValue;
			}
			set
			{
				try
				{
					// A value that is neither a list nor a string leaves the previous list in
					// place and only records an error.
					this.metaValue = GetListFromValue(value);
				}
				catch (Exception)
				{
					this.Errorlist.Add("Error while setting Value. Could not convert from object to string");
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

		public override string GetAsFormattedString()
		{
			var builder = new System.Text.StringBuilder();

			foreach (var filePath in this.metaValue ?? new List<string>())
			{
				// Paths a.pdf and b.pdf give "bcattach: a.pdf" and "bcattach: b.pdf", each ending
				// in CRLF; no paths give an empty string.
				builder.AppendFormat("{0}: {1}\r\n", this.PostScriptToken, filePath);
			}

			return builder.ToString();
		}

		private List<string> GetListFromValue(object value)
		{
			List<string> attachments = value as List<string>;

			if (attachments == null)
			{
				string singleAttachment = value as string;

				if (singleAttachment == null)
				{
					throw new ArgumentException(
						string.Format("Cannot create attachment Meta from Value '{0}'", value));
				}

				attachments = new List<string> {singleAttachment};
			}

			return attachments;
		}

		public override List<string> Validate()
		{
			base.Validate();

			foreach (string filePath in this.metaValue ?? new List<string>())
			{
				// A blank path also gets the missing-file error below, since File.Exists is false
				// for it.
				if (string.IsNullOrWhiteSpace(filePath))
				{
					this.errors.Add(@"There is no path set to an attachment file.");
				}

				if (!File.Exists(filePath))
				{
					this.errors.Add(string.Format(@"Could not find file '{0}' to be attached.", filePath));
				}
			}

			return this.errors;
		}
	}
}

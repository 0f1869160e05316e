/*
 * Holds the printer names given under the bcprintout token and prints the job's output PDF on each
 * of them. Value takes one name or a list, normalises a doubled-backslash printer path and records
 * conversion errors rather than throwing. Validate checks each name through
 * PrinterSettings.IsValid; Execute opens the PDF once, prints it on every listed printer and
 * closes it even when printing fails.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.Text;

using Aspose.Pdf;
using Aspose.Pdf.Facades;

using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.CoreProcessing;

namespace AlbeBex.EngineProcessor.Code.Meta
{
	public class PrintPhysical : MetaDataBase, IExecutable, IMetaData
	{
		protected List<string> metaValue;

		/// <summary>
		/// The PostScript token of this meta data.
		/// </summary>
		public override string PostScriptToken
		{
			get { return "bcprintout"; }
		}

		/// <summary>
		/// The meta data value.
		/// </summary>
		public override object Value
		{
			get
			{
				// Reading Value writes the deduplicated list back, so Execute and Validate see
				// duplicates removed only after Value has been read.
				this.metaValue = MetaValueHelper.TryRemoveDuplicate(metaValue);
				return this.metaValue;
			}
			set
			{
				try
				{
					this.metaValue = GetListFromValue(value);
				}
				catch (Exception exc)
				{
					this.Errorlist.Add(string.Format("Could not convert '{0}' to a List<string>: {1}", value, exc.Message));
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
			var builder = new StringBuilder();

			foreach (var printerName in this.metaValue ?? new List<string>())
			{
				builder.AppendFormat("{0}: {1}\r\n", this.PostScriptToken, printerName);
			}

			return builder.ToString();
		}

		private List<string> GetListFromValue(object value)
		{
			List<string> printerValues = value as List<string>;

			if (printerValues == null)
			{
				string singlePrinterValue = value as string;

				if (singlePrinterValue == null)
				{
					throw new ArgumentException(
						string.Format("Cannot create {0} Meta from Value '{1}'", PostScriptToken, value));
				}

				printerValues = new List<string> {singlePrinterValue};
			}

			// A list passed in is changed in place, since the as-cast returns that same object.
			for (int i = 0; i < printerValues.Count; i++)
			{
				printerValues[i] = ReplaceEscapeCharacters(printerValues[i]);
			}

			return printerValues;
		}

		/// <summary>
		/// This function gets called when the meta data object is to be executed.
		/// </summary>
		/// <param name="tokenBag"></param>
		/// <param name="args"></param>
		/// <returns>true, when executed successfully, false otherwise</returns>
		public bool Execute(TokenBag tokenBag, params object[] args)
		{
			//Setting license for Aspose.Pdf
			Aspose.Pdf.License asposeLicense = new Aspose.Pdf.License();
			asposeLicense.Embedded = true;
			// The license is loaded as an embedded resource by this name, unlike PdfContenReader,
			// which looks for a license file.
			asposeLicense.SetLicense("Aspose.Pdf.lic");

			PdfViewer viewer = new PdfViewer();
			viewer.OpenPdfFile(tokenBag.PdfFileOutputPath.FullName);
			viewer.AutoResize = true;
			viewer.AutoRotate = true;
			viewer.PrintPageDialog = false;

			PrinterSettings printerSettings = new PrinterSettings();

			PrintDocument printDoc = new PrintDocument();

			try
			{
				foreach (string printer in this.metaValue)
				{
					// The name goes through printDoc.PrinterSettings before being copied to the
					// settings the viewer prints with; one print per name, in list order.
					printDoc.PrinterSettings.PrinterName = printer;
					printerSettings.PrinterName = printDoc.PrinterSettings.PrinterName;
					viewer.PrintDocumentWithSettings(printerSettings);
				}
			}
			finally
			{
				viewer.ClosePdfFile();
			}
			// Returns true whenever no exception was thrown; a printing failure propagates after
			// the file is closed.
			return true;
		}

		public override List<string> Validate()
		{
			base.Validate();

			foreach (string printerName in this.metaValue ?? new List<string>())
			{
				// An empty name is reported as an error; any other name is reported when
				// PrinterSettings does not accept it as valid.
				if (!String.IsNullOrEmpty(printerName))
				{
					var validator =
						new PrinterSettings
						{
							PrinterName = printerName
						};

					if (!validator.IsValid)
					{
						this.errors.Add(string.Format("'{0}' is no valid printer.", printerName));
					}
				}
				else this.errors.Add(string.Format("Value of {0} must not be empty", PostScriptToken));
			}

			return this.errors;
		}

		/// <summary>
		/// Removes the Escape characters from a printer name
		/// </summary>
		/// <param name="inputstring"></param>
		/// <returns></returns>
		private string ReplaceEscapeCharacters(String inputstring)
		{
			// Only a name starting with four backslashes is changed, and then every pair becomes
			// one, e.g. \\\\srv\\laser becomes \\srv\laser, while \\srv\laser is left as is.
			if (inputstring.StartsWith(@"\\\\"))
			{
				return inputstring.Replace(@"\\", @"\");
			}
			return inputstring;
		}
	}
}

/*
 * Carries the file paths and the background flag for one PDF processing job. Every path setter
 * expands macros through LogCentral.ExpandFilePathMacros before storing, and some getters derive
 * defaults: the output path falls back to the input path, and the second-page template name is
 * built from the first one.
 */
using System.IO;

using Zeta.EnterpriseLibrary.Logging;

namespace AlbeBex.EngineProcessor.Code.PdfProcessing
{
	public sealed class PdfProcessorJobInformation
	{
		private string _pdfInputFilePath;
		private string _pdfOutputFilePath;

		/// <summary>
		/// Jobs count as background jobs unless a caller sets false.
		/// </summary>
		private bool _isBackground = true;

		private string _templatePdfFileName;
		private string _templatePdfFolderPath;
		private string _templatePdfPage2PlusFileName;

		public string PdfInputFilePath
		{
			get
			{
				return _pdfInputFilePath;
			}
			set
			{
				_pdfInputFilePath = LogCentral.ExpandFilePathMacros(value);
			}
		}

		public string PdfOutputFilePath
		{
			get
			{
				// An unset or empty output path yields the input path, so both then name the same
				// file.
				if (string.IsNullOrEmpty(_pdfOutputFilePath))
				{
					return PdfInputFilePath;
				}

				return _pdfOutputFilePath;
			}
			set
			{
				_pdfOutputFilePath = LogCentral.ExpandFilePathMacros(value);
			}
		}

		public string TemplatePdfFileName
		{
			get
			{
				return _templatePdfFileName;
			}
			set
			{
				_templatePdfFileName = LogCentral.ExpandFilePathMacros(value);
			}
		}

		public string TemplatePdfFolderPath
		{
			get
			{
				return _templatePdfFolderPath;
			}
			set
			{
				_templatePdfFolderPath = LogCentral.ExpandFilePathMacros(value);
			}
		}

		public string TemplatePdfPage2PlusFileName
		{
			get
			{
				if (string.IsNullOrEmpty(_templatePdfPage2PlusFileName))
				{
					// When unset, the name is the first template's name with 2 before the
					// extension, e.g. Letter.pdf gives Letter2.pdf.
					return string.Format("{0}2{1}",
							Path.GetFileNameWithoutExtension(TemplatePdfFileName),
							Path.GetExtension(TemplatePdfFileName));
				}
				else
				{
					return _templatePdfPage2PlusFileName;
				}
			}
			set
			{
				_templatePdfPage2PlusFileName = LogCentral.ExpandFilePathMacros(value);
			}
		}

		/// <summary>
		/// Generated property of combined
		/// first page/folder overlay.
		/// </summary>
		internal string TemplatePdfFilePath
		{
			get
			{
				// Uses the stored folder as set, so TemplatePdfFolderPath must be set first;
				// Path.Combine throws on a null folder.
				return Path.Combine(_templatePdfFolderPath, TemplatePdfFileName);
			}
		}

		/// <summary>
		/// Generated property of combined
		/// 2+ pages/folder overlay.
		/// </summary>
		internal string TemplatePdfPage2PlusFilePath
		{
			get
			{
				return Path.Combine(_templatePdfFolderPath, TemplatePdfPage2PlusFileName);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether
		/// processing is within a background job.
		/// </summary>
		public bool IsBackground
		{
			get
			{
				return _isBackground;
			}
			set
			{
				_isBackground = value;
			}
		}
	}
}

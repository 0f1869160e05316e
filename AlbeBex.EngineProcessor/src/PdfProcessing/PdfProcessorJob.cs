using System;
using System.IO;
using System.Linq;
using Aspose.Pdf.Facades;
using Zeta.EnterpriseLibrary.Common.IO;

namespace AlbeBex.EngineProcessor.Code.PdfProcessing
{
	/// <summary>
	/// Merges the template of a job with its PDF: the first page gets the template's first page,
	/// the following pages the first page of the "2" template (e.g. Form2.pdf) or, when there is
	/// none, the template again. The template goes behind or over the page content.
	/// </summary>
	public sealed class PdfProcessorJob
	{
		private PdfProcessorJobInformation _information;

		public void LoadFromInformation(PdfProcessorJobInformation information)
		{
			_information = information;
		}

		public void Process(string temporaryFolderPath)
		{
			int pageCount = new PdfFileInfo(_information.PdfInputFilePath).NumberOfPages;
			string tempFilePath = PathHelper.Combine(temporaryFolderPath, Guid.NewGuid() + ".pdf");

			try
			{
				var fileStamp = new PdfFileStamp(_information.PdfInputFilePath, tempFilePath);
				fileStamp.AddStamp(createTemplateStamp(_information.TemplatePdfFilePath, new[] { 1 }));
				if (pageCount > 1)
				{
					string followingPagesTemplate = File.Exists(_information.TemplatePdfPage2PlusFilePath)
						? _information.TemplatePdfPage2PlusFilePath
						: _information.TemplatePdfFilePath;
					fileStamp.AddStamp(createTemplateStamp(followingPagesTemplate, Enumerable.Range(2, pageCount - 1).ToArray()));
				}
				fileStamp.Close();

				SafeFileOperations.SafeMoveFile(tempFilePath, _information.PdfOutputFilePath);
			}
			finally
			{
				SafeFileOperations.SafeDeleteFile(tempFilePath);
			}
		}

		private Stamp createTemplateStamp(string templateFilePath, int[] pages)
		{
			var stamp = new Stamp();
			stamp.BindPdf(templateFilePath, 1);
			stamp.IsBackground = _information.IsBackground;
			stamp.Pages = pages;
			return stamp;
		}
	}
}

// Stand-in for Aspose.Pdf (not served): a PDF document opened with PDFsharp, its pages, the
// text absorber (PdfPig) and the licence object.
using System;
using System.Collections;
using System.IO;
using System.Text;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;

namespace Aspose.Pdf
{
    /// <summary>
    /// The stand-in has no licensed or evaluation mode: SetLicense checks nothing, unlocks
    /// nothing and changes no behaviour.
    /// </summary>
    public sealed class License
    {
        public bool Embedded { get; set; }

        public void SetLicense(string licenseName)
        {
        }
    }

    public sealed class Document : IDisposable
    {
        private readonly byte[] _content;

        public Document(string filePath)
        {
            _content = File.ReadAllBytes(filePath);
            PdfDocument = PdfReader.Open(new MemoryStream(_content), PdfDocumentOpenMode.Modify);
            Pages = new PageCollection(this);
        }

        internal PdfDocument PdfDocument { get; private set; }

        internal byte[] Content
        {
            get { return _content; }
        }

        public PageCollection Pages { get; private set; }

        public void Save(string filePath)
        {
            PdfDocument.Save(filePath);
        }

        public void Dispose()
        {
            PdfDocument.Dispose();
        }
    }

    public sealed class Page
    {
        internal Page(int number)
        {
            Number = number;
        }

        /// <summary>The page number, counted from 1.</summary>
        public int Number { get; private set; }
    }

    public sealed class PageCollection : IEnumerable
    {
        private readonly Document _document;

        internal PageCollection(Document document)
        {
            _document = document;
        }

        public int Count
        {
            get { return _document.PdfDocument.PageCount; }
        }

        /// <summary>Deletes the page with this number (counted from 1).</summary>
        public void Delete(int pageNumber)
        {
            _document.PdfDocument.Pages.RemoveAt(pageNumber - 1);
        }

        /// <summary>Lets the absorber read the text of all pages, as the document was opened.</summary>
        public void Accept(Text.TextAbsorber absorber)
        {
            absorber.Text = TextOfPages(_document.Content, 1, int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            for (var number = 1; number <= Count; number++)
                yield return new Page(number);
        }

        /// <summary>The text of the pages first to last (counted from 1), one page after the other.</summary>
        internal static string TextOfPages(byte[] content, int first, int last)
        {
            var builder = new StringBuilder();
            using (var document = UglyToad.PdfPig.PdfDocument.Open(content))
            {
                foreach (var page in document.GetPages())
                {
                    if (page.Number >= first && page.Number <= last)
                        builder.AppendLine(ContentOrderTextExtractor.GetText(page));
                }
            }
            return builder.ToString();
        }
    }
}

namespace Aspose.Pdf.Text
{
    public sealed class TextAbsorber
    {
        public TextAbsorber()
        {
            Text = string.Empty;
        }

        public string Text { get; internal set; }
    }
}

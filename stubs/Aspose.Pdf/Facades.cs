// Stand-in for Aspose.Pdf (not served): the Facades classes the engine calls, on PDFsharp and
// PdfPig. Printing (PdfViewer) hands on to the print spooler stand-in (stubs/PrintSpooler).
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Content;
using PdfSharp.Pdf.Content.Objects;
using PdfSharp.Pdf.IO;

namespace Aspose.Pdf.Facades
{
    public sealed class PdfFileInfo
    {
        public PdfFileInfo(string filePath)
        {
            using (var document = PdfReader.Open(filePath, PdfDocumentOpenMode.Import))
                NumberOfPages = document.PageCount;
        }

        public int NumberOfPages { get; private set; }

        /// <summary>The page count is read when the facade is made; nothing stays open.</summary>
        public void Close()
        {
        }
    }

    public sealed class PdfExtractor
    {
        private byte[] _content;
        private string _text = string.Empty;

        public PdfExtractor()
        {
            StartPage = 1;
            EndPage = int.MaxValue;
        }

        /// <summary>First page to extract, counted from 1.</summary>
        public int StartPage { get; set; }

        /// <summary>Last page to extract, counted from 1.</summary>
        public int EndPage { get; set; }

        public int ExtractTextMode { get; set; }

        public void BindPdf(string filePath)
        {
            _content = File.ReadAllBytes(filePath);
        }

        public void ExtractText()
        {
            _text = PageCollection.TextOfPages(_content, StartPage, EndPage);
        }

        /// <summary>Writes the extracted text in the system's default encoding.</summary>
        public void GetText(Stream stream)
        {
            var bytes = Encoding.Default.GetBytes(_text);
            stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>Releases the bound PDF (read into memory when bound).</summary>
        public void Close()
        {
            _content = null;
        }
    }

    /// <summary>
    /// Replaces text inside the strings that the page contents show. A text is found only within
    /// the strings of one show operator (Tj, ', " or one TJ array) and as the content stream
    /// encodes it; a TJ array with a replacement becomes one string without its spacings.
    /// </summary>
    public sealed class PdfContentEditor
    {
        private PdfDocument _document;

        public void BindPdf(string filePath)
        {
            _document = PdfReader.Open(new MemoryStream(File.ReadAllBytes(filePath)), PdfDocumentOpenMode.Modify);
        }

        public bool ReplaceText(string srcString, string destString)
        {
            var replaced = false;
            foreach (PdfPage page in _document.Pages)
            {
                var sequence = ContentReader.ReadContent(page);
                if (replaceIn(sequence, srcString, destString))
                {
                    page.Contents.ReplaceContent(sequence);
                    replaced = true;
                }
            }
            return replaced;
        }

        private static bool replaceIn(CSequence sequence, string srcString, string destString)
        {
            var replaced = false;
            foreach (var item in sequence)
            {
                var op = item as COperator;
                if (op == null)
                    continue;
                if (op.OpCode.Name == "TJ" && op.Operands.Count == 1 && op.Operands[0] is CArray)
                {
                    var array = (CArray)op.Operands[0];
                    var strings = array.OfType<CString>().ToList();
                    var text = string.Concat(strings.Select(s => s.Value));
                    if (strings.Count > 0 && text.Contains(srcString))
                    {
                        array.Clear();
                        strings[0].Value = text.Replace(srcString, destString);
                        array.Add(strings[0]);
                        replaced = true;
                    }
                }
                else if (op.OpCode.Name == "Tj" || op.OpCode.Name == "'" || op.OpCode.Name == "\"")
                {
                    var value = op.Operands.Count > 0 ? op.Operands[op.Operands.Count - 1] as CString : null;
                    if (value != null && value.Value.Contains(srcString))
                    {
                        value.Value = value.Value.Replace(srcString, destString);
                        replaced = true;
                    }
                }
                else if (op.Operands.Count > 0)
                {
                    foreach (var operand in op.Operands.OfType<CSequence>())
                        replaced |= replaceIn(operand, srcString, destString);
                }
            }
            return replaced;
        }

        public void Save(string filePath)
        {
            _document.Save(filePath);
        }

        public void Close()
        {
            if (_document != null)
                _document.Dispose();
            _document = null;
        }
    }

    /// <summary>
    /// Prints a PDF on a named printer through the print spooler stand-in: the file lands in the
    /// printer queue's folder.
    /// </summary>
    public sealed class PdfViewer
    {
        private string _filePath;

        public bool AutoResize { get; set; }
        public bool AutoRotate { get; set; }
        public bool PrintPageDialog { get; set; }

        public void OpenPdfFile(string filePath)
        {
            if (!File.Exists(filePath))
                throw new FileNotFoundException("PDF file not found.", filePath);
            _filePath = filePath;
        }

        public void PrintDocumentWithSettings(PrinterSettings printerSettings)
        {
            PrintSpooler.Spooler.Print(printerSettings.PrinterName, _filePath);
        }

        public void ClosePdfFile()
        {
            _filePath = null;
        }
    }

    public enum DocumentPrivilege
    {
        AllowAll
    }

    public enum KeySize
    {
        x128
    }

    public sealed class PdfFileSecurity
    {
        private readonly string _inputFilePath;
        private readonly string _outputFilePath;

        public PdfFileSecurity(string inputFilePath, string outputFilePath)
        {
            _inputFilePath = inputFilePath;
            _outputFilePath = outputFilePath;
        }

        /// <summary>
        /// Writes the input encrypted to the output: the user password opens it, the owner password
        /// (the user password when none is given) changes it. Every permission stays granted.
        /// </summary>
        public bool EncryptFile(string userPassword, string ownerPassword, DocumentPrivilege privilege, KeySize keySize)
        {
            using (var document = PdfReader.Open(_inputFilePath, PdfDocumentOpenMode.Modify))
            {
                document.SecuritySettings.UserPassword = userPassword;
                document.SecuritySettings.OwnerPassword = string.IsNullOrEmpty(ownerPassword) ? userPassword : ownerPassword;
                document.SecurityHandler.SetEncryptionToV2With128Bits();
                document.Save(_outputFilePath);
            }
            return true;
        }
    }

    public enum FontStyle
    {
        Courier
    }

    public enum EncodingType
    {
        Winansi
    }

    public sealed class FontColor
    {
        public FontColor(int red, int green, int blue)
        {
            Color = XColor.FromArgb(red, green, blue);
        }

        internal XColor Color { get; private set; }
    }

    public sealed class FormattedText
    {
        public FormattedText(string text, FontColor color, FontStyle fontStyle, EncodingType encoding, bool embedded, float fontSize)
        {
            Text = text;
            Color = color;
            FontStyle = fontStyle;
            FontSize = fontSize;
        }

        internal string Text { get; private set; }
        internal FontColor Color { get; private set; }
        internal FontStyle FontStyle { get; private set; }
        internal float FontSize { get; private set; }
    }

    /// <summary>A text (BindLogo) or the page of another PDF (BindPdf) to put on pages.</summary>
    public sealed class Stamp
    {
        internal FormattedText Logo { get; private set; }
        internal string PdfFilePath { get; private set; }
        internal int PdfPageNumber { get; private set; }
        internal double OriginX { get; private set; }
        internal double OriginY { get; private set; }

        public bool IsBackground { get; set; }
        public int Rotation { get; set; }

        /// <summary>The page numbers (from 1) to stamp; null stamps every page.</summary>
        public int[] Pages { get; set; }

        public void BindLogo(FormattedText formattedText)
        {
            Logo = formattedText;
        }

        public void BindPdf(string pdfFilePath, int pageNumber)
        {
            PdfFilePath = pdfFilePath;
            PdfPageNumber = pageNumber;
        }

        /// <summary>The lower left corner of the stamp, in points from the page's lower left.</summary>
        public void SetOrigin(float x, float y)
        {
            OriginX = x;
            OriginY = y;
        }
    }

    /// <summary>Writes the input with its stamps to the output when closed.</summary>
    public sealed class PdfFileStamp
    {
        private readonly string _inputFilePath;
        private readonly string _outputFilePath;
        private readonly List<Stamp> _stamps = new List<Stamp>();

        public PdfFileStamp(string inputFilePath, string outputFilePath)
        {
            _inputFilePath = inputFilePath;
            _outputFilePath = outputFilePath;
        }

        public void AddStamp(Stamp stamp)
        {
            _stamps.Add(stamp);
        }

        public void Close()
        {
            SystemFontResolver.Register();
            using (var document = PdfReader.Open(new MemoryStream(File.ReadAllBytes(_inputFilePath)), PdfDocumentOpenMode.Modify))
            {
                for (var index = 0; index < document.PageCount; index++)
                {
                    foreach (var stamp in _stamps.Where(s => s.Pages == null || s.Pages.Contains(index + 1)))
                        draw(document.Pages[index], stamp);
                }
                document.Save(_outputFilePath);
            }
        }

        private static void draw(PdfPage page, Stamp stamp)
        {
            var options = stamp.IsBackground ? XGraphicsPdfPageOptions.Prepend : XGraphicsPdfPageOptions.Append;
            using (var graphics = XGraphics.FromPdfPage(page, options))
            {
                var height = page.Height.Point;
                if (stamp.Rotation != 0)
                    graphics.RotateAtTransform(-stamp.Rotation, new XPoint(stamp.OriginX, height - stamp.OriginY));
                if (stamp.Logo != null)
                {
                    var font = new XFont(stamp.Logo.FontStyle.ToString(), stamp.Logo.FontSize);
                    graphics.DrawString(stamp.Logo.Text, font, new XSolidBrush(stamp.Logo.Color.Color), stamp.OriginX, height - stamp.OriginY);
                }
                if (stamp.PdfFilePath != null)
                {
                    using (var form = XPdfForm.FromFile(stamp.PdfFilePath))
                    {
                        form.PageNumber = stamp.PdfPageNumber;
                        graphics.DrawImage(form, stamp.OriginX, height - stamp.OriginY - form.PointHeight, form.PointWidth, form.PointHeight);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gives PDFsharp the fonts of this machine for stamped text: Courier as the DejaVu or
    /// Liberation TrueType font that Debian installs.
    /// </summary>
    internal sealed class SystemFontResolver : IFontResolver
    {
        private static readonly Dictionary<string, string[]> candidates = new Dictionary<string, string[]>(StringComparer.OrdinalIgnoreCase)
        {
            { "Courier", new[] { "/usr/share/fonts/truetype/dejavu/DejaVuSansMono.ttf", "/usr/share/fonts/truetype/liberation/LiberationMono-Regular.ttf" } }
        };

        internal static void Register()
        {
            if (GlobalFontSettings.FontResolver == null)
                GlobalFontSettings.FontResolver = new SystemFontResolver();
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool isBold, bool isItalic)
        {
            return candidates.ContainsKey(familyName) ? new FontResolverInfo(familyName) : new FontResolverInfo("Courier");
        }

        public byte[] GetFont(string faceName)
        {
            var filePath = candidates[faceName].FirstOrDefault(File.Exists);
            if (filePath == null)
                throw new FileNotFoundException("No TrueType font file found for " + faceName + " (install fonts-dejavu-core).");
            return File.ReadAllBytes(filePath);
        }
    }
}

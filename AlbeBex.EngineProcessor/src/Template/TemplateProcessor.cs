using System.IO;
using AlbeBex.EngineProcessor.Code.CoreProcessing;
using AlbeBex.EngineProcessor.Code.Helper;
using AlbeBex.EngineProcessor.Code.Meta;
using AlbeBex.EngineProcessor.Code.PdfProcessing;

namespace AlbeBex.EngineProcessor.Code.Template
{
    /// <summary>
    /// A job with the new-template token becomes a template: its PDF, without the tokens, goes
    /// into the template folder under the token's name, and nothing is delivered.
    /// </summary>
    public static class TemplateProcessor
    {
        public static bool DoesUserWantToCreateNewTemplate(TokenBag tokenBag)
        {
            return !string.IsNullOrEmpty(tokenBag.GetMetaData<string>(new NewTemplateOutputFileName().PostScriptToken));
        }

        public static void CreateNewTemplate(ProcessorSettings settings, TokenBag tokenBag, FileInfo postScriptFilePath)
        {
            // The token's validation rejects folder parts, so the template stays in its folder.
            var templateFilePath = new FileInfo(Path.Combine(settings.TemplatePdfFolderPath.FullName,
                tokenBag.GetMetaData<string>(new NewTemplateOutputFileName().PostScriptToken)));

            PdfHandling.createPdfFile(tokenBag.UserName, postScriptFilePath, templateFilePath, true, true);

            LogManager.Logger.Log(string.Format("Created new template '{0}'.", templateFilePath), tokenBag.UserName, LoggingType.Normal);
        }
    }
}

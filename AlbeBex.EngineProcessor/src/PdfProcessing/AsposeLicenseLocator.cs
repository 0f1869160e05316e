/*
 * Finds license files (*.lic) for the PDF library by scanning the folder named in the
 * asposeLicenseLookupFolderPath app setting and the folders of several loaded assemblies. The scan
 * runs on the first call only; its array is kept in a static field, and the single-file lookups
 * pick from that array by position or by file name.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.IO;
using System.Reflection;

namespace AlbeBex.EngineProcessor.Code.PdfProcessing
{
    public static class AsposeLicenseLocator
    {
        private static readonly object _typeLock = new object();
        /// <summary>
        /// Set by the first scan and never cleared; an empty array is cached too, so license files
        /// added later are not seen by this process.
        /// </summary>
        private static FileInfo[] _cacheFor_LocateAsposeLicenseFilePath;

        /// <summary>
        /// Returns the first file found, which comes from the configured folder when it holds any,
        /// or null when the scan found nothing.
        /// </summary>
        public static FileInfo LocateAsposeLicenseFilePath()
        {
            FileInfo[] filelist = LocateAsposeLicenseFilePaths();
            if (filelist.Length <= 0) return null;
            return filelist[0];
        }

        /// <summary>
        /// Picks aspose.&lt;forType&gt;.lic by case-insensitive name, so forType "pdf" matches
        /// "Aspose.Pdf.lic", then falls back to aspose.custom.lic; null when neither is present.
        /// </summary>
        public static FileInfo LocateAsposeLicenseFilePath(string forType)
        {
            FileInfo[] filelist = LocateAsposeLicenseFilePaths();
            if (filelist.Length <= 0) return null;
            string fileName = string.Format("aspose.{0}.lic", forType);
            foreach (FileInfo fileInfo in filelist)
            {
                if (String.Compare(fileInfo.Name, fileName, true) == 0)
                {
                    return fileInfo;
                }
            }
            foreach (FileInfo fileInfo in filelist)
            {
                if (String.Compare(fileInfo.Name, "aspose.custom.lic", true) == 0)
                {
                    return fileInfo;
                }
            }
            return null;
        }

        public static FileInfo[] LocateAsposeLicenseFilePaths()
        {
            if (_cacheFor_LocateAsposeLicenseFilePath == null)
            {
                lock (_typeLock)
                {
                    List<FileInfo> results = new List<FileInfo>();
                    string asposeLicenseLookupFolderPath = ConfigurationManager.AppSettings["asposeLicenseLookupFolderPath"];
                    if (!string.IsNullOrEmpty(asposeLicenseLookupFolderPath))
                    {
                        if (Directory.Exists(asposeLicenseLookupFolderPath))
                        {
                            string[] files = Directory.GetFiles(asposeLicenseLookupFolderPath, "*.lic");
                            foreach (string file in files)
                            {
                                results.Add(new FileInfo(file));
                            }
                        }
                    }
                    // The same assembly can appear more than once here, since this type's assembly
                    // is also the executing one, so the array may list a file several times; the
                    // order matters because the lookups return the first match.
                    Assembly[] assemblies = new Assembly[]
                                                 {
                                                     typeof (EngineProcessor.Code.PdfProcessing.AsposeLicenseLocator).Assembly,
                                                     Assembly.GetCallingAssembly(),
                                                     Assembly.GetExecutingAssembly(),
                                                     Assembly.GetEntryAssembly()
                                                 };
                    foreach (Assembly assembly in assemblies)
                    {
                        if (assembly != null)
                        {
                            // Assemblies without a file on disk, such as ones loaded from bytes,
                            // report an empty Location and are skipped.
                            if (!string.IsNullOrEmpty(assembly.Location))
                            {
                                string assemblyFolder = Path.GetDirectoryName(assembly.Location);
                                string[] files = Directory.GetFiles(assemblyFolder, "*.lic");
                                foreach (string file in files)
                                {
                                    results.Add(new FileInfo(file));
                                }
                            }
                        }
                    }
                    _cacheFor_LocateAsposeLicenseFilePath = results.ToArray();
                }
            }
            return _cacheFor_LocateAsposeLicenseFilePath;
        }
    }
}

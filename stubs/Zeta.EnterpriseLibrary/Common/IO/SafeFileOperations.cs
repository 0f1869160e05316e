// Stand-in for Zeta.EnterpriseLibrary (not served by NuGet): file operations that do nothing
// when there is nothing to do (a missing file or folder) and clear read-only flags first.
using System.IO;

namespace Zeta.EnterpriseLibrary.Common.IO
{
    public static class SafeFileOperations
    {
        public static void SafeDeleteFile(string filePath)
        {
            if (string.IsNullOrEmpty(filePath) || !File.Exists(filePath))
                return;
            File.SetAttributes(filePath, FileAttributes.Normal);
            File.Delete(filePath);
        }

        /// <summary>Deletes the files and subfolders of the folder, not the folder itself.</summary>
        public static void SafeDeleteDirectoryContents(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath) || !Directory.Exists(folderPath))
                return;
            foreach (var filePath in Directory.GetFiles(folderPath))
                SafeDeleteFile(filePath);
            foreach (var subFolderPath in Directory.GetDirectories(folderPath))
            {
                SafeDeleteDirectoryContents(subFolderPath);
                Directory.Delete(subFolderPath);
            }
        }

        /// <summary>Moves the file, replacing a file of that name at the destination.</summary>
        public static void SafeMoveFile(string sourceFilePath, string destinationFilePath)
        {
            if (string.Equals(Path.GetFullPath(sourceFilePath), Path.GetFullPath(destinationFilePath)))
                return;
            SafeDeleteFile(destinationFilePath);
            File.Move(sourceFilePath, destinationFilePath);
        }
    }
}

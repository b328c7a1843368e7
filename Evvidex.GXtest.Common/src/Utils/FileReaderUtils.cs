using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Security.Cryptography;

namespace Evvidex.GXtest.Common.Utils
{
    public static class FileReaderUtils
    {
        public static string BackUpFilePath => Path.Combine(Path.GetTempPath(), "gxtest_backup.tmp");

        public static string GetContentFromFile(string filePath)
        {
            if (!File.Exists(filePath))
            {
                return string.Empty;
            }
            return File.ReadAllText(filePath);
        }

        public static string GetContentFromFile(string directoryPath, string fileName)
        {
            return GetContentFromFile(Path.Combine(directoryPath, fileName));
        }

        /// <summary>
        /// Returns a file name that does not exist yet in the given folder: the same name if it is free, else the name with a number appended
        /// </summary>
        public static string GetUniqueFileName(string folderPath, string fileName)
        {
            string name = Path.GetFileNameWithoutExtension(fileName);
            string extension = Path.GetExtension(fileName);
            string uniqueName = fileName;
            for (int i = 1; File.Exists(Path.Combine(folderPath, uniqueName)); i++)
            {
                uniqueName = name + "_" + i + extension;
            }
            return uniqueName;
        }

        /// <summary>
        /// Gets a Guid made from the hash of the file content, so files with the same content get the same Guid
        /// </summary>
        public static Guid GetGuidFromFileContent(string filePath)
        {
            using (var md5 = MD5.Create())
            using (var stream = File.OpenRead(filePath))
            {
                return new Guid(md5.ComputeHash(stream));
            }
        }

        public static void CopyFolderContents(string sourceFolder, string targetFolder, bool overwrite)
        {
            Directory.CreateDirectory(targetFolder);
            foreach (string file in Directory.GetFiles(sourceFolder))
            {
                string targetFile = Path.Combine(targetFolder, Path.GetFileName(file));
                if (overwrite || !File.Exists(targetFile))
                {
                    File.Copy(file, targetFile, true);
                }
            }
            foreach (string folder in Directory.GetDirectories(sourceFolder))
            {
                CopyFolderContents(folder, Path.Combine(targetFolder, Path.GetFileName(folder)), overwrite);
            }
        }

        /// <summary>
        /// Copies the source file over the target one when the target does not exist or its content is different
        /// </summary>
        /// <returns>true if the file was copied</returns>
        public static bool CopyIfNotEqual(string sourceFile, string targetFile)
        {
            if (File.Exists(targetFile) && File.ReadAllBytes(sourceFile).SequenceEqual(File.ReadAllBytes(targetFile)))
            {
                return false;
            }
            File.Copy(sourceFile, targetFile, true);
            return true;
        }

        public static bool BackupFile(string sourceFile, string backupFilePath)
        {
            try
            {
                File.Copy(sourceFile, backupFilePath, true);
                return true;
            }
            catch (Exception e)
            {
                Console.WriteLine($"error: Could not backup file '{sourceFile}': {e.Message}");
                return false;
            }
        }

        /// <summary>
        /// Loads an image in memory so the file is not kept locked
        /// </summary>
        public static Image LoadBitmapUnlocked(string imagePath)
        {
            using (var bmpTemp = new Bitmap(imagePath))
            {
                return new Bitmap(bmpTemp);
            }
        }
    }
}

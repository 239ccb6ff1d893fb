/*
 * Collects FileInfo entries from directories into the public Files list using the masks added
 * through AddMask, and copies files and folder trees. Masks and Files persist between calls: masks
 * must be added before collecting, and each collect appends to Files without clearing it. The
 * instance copy methods work from Files, while the static CopyDirectoryStructure walks the tree
 * itself and ignores masks. Failures go to Guard.RegisterException instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DRAREREX.Framework.BaseUtils;
using DRAREREX.Framework.Utility;
using DRAREREX.Framework.Utility.Logging;

namespace DRAREREX.LanriNix.Support
{
    public class DirectoryScan : IDisposable
    {
        // search masks.
        private readonly List<string> _masks = new List<string>();

        // вычисленные пути к сканируемым файлам.
        public List<FileInfo> Files = new List<FileInfo>();

        public void AddMask(string mask)
        {
            _masks.Add(mask);
        }

        public void ClearMask()
        {
            _masks.Clear();
        }

        public void Clear()
        {
            ClearFiles();
            ClearMask();
        }

        public void ClearFiles()
        {
            Files.Clear();
        }

        public void Dispose() {
            Clear();
        }

        public void CollectAllFiles(string dirPath)
        {
            CollectAllFiles(dirPath, SearchOption.AllDirectories);
        }

        public void CollectAllFiles(string dirPath, SearchOption searchOption)
        {
            // A null or empty path is skipped silently, while a missing directory is logged.
            if (string.IsNullOrEmpty(dirPath)) return;
            if (!Directory.Exists(dirPath))
            {
                Log.Info(string.Format("Path to dir - '{0} not found.'", dirPath));
                return;
            }

            try
            {
                var dir = new DirectoryInfo(dirPath);
                this.getFiles(dir, searchOption);
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[DirectoryScan] Files collecting failed.");
            }
        }

        public void CollectAllFiles(IEnumerable<string> paths)
        {
            foreach (string path in paths)
            {
                CollectAllFiles(path);
            }
        }

        /// <summary>
        /// Полное копирование директории с файлами и поддиректориями в другую директорию
        /// </summary>
        /// <param name="from">Откуда</param>
        /// <param name="to">Куда</param>
        public void CopyDirectoryWithContent(string from, string to)
        {
            if (!Directory.Exists(to))
            {
                Directory.CreateDirectory(to);
            }
            
            // Files is shared with the collect methods, so it is emptied first; otherwise files
            // gathered earlier would also be copied into this level.
            Files.Clear();
            // Only this directory's own files that match the masks are copied; subfolders are
            // handled by the recursion below, which recreates them even when no mask matches.
            CollectAllFiles(from, SearchOption.TopDirectoryOnly);
            foreach (var file in Files)
            {
                try
                {
                    File.Copy(file.FullName, Path.Combine(to, file.Name), true);
                }
                catch (Exception e)
                {
                    Guard.RegisterException(e, "[DirectoryScan] Copying of collected files is failed.");
                }
            }

            var dir = new DirectoryInfo(from);
            var dirs = dir.GetDirectories();
            foreach (var d in dirs)
            {
                var oldPath = d.FullName;
                var newPath = Path.Combine(to, d.Name);
                this.CopyDirectoryWithContent(oldPath, newPath);
            }
        }
        

        /// <summary>
        /// Копирует все файлы.
        /// </summary>
        /// <param name="dirSource">Исходная директория.</param>
        /// <param name="dirDest">Конечная директория.</param>
        public void GetAllFilesAndCopy(string dirSource, string dirDest, SearchOption searchOption)
        {
            // Files is not cleared here, so anything collected before is copied too. Every file
            // lands directly in dirDest by name, so with AllDirectories a/x.txt and b/x.txt both
            // go to dirDest/x.txt and the one copied later wins.
            CollectAllFiles(dirSource, searchOption);
            foreach (var item in Files)
            {
                try
                {
                    File.Copy(item.FullName, Path.Combine(dirDest, item.Name), true);
                }
                catch (Exception e)
                {
                    Guard.RegisterException(e, "[DirectoryScan] Copying of collected files is failed.");
                }
            }
        }

        public static void CopyDirectoryStructure(string from, string to, bool overwrite, string[] excludedPaths)
        {
            try
            {
                foreach (string dirPath in Directory.GetDirectories(from, "*", SearchOption.TopDirectoryOnly))
                {
                    // A folder whose path ends with one of the excluded paths is left out with all it holds.
                    if (excludedPaths != null && excludedPaths.Any(dirPath.EndsWith))
                        continue;
                    string dirName = Path.GetFileName(dirPath);
                    string newPath = Path.Combine(to, dirName);
                    Directory.CreateDirectory(newPath);
                    CopyDirectoryStructure(Path.Combine(from, dirName), newPath, overwrite, excludedPaths);
                }

                // Files of this level are copied after all subfolders; with overwrite false an
                // existing target throws, and the shared try then skips the remaining files of
                // this level.
                foreach (string file in Directory.GetFiles(from))
                {
                    File.Copy(file, Path.Combine(to, Path.GetFileName(file)), overwrite);
                }
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[DirectoryScan] Copying of directory structure is failed.");
            }
        }

        public static void CopyDirectoryStructure(string from, string to)
        {
            CopyDirectoryStructure(from, to, true, null);
        }

        // сбор файлов по маске в указанной директории и, при необходимости, во всех её поддиректориях.
        private void getFiles(DirectoryInfo dir, SearchOption searchOption)
        {
            try
            {
                // Subfolders are walked first, so deeper files come before the folder's own files
                // in Files. Each call has its own try, so an unreadable subfolder is registered
                // and its siblings are still scanned.
                if (searchOption == SearchOption.AllDirectories)
                {
                    DirectoryInfo[] subDirs = dir.GetDirectories();
                    foreach (DirectoryInfo subDir in subDirs)
                    {
                        this.getFiles(subDir, searchOption);
                    }
                }

                foreach (string mask in _masks)
                {
                    var files = dir.GetFiles(mask);
                    this.Files.AddRange(files);
                }
            }
            catch (Exception e)
            {
                Guard.RegisterException(e, "[DirectoryScan] Getting files of directory is failed.");
            }
        }
    }
}

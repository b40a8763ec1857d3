/*
 * Keeps a most-recent-first list of project paths in "recentfiles.bin" beside the executable, one
 * path per line, with a leading "*" marking a favourite. The static constructor reads the file
 * once and checks each path on disk. UpdateRencentFiles moves or adds a path to the front and then
 * rewrites the whole file through Save.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ScageBusinessLibrary;

namespace Providers
{
    public static class RecentFileListProvider
    {
        public static List<RecentFileDesc> RecentFiles { get; }

        private static string RecentFilePath { get; }

        static RecentFileListProvider()
        {
            RecentFilePath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "recentfiles.bin");
            if (File.Exists(RecentFilePath))
            {
                RecentFiles = File.ReadAllLines(RecentFilePath).Select(n =>
                {
                    RecentFileDesc desc = new RecentFileDesc(n);
                    desc.StillExists = File.Exists(desc.ProjectPath);
                    return desc;
                }).ToList();
            }
            else
            {
                RecentFiles = new List<RecentFileDesc>();
            }
        }

        /// <summary>
        /// Update Recent Files List
        /// </summary>
        /// <param name="lastRead"></param>
        public static void UpdateRencentFiles(string lastRead)
        {
            // An existing entry is reused so its favourite flag survives the move. When the path
            // is absent, Remove(null) finds nothing and changes nothing.
            var i = RecentFiles.Find(n => n.ProjectPath == lastRead);
            RecentFiles.Remove(i);
            // New entries are built through the parsing constructor, so the same "*" rule applies
            // to them.
            if (i == null) i = new RecentFileDesc(lastRead);

            i.StillExists = File.Exists(lastRead);
            RecentFiles.Insert(0, i);
            Save();
        }

        /// <summary>
        /// Save Recent File List in a File
        /// </summary>
        public static void Save()
        {
            File.WriteAllLines(RecentFilePath, RecentFiles.Select(n => n.ToString()));
        }
    }

    public class RecentFileDesc : IRecentFile
    {
        public RecentFileDesc(string s)
        {
            // Example: "*C:\p.scg" gives the path "C:\p.scg" with IsFavorite true; only the first
            // character is dropped.
            if (s.Contains("*"))
            {
                ProjectPath = s.Substring(1);
                IsFavorite = true;
            }
            else
            {
                ProjectPath = s;
                IsFavorite = false;
            }
        }

        public string ProjectPath { get; }
        public bool IsFavorite { get; set; }
        public bool StillExists { get; set; }
        /// <summary>
        /// Produces the line format that the constructor reads back.
        /// </summary>
        public override string ToString()
        {
            if (IsFavorite) return "*" + ProjectPath;
            return ProjectPath;
        }
    }
}

/*
 * Reads a Krea project by deserialising Project with XmlSerializer. If a full XmlTextReader pass
 * over the file succeeds, it is read as plain XML; otherwise it is read through GZip
 * decompression. Projects are written back as uncompressed XML. Files with the old project
 * extension are refused, and any failure while reading goes to ExceptionManager at ERROR level. A
 * loaded project is marked unmodified and unchecked and gets a new XmlProjectCodec attached.
 */
using System;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Xml;
using System.Xml.Serialization;
using QuaviFen;
using QuaviFen.Serialization;
using Logger = QuaviFen.Logger;
using Path = System.IO.Path;

namespace KreaV6Provider.Krea
{
    public class XmlProjectCodec : IProjectCodec
    {
        public static Project LoadFromFile(string filePath)
        {
            return new XmlProjectCodec().Read(filePath);
        }

        /// <summary>
        /// Reads the whole file once; any exception, such as the one a compressed binary file
        /// raises, gives false. The resolver is cleared so no external DTD or entity is fetched.
        /// </summary>
        private static bool IsProjectFileXmlValid(string filePath)
        {
            using (var xmlreader = new XmlTextReader(filePath))
            {
                xmlreader.XmlResolver = null;
                try
                {
                    while (xmlreader.Read()) { }
                }
                catch
                {
                    return false;
                }
            }
            return true;
        }

        public Project Read(string fromFile)
        {
            Project project = null;
            try
            {
                var startTime = DateTime.Now;

                // This NotSupportedException is caught below like any other read failure.
                if (Path.GetExtension(fromFile)?.Replace(".", "").ToUpperInvariant() == Configuration.GetOldProjectFileExtension())
                    throw new NotSupportedException();

                Logger.Instance?.Log(LogLevel.DEBUG, "Start");
                if (IsProjectFileXmlValid(fromFile))
                {
                    using (FileStream fileStream = new FileStream(fromFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        var serializer = new XmlSerializer(typeof(Project));
                        project = (Project)serializer.Deserialize(fileStream);
                    }
                }
                else
                {
                    var time = DateTime.Now - startTime;
                    startTime = DateTime.Now;
                    Logger.Instance?.Log(LogLevel.DEBUG, "Durée test isXML : " + time.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

                    // Any file that is not well-formed XML is assumed to be GZip; a file that is
                    // neither makes decompression or deserialisation throw into the catch below.
                    using (var fileStream = new FileStream(fromFile, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        using (var gzipStream = new GZipStream(fileStream, CompressionMode.Decompress))
                        {
                            time = DateTime.Now - startTime;
                            startTime = DateTime.Now;
                            Logger.Instance?.Log(LogLevel.DEBUG, "Durée décompression projet : " + time.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

                            var serializer = new XmlSerializer(typeof(Project));
                            project = (Project)serializer.Deserialize(gzipStream);

                            time = DateTime.Now - startTime;
                            startTime = DateTime.Now;
                            Logger.Instance?.Log(LogLevel.DEBUG, "Durée désérialisation projet : " + time.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));
                        }
                    }
                }
                if (project != null)
                {
                    // Reset after deserialisation so the freshly read project starts unmodified
                    // and unchecked, whatever the file held.
                    project.IsModified = false;
                    project.IsChecked = false;
                    project.SetCodec(new XmlProjectCodec());
                }

                var duration = DateTime.Now - startTime;
                Logger.Instance?.Log(LogLevel.DEBUG, "Unzip resultats : " + duration.TotalMilliseconds.ToString(CultureInfo.InvariantCulture));

            }
            catch (Exception ex)
            {
                // project stays null here, so if ManageException returns, the method returns null.
                ExceptionManager.ManageException(ex, LogLevel.ERROR);
            }

            return project;
        }
        public void Save(Project project, string toFile)
        {
            // Clearing attributes such as read-only lets FileMode.Create truncate and overwrite an
            // existing file.
            if (System.IO.File.Exists(toFile))
                System.IO.File.SetAttributes(toFile, FileAttributes.Normal);
            using (var fileStream = new FileStream(toFile, FileMode.Create))
            {
                var serializer = new XmlSerializer(typeof(Project));
                serializer.Serialize(fileStream, project);
            }
        }
    }
}

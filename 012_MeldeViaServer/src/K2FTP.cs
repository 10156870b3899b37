/*
 * Wraps FtpWebRequest to make directories, read file size and timestamp, list, download, upload,
 * delete and rename on one FTP server, each call blocking until the server replies. The public
 * operations normalize remote paths through FixPath and turn them into requests with GetRequest,
 * which joins them to the base URI and credentials stored by the constructor. Each reply's status
 * code is compared with the code that operation expects. Results come back as bool or nullable
 * values, and the reason for a failure is left in LastErrorMsg, which each network operation
 * clears when it starts. Upload and Rename can check for and create the target directory first,
 * and ListDirectory probes every listed name with GetFileSize to tell files from directories.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace K2Data
{
    /// <summary>
    /// This class uses FTP commands to achieve FTP related tasks.
    /// 
    /// To make it simpler, everything is done synchronously.
    /// 
    /// Note: This version of the code does not check for timeout errors or retry if there is an error.
    /// </summary>
    public class K2FTP
    {
        /// <summary>
        /// Base address built once in the constructor; remote paths are appended to its string form
        /// in GetRequest.
        /// </summary>
        private Uri m_Server;
        private string m_UserName = String.Empty;
        private string m_Password = String.Empty;
        /// <summary>
        /// Default remote folder, used only by MergeDirectory.
        /// </summary>
        private string m_Directory = String.Empty;
        private bool m_Passive;
        /// <summary>
        /// Chooses the separator for every path this class builds or normalizes: '/' when true, '\'
        /// when false.
        /// </summary>
        private bool m_UseSlash = true;

        /// <summary>
        /// Holds the failure text of the most recent operation; stays empty after a success.
        /// </summary>
        private string m_LastErrorMsg = String.Empty;
        public string LastErrorMsg {
            get { return m_LastErrorMsg; }
            protected set { m_LastErrorMsg = value; }
        }

        /// <summary>
        /// Only the base URI is built here; no connection is opened until an operation runs. A Port
        /// of 0 leaves the port out of the URI, so the scheme's default port is used.
        /// </summary>
        public K2FTP(string Server, int Port, bool Passive, string UserName, string Password, string Directory, bool UseSlash)
        {
            m_Server = new Uri("ftp:" + (m_UseSlash ? "//" : "\\\\") + Server + (Port != 0 ? ":" + Port.ToString() : ""));
            m_Directory = Directory;
            m_UseSlash = UseSlash;
            m_UserName = UserName;
            m_Password = Password;
            m_Passive = Passive;
        }

        #region Private methods

        /// <summary>
        /// Appends Path to the base URI and prepares a request for one FTP method. It returns null
        /// when the URL or request cannot be created. In that case the error text is appended to
        /// LastErrorMsg rather than replacing it, so callers clear it beforehand.
        /// </summary>
        private FtpWebRequest GetRequest(string Path, string Method)
        {
            try
            {
                string url = m_Server.ToString();
                // Syntax: "ftp:" + (UseSlashes ? "//" : "\\\\")
                if (m_UseSlash)  // Be robust and deal with user errors (by user).
                {
                    if (url.EndsWith("/") && Path.StartsWith("/"))
                        url += Path.Substring(1);
                    else
                        url += Path;
                }
                else
                {
                    if (url.EndsWith("\\") && Path.StartsWith("\\"))
                        url += Path.Substring(1);
                    else
                        url += Path;
                }

                FtpWebRequest request = (FtpWebRequest)WebRequest.Create(url);
                request.Credentials = new NetworkCredential(m_UserName, m_Password);

                // Binary transfer, so file bytes are copied without line-ending conversion.
                request.UseBinary = true;
                request.UsePassive = m_Passive;

                request.Method = Method;

                // No caching, so repeated size or listing queries always reach the server.
                request.CachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);

                return request;
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return null;
        }

        /// <summary>
        /// Gives a path a leading separator and makes all of its separators one kind. The path must
        /// not be empty, because its first character is read directly. Example with slashes:
        /// "data\in/a.xml" becomes "\data\in/a.xml", then "/data/in/a.xml". Running it again on the
        /// result changes nothing.
        /// </summary>
        private void FixPath(ref string FullPath)
        {
            // Make this function robust by checking for '\' or '/' as the first character.
            if (FullPath[0] != '\\' && FullPath[0] != '/')
                FullPath = "\\" + FullPath;

            if (m_UseSlash)
            {
                // Fix one possible mixup where the user has mixed the slash types.
                FullPath = FullPath.Replace('\\', '/');
            }
            else
            {
                // FTP is non-unix; use only non-unix slashes.
                FullPath = FullPath.Replace('/', '\\');
            }
        }

        #endregion

        #region Common function

        /// <summary>
        /// Splits at the last separator after normalizing; the directory part keeps its trailing
        /// separator. "/data/in/a.xml" gives FilePath "/data/in/" and FileName "a.xml". A bare
        /// "a.xml" gives "/" and "a.xml".
        /// </summary>
        public void SplitPath(string FullPath, out string FilePath, out string FileName)
        {
            // First assume no mixed slashes. 
            FilePath = FullPath;

            // Fix the file path and slash types to be robust.
            FixPath(ref FilePath);

            if (m_UseSlash)
            {
                FileName = FilePath.Substring(FilePath.LastIndexOf('/') + 1);
                FilePath = FilePath.Substring(0, FilePath.LastIndexOf('/') + 1);
            }
            else
            {
                FileName = FilePath.Substring(FilePath.LastIndexOf('\\') + 1);
                FilePath = FilePath.Substring(0, FilePath.LastIndexOf('\\') + 1);
            }
        }

        public string MergeDirectory(string FileName)
        {
            return MergePath(m_Directory, FileName);
        }

        /// <summary>
        /// Joins a folder and a name with exactly one separator between them, adding a leading
        /// separator if the folder has none. "data" and "a.xml" give "/data/a.xml". Separators that
        /// are already present are kept as they are, not converted.
        /// </summary>
        public string MergePath(string FilePath, string FileName)
        {
            string NewFilePath = FilePath;

            if (!NewFilePath.StartsWith(@"/") && !NewFilePath.StartsWith(@"\"))
                NewFilePath = (m_UseSlash ? '/' : '\\') + NewFilePath;       // Make this function robust by checking for '\' or '/' as the first character.


            // No separator is inserted when either side already supplies one, so "/data/" and
            // "/a.xml" give "/data//a.xml" only if both carry one.
            if (!NewFilePath.EndsWith(@"/") && !NewFilePath.EndsWith(@"\") && !FileName.StartsWith(@"/") && !FileName.StartsWith(@"\"))
                NewFilePath += (m_UseSlash ? '/' : '\\');    // Make this function robust by checking for '\' or '/' as the last character.

            return NewFilePath + FileName;
        }

        #endregion

        #region Common functions

        public bool MakeDirectory(string FilePath)
        {
            LastErrorMsg = String.Empty;

            FixPath(ref FilePath);

            FtpWebRequest request = GetRequest(FilePath, WebRequestMethods.Ftp.MakeDirectory);
            if (request == null) return false;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    // MKD succeeds with reply 257 (PathnameCreated). Any other code is recorded
                    // and false is returned.
                    if (response.StatusCode != FtpStatusCode.PathnameCreated)
                        LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                    else
                        return true;
                }
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return false;
        }

        /// <summary>
        /// Returns the size the server reports for the file, or null on any failure. ListDirectory
        /// relies on that null to recognize names that are not files.
        /// </summary>
        public long? GetFileSize(string FilePath)
        {
            LastErrorMsg = String.Empty;

            FixPath(ref FilePath);

            FtpWebRequest request = GetRequest(FilePath, WebRequestMethods.Ftp.GetFileSize);
            if (request == null) return null;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    // SIZE answers with 213 (FileStatus), and the byte count arrives as the
                    // response's ContentLength.
                    if (response.StatusCode != FtpStatusCode.FileStatus)
                        LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                    else
                        return response.ContentLength;
                }
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return null;
        }

        public DateTime? GetFileTime(string FilePath)
        {
            LastErrorMsg = String.Empty;

            FixPath(ref FilePath);
            
            // Asks the server for the file's modification time (MDTM); on reply 213 the time is
            // read from LastModified.
            FtpWebRequest request = GetRequest(FilePath, WebRequestMethods.Ftp.GetDateTimestamp);
            if (request == null) return null;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode != FtpStatusCode.FileStatus)
                        LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                    else
                        return response.LastModified;
                }
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return null;
        }

        /// <summary>
        /// Infers that a directory exists when the server agrees to send a name listing for it.
        /// Reply 150 or 125 counts as success, and the listing itself is never read.
        /// </summary>
        public bool ExistsDirectory(string DirecortyPath)
        {
            LastErrorMsg = String.Empty;

            FixPath(ref DirecortyPath);

            FtpWebRequest request = GetRequest(DirecortyPath, WebRequestMethods.Ftp.ListDirectory);
            if (request == null) return false;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode != FtpStatusCode.OpeningData && response.StatusCode != FtpStatusCode.DataAlreadyOpen)
                        LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                    else
                        return true;
                }
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return false;
        }

        /// <summary>
        /// On success, aFiles holds the names that match FilePattern, with directories wrapped in
        /// brackets, e.g. "[archive]". aFiles stays null when nothing matches, so callers must
        /// check for null before reading the array.
        /// </summary>
        public bool ListDirectory(string DirecortyPath, ref string[] aFiles, bool bFiles = true, bool bDirectories = false, string FilePattern = "*.*")
        {
            aFiles = null;
            LastErrorMsg = String.Empty;

            // Make this function robust by checking for '\' or '/' as the last character.
            // Fix the file path and slash types to be robust.
            FixPath(ref DirecortyPath);

            FtpWebRequest request = GetRequest(DirecortyPath, WebRequestMethods.Ftp.ListDirectory);
            if (request == null) return false;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode != FtpStatusCode.OpeningData && response.StatusCode != FtpStatusCode.DataAlreadyOpen)
                        LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                    else
                    {
                        using (Stream data = response.GetResponseStream())
                        {
                            using (StreamReader reader = new StreamReader(data))
                            {
                                string buffer;
                                
                                // Convert the simple file mask (CwsPmc_File_*.xml) into a Reg Ex pattern (Regex pSearch = new Regex("CwsPmc_File_(.*?).xml");)
                                Regex regex = FindFilesPatternToRegex.Convert(FilePattern);
                                
                                while ((buffer = reader.ReadLine()) != null)
                                {
                                    bool bMatch = false;
                                    
                                    if (regex.IsMatch(buffer))
                                    {
                                        // A name with no size is treated as a directory. Each such
                                        // probe is a separate request made while the listing
                                        // stream is still open.
                                        if (GetFileSize(MergePath(DirecortyPath, buffer)) == null)
                                        {
                                            bMatch = true;
                                            // Removes the failure text the size probe left behind,
                                            // since it is expected here and is not an error of the
                                            // listing.
                                            LastErrorMsg = String.Empty;
                                            if (!bDirectories)
                                                continue;
                                        }
                                        else
                                        {
                                            if (!bFiles)
                                                continue;
                                            else
                                                LastErrorMsg = String.Empty;
                                        }

                                        // The array grows by one element per accepted name, so a
                                        // listing of n matches causes n resizes.
                                        if (aFiles == null)
                                            aFiles = new string[1];
                                        else
                                            Array.Resize(ref aFiles, aFiles.Length + 1);
                                        
                                        if (bMatch)
                                            aFiles[aFiles.Length - 1] = "[" + buffer + "]";
                                        else
                                            aFiles[aFiles.Length - 1] = buffer;
                                    }
                                }
                            }
                        }
                    }
                }
                // Reached after the listing is read to its end or after a status mismatch was
                // recorded.
                return true;
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return false;
        }

        #endregion

        #region FTP functions

        /// <summary>
        /// Downloads to LocalPath under the remote file's name. LocalFullPath is filled in before
        /// the transfer starts, so it holds the intended target even when false is returned.
        /// </summary>
        public bool Download(string FullPath, string LocalPath, out string LocalFullPath)
        {
            LastErrorMsg = String.Empty;
            LocalFullPath = String.Empty;

            // Fix the file path and slash types to be robust.
            FixPath(ref FullPath);

            FtpWebRequest request = GetRequest(FullPath, WebRequestMethods.Ftp.DownloadFile);
            if (request == null) return false;

            string FilePath, FileName;

            // SplitPath normalizes again; that is harmless here because FixPath has already been
            // applied to FullPath.
            SplitPath(FullPath, out FilePath, out FileName);

            // The local folder is joined with the local system's separator.
            LocalFullPath = Path.Combine(LocalPath, FileName);

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode != FtpStatusCode.OpeningData && response.StatusCode != FtpStatusCode.DataAlreadyOpen)
                        LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                    else
                    {
                        using (Stream data = response.GetResponseStream())
                        {
                            // File.Create overwrites any existing local file of the same name.
                            using (FileStream writer = File.Create(LocalFullPath))
                            {
                                data.CopyTo(writer);
                                writer.Flush();
                            }
                        }
                        return true;
                    }
                }
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return false;
        }

        /// <summary>
        /// With MakeDir true, the remote folder is checked and, if missing, created before the
        /// transfer. Upload is abandoned when neither step succeeds. With MakeDir false, the folder
        /// is assumed to exist.
        /// </summary>
        public bool Upload(string LocalFullPath, string FullPath, bool MakeDir = true)
        {
            LastErrorMsg = String.Empty;

            string FilePath, FileName;

            SplitPath(FullPath, out FilePath, out FileName);

            bool DirExists = !MakeDir;
            
            if (MakeDir)
            {
                // SplitPath gives the folder with a trailing separator, e.g. "/data/in/" for
                // "/data/in/a.xml". That folder is checked and created as a single level.
                DirExists = ExistsDirectory(FilePath);
                if (!DirExists)
                    DirExists = MakeDirectory(FilePath);
            }

            if (DirExists)
            {
                FtpWebRequest request = GetRequest(FullPath, WebRequestMethods.Ftp.UploadFile);
                if (request == null) return false;

                try
                {
                    // The whole local file is written into the request stream, and that stream is
                    // closed before GetResponse is called. The server's final reply only arrives
                    // once the upload data has been sent.
                    using (FileStream reader = File.Open(LocalFullPath, FileMode.Open, FileAccess.Read))
                    {
                        using (Stream data = request.GetRequestStream())
                        {
                            reader.CopyTo(data);
                        }
                    }
                    using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                    {
                        // STOR completes with 226 (ClosingData) or 250 (FileActionOK).
                        if (response.StatusCode != FtpStatusCode.ClosingData && response.StatusCode != FtpStatusCode.FileActionOK)
                            LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                        else
                            return true;
                    }
                }
                catch (Exception e)
                {
                    LastErrorMsg += e.Message + "\r\n";
                    if (e.InnerException != null)
                        LastErrorMsg += e.InnerException.Message + "\r\n";
                }
            }
            return false;
        }

        public bool Delete(string FullPath)
        {
            LastErrorMsg = String.Empty;

            // Make this function robust by checking for '\' or '/' as the first character.
            // Fix the file path and slash types to be robust.
            FixPath(ref FullPath);

            FtpWebRequest request = GetRequest(FullPath, WebRequestMethods.Ftp.DeleteFile);
            if (request == null) return false;

            try
            {
                using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                {
                    // DELE succeeds with reply 250 (FileActionOK).
                    if (response.StatusCode != FtpStatusCode.FileActionOK)
                        LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                    else
                        return true;
                }
            }
            catch (Exception e)
            {
                LastErrorMsg += e.Message + "\r\n";
                if (e.InnerException != null)
                    LastErrorMsg += e.InnerException.Message + "\r\n";
            }
            return false;
        }

        /// <summary>
        /// Renames or moves a remote file. newFullPath is normalized first, so the folder taken
        /// from it for the existence check uses the right separators.
        /// </summary>
        public bool Rename(string oldFullPath, string newFullPath, bool MakeDir)
        {
            LastErrorMsg = String.Empty;

            FixPath(ref newFullPath);

            // Same folder handling as Upload: false for MakeDir skips the check and assumes the
            // folder exists.
            bool DirExists = !MakeDir;
            
            if (MakeDir)
            {
                string FilePath, FileName;

                SplitPath(newFullPath, out FilePath, out FileName);
                DirExists = ExistsDirectory(FilePath);
                if (!DirExists)
                    DirExists = MakeDirectory(FilePath);
            }

            if (DirExists)
            {
                // Make this function robust by checking for '\' or '/' as the first character.
                // Fix the file path and slash types to be robust.
                FixPath(ref oldFullPath);
                
                FtpWebRequest request = GetRequest(oldFullPath, WebRequestMethods.Ftp.Rename);
                if (request == null) return false;
                
                // The target is sent as the normalized full path, with its leading separator, so
                // it names a location from the root rather than one relative to the old file.
                request.RenameTo = newFullPath;
                
                try
                {
                    using (FtpWebResponse response = (FtpWebResponse)request.GetResponse())
                    {
                        // Rename succeeds when the server answers 250 (FileActionOK); anything
                        // else is recorded in LastErrorMsg.
                        if (response.StatusCode != FtpStatusCode.FileActionOK)
                            LastErrorMsg = response.StatusCode.ToString() + ": " + response.StatusDescription;
                        else
                            return true;
                    }
                }
                catch (Exception e)
                {
                    LastErrorMsg += e.Message + "\r\n";
                    if (e.InnerException != null)
                        LastErrorMsg += e.InnerException.Message + "\r\n";
                }
            }
            return false;
        }

        #endregion
    }
}

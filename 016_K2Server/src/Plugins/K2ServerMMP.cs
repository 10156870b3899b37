/*
 * Finds signed server configuration files and returns those that currently need checking as a
 * sequence of K2ConfigurationEnvelope. When EspConfiguration.IsCloudOrWeb() is true the files are
 * rows of the TB_CustomTBFS table; otherwise they are files on disk under the Custom\Companies
 * tree. XML files are handled first: a plain Configuration file is renamed to carry the default
 * server name, and shared files are hash-checked, their keys gathered and their content rewritten
 * as hashed JSON. The remaining XML files are then checked against those keys. JSON files go
 * through the same two passes with their own key collection, and both branches append to one
 * result sequence.
 */
using ESBase.Enums;
using ESPEngine;
using ESPEngine.BaseLibrary;
using ESPEngine.Models;
using ESPEngine.Services;
using K2Data;
using MagoServices.DAL;
using System;
using System.Collections.Generic;
using System.Composition;
using System.Linq;
using System.Collections.Specialized;
using System.IO;
using System.Xml;
using DorreDor.Framework.TbOleDb.Dbl;
using DorreDor.Schema;
using Microarea.Tbf.Model.Database;
using Newtonsoft.Json;
using Force.DeepCloner;
using System.Security.Cryptography;
using System.Text;

namespace K2Server.Plugins
{
    /// <summary>
    /// The Export attribute lets System.Composition find this class as an implementation of the
    /// plugin interface. The class keeps no state apart from EP, so each GetGen call starts from
    /// the files as they are at that moment.
    /// </summary>
    [Export(typeof(IESPMagoManagerPlugin))]
    public class K2ServerMMP : IESPMagoManagerPlugin
    {
        /// <summary>
        /// Holds the engine services GetGen uses: DBProxy opens the custom database in cloud or web
        /// mode, Subscription picks the company folder on disk, and ESExceptionProxy receives
        /// exceptions. It must be assigned before GetGen runs, because nothing here checks it for
        /// null.
        /// </summary>
        public EngineProxy EP { get; set; }

        /// <summary>
        /// Swaps every backslash in the fragment for Path.DirectorySeparatorChar. On Windows the
        /// text is unchanged; elsewhere \Custom\Companies\ becomes /Custom/Companies/. Every fixed
        /// fragment that is searched for or replaced inside a full path goes through this helper,
        /// so the matching works on either platform.
        /// </summary>
        private static string P(string WindowsPath) { return WindowsPath.Replace('\\', Path.DirectorySeparatorChar); }


        /// <summary>
        /// This plugin does not support Get; calling it throws NotImplementedException.
        /// </summary>
        public ERPObject Get(string functionName, List<string> ids, MagoEntities db)
        {
            throw new NotImplementedException();
        }
        
        /// <summary>
        /// Only the function name ConfigurationFiles does any work; any other name returns
        /// EngineBehaviour.Ignore(). The first item of ids, if there is one, is read as a
        /// force-check flag, and db is not used. Any exception goes to the engine's exception
        /// proxy, and the method then returns null.
        /// </summary>
        public object GetGen(string functionName, List<string> ids, MagoEntities db)
        {
            // Stays null unless a switch case reaches its assignment, so null is the result after
            // an exception.
            object oRet = null;

            try
            {
                switch (functionName)
                {
                    // Builds the list of configuration files to check. On success the result is
                    // never null: when no file is found it is an empty sequence.
                    case "ConfigurationFiles":
                        // Both the XML and the JSON branch add to this accumulator. Each file that
                        // passes its checks adds one envelope, XML files first.
                        IEnumerable<K2ConfigurationEnvelope> o = Enumerable.Empty<K2ConfigurationEnvelope>();
                        bool bForceCheck = false;
                        // Only the first id counts, and bool.TryParse decides its value. "true" or
                        // "TRUE" makes every file be checked whatever its expiry or verified
                        // state. "1", "yes", an empty list or a null list leaves bForceCheck
                        // false.
                        if (ids != null && ids.Count > 0) bool.TryParse(ids[0], out bForceCheck);
                        // Hold table names in cloud or web mode and full paths on disk. In cloud
                        // mode they stay null when the table has no match. Entries of the XML
                        // array are replaced in place when files are renamed below.
                        string[]? aCfgJson = null;
                        string[]? aCfgXml = null;
                        // IsCloudOrWeb() chooses the storage here and is queried again at many
                        // later points. Every branch relies on it giving the same answer for the
                        // whole call.
                        if (EspConfiguration.IsCloudOrWeb())
                        {
                            // Each block that touches the table opens and disposes its own
                            // context. Changes are saved before the block ends, so the next block
                            // sees them.
                            using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                            {
                                // Only the name columns are read. The query keeps rows under the
                                // fixed Settings path whose name starts with Configuration and
                                // whose type is .json or .xml. ToList runs the query once, and the
                                // steps below work on that snapshot.
                                var aFS = ctx.TB_CustomTBFS.Select(fs => new { fs.PathName, fs.FileName, fs.FileType, fs.CompleteFileName }).Where(fs => fs.PathName == @"Applications\NorsaTra\K2_Server\Settings" && fs.FileName.StartsWith("Configuration") && (fs.FileType == ".json" || fs.FileType == ".xml")).ToList();
                                // Sorts each row into the JSON or the XML list by its FileType.
                                aFS.ForEach(fs =>
                                {
                                    // The comparison ignores case. Any row that is not .json goes
                                    // to the XML list, and the query above limits those rows to
                                    // .xml.
                                    if (fs.FileType.AsSpan().CompareTo(".json".AsSpan(), StringComparison.OrdinalIgnoreCase) == 0)
                                    {
                                        // The stored identifier is PathName joined with FileName,
                                        // and later lookups compare it with CompleteFileName. Each
                                        // append copies the array into a new one, so the list
                                        // grows in query order.
                                        if (aCfgJson == null) aCfgJson = [Path.Combine(fs.PathName, fs.FileName)];
                                        else aCfgJson = aCfgJson.Append(Path.Combine(fs.PathName, fs.FileName)).ToArray();
                                    }
                                    else
                                    {
                                        if (aCfgXml == null) aCfgXml = [Path.Combine(fs.PathName, fs.FileName)];
                                        else aCfgXml = aCfgXml.Append(Path.Combine(fs.PathName, fs.FileName)).ToArray();
                                    }
                                });
                                // Finding nothing is only logged; the method goes on and returns
                                // an empty result.
                                if ((aCfgJson == null || aCfgJson.Length < 1) && (aCfgXml == null || aCfgXml.Length < 1)) 
                                {
                                    LogService.Information(@"No configuration file found in TB_CustomTBFS 'Applications\NorsaTra\K2_Server\Settings' path");
                                }
                            }
                        }
                        else
                        {
                            string sPath = string.Empty;
                            // Derives the customisation root from the application's base directory
                            // by replacing its Standard ...\Backend\ part with \Custom\Companies\.
                            // For example, a base of X\Standard\Applications\...\Backend\ gives
                            // X\Custom\Companies\. If the base directory lacks that part, Replace
                            // changes nothing.
                            sPath = AppDomain.CurrentDomain.BaseDirectory.Replace(P(@"\Standard\Applications\ERPServiceProvider\Backend\"), P(@"\Custom\Companies\"));
                            // Searches every sub-folder, so files of all companies are returned
                            // together. GetFiles returns an empty array, not null, when nothing
                            // matches.
                            aCfgJson = Directory.GetFiles(sPath, "Configuration*.json", SearchOption.AllDirectories);
                            aCfgXml = Directory.GetFiles(sPath, "Configuration*.xml", SearchOption.AllDirectories);
                            if ((aCfgJson == null || aCfgJson.Length < 1) && (aCfgXml == null || aCfgXml.Length < 1))
                            {
                                LogService.Information($"No configuration file found in '{sPath}' sub-folders");
                            }
                        }
                        // In the XML branch, the first loop renames the default file and turns
                        // verified shared files into JSON. The second loop needs the keys gathered
                        // by the first, and selects the remaining files that must be checked. A
                        // final step may then delete every XML file.
                        if (aCfgXml != null && aCfgXml.Length > 0)
                        {
                            // Maps a server name to its key and is filled only on disk, from
                            // shared XML files. NameValueCollection returns null for a name that
                            // was never added. For a name added twice it returns the values joined
                            // by commas, so keys k1 and k2 read back as "k1,k2".
                            NameValueCollection aServerKeys = new NameValueCollection();
                            // An indexed loop is used because entries of aCfgXml are overwritten
                            // with their new names as the loop runs.
                            for (int n = 0; n < aCfgXml.Length; n++)
                            {
                                string sCfgXml = aCfgXml[n];
                                // Stays empty when the file name fits none of the cases below, and
                                // an empty server name skips conversion.
                                string sServer = string.Empty;
                                // A file named exactly Configuration, in any case, belongs to the
                                // default server and is renamed to carry that name before anything
                                // else happens.
                                if (Path.GetFileNameWithoutExtension(sCfgXml).AsSpan().CompareTo("Configuration".AsSpan(), StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    sServer = K2AppServer.defaultName;
                                    // Inserts the default server name, with spaces turned into
                                    // underscores, before the extension. For example, with a
                                    // default name of A B, ...\Configuration.xml becomes
                                    // ...\ConfigurationA_B.xml. The match on \Configuration.
                                    // ignores case.
                                    string sDef = sCfgXml.Replace(P(@"\Configuration."), P(@"\Configuration") + sServer.Replace(" ", "_") + ".", StringComparison.OrdinalIgnoreCase);
                                    if (EspConfiguration.IsCloudOrWeb())
                                    {
                                        using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                        {
                                            // Rows that already hold the target name are deleted
                                            // and saved first, so the rename cannot leave two rows
                                            // with the same CompleteFileName.
                                            List<TB_CustomTBFS> aFS = ctx.TB_CustomTBFS.Where(fs => fs.CompleteFileName == sDef).ToList();
                                            ctx.TB_CustomTBFS.RemoveRange(aFS);
                                            ctx.SaveChanges();
                                            // Renames every row that carries the old name; only
                                            // FileName and CompleteFileName change, not the
                                            // content.
                                            aFS = ctx.TB_CustomTBFS.Where(fs => fs.CompleteFileName == sCfgXml).ToList();
                                            aFS.ForEach(fs =>
                                            {
                                                fs.FileName = Path.GetFileName(sDef);
                                                // CompleteFileName keeps the case of sDef, the name
                                                // later lookups use.
                                                fs.CompleteFileName = sDef;
                                            });
                                            ctx.SaveChanges();
                                        }
                                    }
                                    else
                                    {
                                        // When the target already exists on disk, the target is
                                        // deleted and the loop moves to the next file. That file
                                        // keeps its old name in aCfgXml and is not converted in
                                        // this call. File.Move runs only when the target is
                                        // absent.
                                        if (File.Exists(sDef))
                                        {
                                            File.Delete(sDef);
                                            continue;
                                        }
                                        else
                                        {
                                            File.Move(sCfgXml, sDef);
                                        }
                                    }
                                    // Writes the new name back into the array, so the second loop
                                    // and the clean-up step use it.
                                    sCfgXml = aCfgXml[n] = sDef;
                                }
                                else if (!EspConfiguration.IsCloudOrWeb())
                                {
                                    // On disk, any other file takes its server name from the text
                                    // after Configuration, with underscores read as spaces. For
                                    // example, ConfigurationMain_Api.xml gives Main Api.
                                    sServer = Path.GetFileNameWithoutExtension(sCfgXml).Substring("Configuration".Length).Replace("_", " ");
                                }
                                else if (Path.GetFileNameWithoutExtension(sCfgXml).AsSpan().CompareTo("ConfigurationAll".AsSpan(), StringComparison.OrdinalIgnoreCase) == 0)
                                {
                                    // In cloud or web mode, a row named exactly ConfigurationAll
                                    // is handled like the plain default file: it is renamed with
                                    // the default server name, replacing any row that already has
                                    // that name.
                                    sServer = K2AppServer.defaultName;
                                    // Follows the same rule as the default file: with a default
                                    // name of A B, ...\ConfigurationAll.xml becomes
                                    // ...\ConfigurationAllA_B.xml.
                                    string sDef = sCfgXml.Replace(P(@"\ConfigurationAll."), P(@"\ConfigurationAll") + sServer.Replace(" ", "_") + ".", StringComparison.OrdinalIgnoreCase);
                                    using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                    {
                                        List<TB_CustomTBFS> aFS = ctx.TB_CustomTBFS.Where(fs => fs.CompleteFileName == sDef).ToList();
                                        ctx.TB_CustomTBFS.RemoveRange(aFS);
                                        ctx.SaveChanges();
                                        aFS = ctx.TB_CustomTBFS.Where(fs => fs.CompleteFileName == sCfgXml).ToList();
                                        aFS.ForEach(fs =>
                                        {
                                            fs.FileName = Path.GetFileName(sDef);
                                            fs.CompleteFileName = sDef;
                                        });
                                        ctx.SaveChanges();
                                    }
                                    sCfgXml = aCfgXml[n] = sDef;
                                }
                                else if (Path.GetFileNameWithoutExtension(sCfgXml).StartsWith("ConfigurationAll", StringComparison.OrdinalIgnoreCase))
                                {
                                    // Other ConfigurationAll names in the table take the server
                                    // name from the text after that prefix, so
                                    // ConfigurationAllMain_Api gives Main Api. In cloud mode,
                                    // names that start with neither form leave sServer empty.
                                    sServer = Path.GetFileNameWithoutExtension(sCfgXml).Substring("ConfigurationAll".Length).Replace("_", " ");
                                }
                                // Only shared files are converted: in cloud or web mode those
                                // whose name starts with ConfigurationAll, on disk those under
                                // AllCompanies...\Settings\AllUsers. The IndexOf test needs a
                                // position above 0. Because && binds tighter than ||, the two mode
                                // tests are alternatives.
                                if (!string.IsNullOrWhiteSpace(sServer) && (EspConfiguration.IsCloudOrWeb() && Path.GetFileNameWithoutExtension(sCfgXml).StartsWith("ConfigurationAll", StringComparison.OrdinalIgnoreCase) || !EspConfiguration.IsCloudOrWeb() && sCfgXml.IndexOf(P(@"\Custom\Companies\AllCompanies\Applications\NorsaTra\K2_Server\Settings\AllUsers\"), StringComparison.OrdinalIgnoreCase) > 0))
                                {
                                    // The document is loaded from the row's FileTextContent in
                                    // cloud or web mode and from the path on disk otherwise.
                                    XmlDocument aCfg = new XmlDocument();
                                    if (EspConfiguration.IsCloudOrWeb())
                                    {
                                        using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                        {
                                            TB_CustomTBFS? aFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == sCfgXml).FirstOrDefault();
                                            if (aFS != null) aCfg.LoadXml(aFS.FileTextContent!);
                                        }
                                    }
                                    else
                                    {
                                        aCfg.Load(sCfgXml);
                                    }
                                    string sCommentedHashCode = string.Empty;
                                    // Walks the root's children from last to first, so removing a
                                    // node never shifts one that has not been visited yet. The
                                    // last non-blank CDATA child becomes the stored hash. Every
                                    // text and CDATA child is removed, so the hash below covers
                                    // only what remains.
                                    for (int m = aCfg.DocumentElement!.ChildNodes.Count - 1; m >= 0; m--)
                                    {
                                        XmlNode n1 = aCfg.DocumentElement.ChildNodes[m];
                                        if (n1.NodeType == XmlNodeType.CDATA && string.IsNullOrWhiteSpace(sCommentedHashCode)) sCommentedHashCode = n1.Value!;
                                        if (n1.NodeType == XmlNodeType.Text || n1.NodeType == XmlNodeType.CDATA) aCfg.DocumentElement.RemoveChild(n1);
                                    }
                                    // A file without a non-blank CDATA hash is only logged and is
                                    // not converted.
                                    if (!string.IsNullOrWhiteSpace(sCommentedHashCode))
                                    {
                                        var sha512 = SHA512.Create();
                                        // Hashes the root element's OuterXml, encoded as ASCII,
                                        // with SHA-512. Each of the 64 bytes is written as two
                                        // upper-case hex digits, giving 128 characters; for
                                        // example, byte 0x0A becomes 0A.
                                        byte[] hashValue = sha512.ComputeHash(Encoding.ASCII.GetBytes(aCfg.DocumentElement.OuterXml));
                                        string fileHashCode = string.Empty;
                                        for (int m = 0; m < hashValue.Length; m++)
                                        {
                                            fileHashCode += $"{hashValue[m]:X2}";
                                        }
                                        // The stored value must equal K2Crypt.EncryptConfigValue
                                        // of the computed hex exactly, including case.
                                        if (sCommentedHashCode == K2Crypt.EncryptConfigValue(fileHashCode))
                                        {
                                            K2Configuration? oCfg = null;
                                            if (!EspConfiguration.IsCloudOrWeb())
                                            {
                                                // On disk a shared file must carry
                                                // Configuration/Key. Its Value is recorded for the
                                                // server even when blank, so the later pass accepts
                                                // that server. Only a non-blank key produces a
                                                // K2Configuration and a JSON file.
                                                XmlNode? nKey = aCfg.SelectSingleNode("Configuration/Key");
                                                if (nKey != null)
                                                {
                                                    if (nKey.Attributes!["Value"] != null && !string.IsNullOrWhiteSpace(nKey.Attributes["Value"]!.Value!))
                                                    {
                                                        aServerKeys.Add(sServer, nKey.Attributes["Value"]!.Value);
                                                        oCfg = new K2Configuration();
                                                        oCfg.key = nKey.Attributes["Value"]!.Value;
                                                    }
                                                    else
                                                    {
                                                        aServerKeys.Add(sServer, string.Empty);
                                                    }
                                                }
                                                else
                                                {
                                                    LogService.Information($"Invalid configuration file '{sCfgXml}'");
                                                }
                                            }
                                            else
                                            {
                                                // In cloud or web mode no key is read, and every
                                                // verified shared file is converted.
                                                oCfg = new K2Configuration();
                                            }
                                            if (oCfg != null)
                                            {
                                                // Module entries come from Modules/Fragment in cloud
                                                // or web mode and from Modules/Module on disk. Both
                                                // map to K2ModuleFragment.
                                                XmlNodeList? nConnectors = EspConfiguration.IsCloudOrWeb() ? aCfg.SelectNodes("Configuration/Modules/Fragment") : aCfg.SelectNodes("Configuration/Modules/Module");
                                                // Starts from an empty sequence, so the Append below
                                                // always has a sequence to extend.
                                                if (oCfg.ModulesFragments == null) oCfg.ModulesFragments = Enumerable.Empty<K2ModuleFragment>();
                                                if (nConnectors != null)
                                                {
                                                    foreach (XmlNode n1 in nConnectors)
                                                    {
                                                        // Entries without a non-blank Value attribute are
                                                        // dropped together with their users.
                                                        if (n1.Attributes!["Value"] != null && !string.IsNullOrWhiteSpace(n1.Attributes["Value"]!.Value!))
                                                        {
                                                            K2ModuleFragment oConn = new K2ModuleFragment() { name = n1.Attributes["Value"]!.Value! };
                                                            // Optional attributes are applied only when present
                                                            // and parsable; otherwise the field keeps its
                                                            // default. MaxUsers must fit a short, so "70000" or
                                                            // "ten" is ignored. bool.TryParse accepts True or
                                                            // false in any case, but not 1 or yes.
                                                            if (n1.Attributes["MaxUsers"] != null && short.TryParse(n1.Attributes["MaxUsers"]!.Value, out short nConn))
                                                            {
                                                                oConn.maxusers = nConn;
                                                            }
                                                            if (n1.Attributes["DefaultAllow"] != null && bool.TryParse(n1.Attributes["DefaultAllow"]!.Value, out bool bAllow))
                                                            {
                                                                oConn.allow = bAllow;
                                                            }
                                                            if (n1.Attributes["DefaultDeny"] != null && bool.TryParse(n1.Attributes["DefaultDeny"]!.Value, out bool bDefaultDeny))
                                                            {
                                                                oConn.deny = bDefaultDeny;
                                                            }
                                                            if (n1.Attributes["Option"] != null && bool.TryParse(n1.Attributes["Option"]!.Value, out bool bOption))
                                                            {
                                                                oConn.option = bOption;
                                                            }
                                                            // The fragment is appended before its users are
                                                            // read. Because the sequence holds the same object,
                                                            // the users added next still show up in it.
                                                            oCfg.ModulesFragments = oCfg.ModulesFragments.Append(oConn);
                                                            XmlNodeList? nUsers = n1.SelectNodes("User");
                                                            if (nUsers != null && nUsers.Count > 0)
                                                            {
                                                                if (oConn.users == null) oConn.users = Enumerable.Empty<K2ProductUsers>();
                                                                foreach (XmlNode nUser in nUsers)
                                                                {
                                                                    // Each user needs a non-blank Login attribute.
                                                                    if (nUser.Attributes!["Login"] != null && !string.IsNullOrWhiteSpace(nUser.Attributes["Login"]!.Value!))
                                                                    {
                                                                        K2ProductUsers oUser = new K2ProductUsers() { login = nUser.Attributes["Login"]!.Value! };
                                                                        // Reuses bAllow, declared for DefaultAllow above, as
                                                                        // the out variable. Allow and Deny follow the same
                                                                        // parse rules as the module attributes.
                                                                        if (nUser.Attributes["Allow"] != null && bool.TryParse(nUser.Attributes["Allow"]!.Value, out bAllow))
                                                                        {
                                                                            oUser.allow = bAllow;
                                                                        }
                                                                        if (nUser.Attributes["Deny"] != null && bool.TryParse(nUser.Attributes["Deny"]!.Value, out bool bDeny))
                                                                        {
                                                                            oUser.deny = bDeny;
                                                                        }
                                                                        oConn.users = oConn.users.Append(oUser);
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                                // Compact JSON without null members is hashed before
                                                // hash gets a value. This matches the form the JSON
                                                // checks below rebuild after setting hash to null.
                                                string sJson = JsonConvert.SerializeObject(oCfg, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                                // Reuses the SHA512 instance created for the XML
                                                // check.
                                                byte[] jsonHashValue = sha512.ComputeHash(Encoding.ASCII.GetBytes(sJson));
                                                oCfg.hash = string.Empty;
                                                for (int m = 0; m < jsonHashValue.Length; m++)
                                                {
                                                    oCfg.hash += $"{jsonHashValue[m]:X2}";
                                                }
                                                // The hex digest is passed through
                                                // K2Crypt.EncryptConfigValue before it is stored,
                                                // which is the form the JSON checks compare against.
                                                oCfg.hash = K2Crypt.EncryptConfigValue(oCfg.hash);
                                                // The stored text is indented. The checks do not
                                                // hash this text; they hash a fresh compact
                                                // serialization of the parsed object.
                                                sJson = JsonConvert.SerializeObject(oCfg, Newtonsoft.Json.Formatting.Indented, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                                if (EspConfiguration.IsCloudOrWeb())
                                                {
                                                    using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                                    {
                                                        // The JSON row is looked up by its name as stored.
                                                        // Example: "...\ConfigurationAllX.xml" is looked up
                                                        // as "...\ConfigurationAllX.json".
                                                        TB_CustomTBFS? aCompFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == Path.ChangeExtension(sCfgXml, "json")).FirstOrDefault();
                                                        // When no JSON row exists yet, the XML row is
                                                        // deep-cloned as a template so the new row keeps its
                                                        // other columns. The name, type, size, content and
                                                        // times are then overwritten, and FileID is set to 0
                                                        // for the added copy.
                                                        if (aCompFS == null)
                                                        {
                                                            TB_CustomTBFS? aFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == sCfgXml).FirstOrDefault();
                                                            if (aFS != null)
                                                            {
                                                                aCompFS = aFS.Clone<TB_CustomTBFS>();
                                                                aCompFS.FileID = 0;
                                                                aCompFS.FileName = Path.GetFileName(Path.ChangeExtension(sCfgXml, "json"))!;
                                                                aCompFS.FileType = ".json";
                                                                aCompFS.CompleteFileName = Path.ChangeExtension(sCfgXml, "json")!;
                                                                // FileSize is the number of characters in the JSON
                                                                // string.
                                                                aCompFS.FileSize = sJson.Length;
                                                                aCompFS.FileTextContent = sJson;
                                                                aCompFS.CreationTime = DateTime.Now;
                                                                aCompFS.LastWriteTime = DateTime.Now;
                                                                ctx.TB_CustomTBFS.Add(aCompFS);
                                                                ctx.SaveChanges();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // An existing JSON row is overwritten with the new
                                                            // text and a new write time; its creation time is
                                                            // kept.
                                                            aCompFS.FileSize = sJson.Length;
                                                            aCompFS.FileTextContent = sJson;
                                                            aCompFS.LastWriteTime = DateTime.Now;
                                                            ctx.SaveChanges();
                                                        }
                                                    }
                                                }
                                                else
                                                {
                                                    // On disk the JSON is written next to the XML file
                                                    // under the same base name, replacing any file
                                                    // already there.
                                                    File.WriteAllText(Path.ChangeExtension(sCfgXml, "json"), sJson);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            LogService.Information($"Invalid hash in configuration file '{sCfgXml}'");
                                        }
                                    }
                                    else
                                    {
                                        LogService.Information($"Hash not found in configuration file '{sCfgXml}'");
                                    }
                                }
                            }
                            // Set when at least one non-shared XML file is present. If none is,
                            // the clean-up after this loop removes every XML file in the list.
                            bool bHasFreshFiles = false;
                            foreach (string sCfgXml in aCfgXml)
                            {
                                // Selects non-shared files, the mirror of the conversion filter:
                                // in cloud or web mode names not starting with ConfigurationAll,
                                // on disk paths outside AllCompanies...\AllUsers.
                                if (EspConfiguration.IsCloudOrWeb() && !Path.GetFileNameWithoutExtension(sCfgXml).StartsWith("ConfigurationAll", StringComparison.OrdinalIgnoreCase) || !EspConfiguration.IsCloudOrWeb() && sCfgXml.IndexOf(P(@"\Custom\Companies\AllCompanies\Applications\NorsaTra\K2_Server\Settings\AllUsers\"), StringComparison.OrdinalIgnoreCase) == -1)
                                {
                                    bHasFreshFiles = true;
                                    // On disk only files under this subscription's own
                                    // Settings\AllUsers folder are checked, but files of other
                                    // companies still set bHasFreshFiles. In cloud or web mode
                                    // every non-shared row is checked.
                                    if (EspConfiguration.IsCloudOrWeb() || sCfgXml.IndexOf(P($@"\Custom\Companies\{EP.Subscription}\Applications\NorsaTra\K2_Server\Settings\AllUsers\"), StringComparison.OrdinalIgnoreCase) > 0)
                                    {
                                        // Takes the server name from the text after Configuration,
                                        // with underscores as spaces: ConfigurationMain_Api.xml
                                        // gives Main Api, and a file still named Configuration.xml
                                        // gives an empty name.
                                        string sName = Path.GetFileNameWithoutExtension(sCfgXml).Substring("Configuration".Length).Replace("_", " ");
                                        // On disk the server must have a key entry from the first
                                        // loop, even a blank one. In cloud or web mode no key is
                                        // needed.
                                        if (aServerKeys[sName] != null || EspConfiguration.IsCloudOrWeb())
                                        {
                                            XmlDocument aCfg = new XmlDocument();
                                            if (EspConfiguration.IsCloudOrWeb())
                                            {
                                                using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                                {
                                                    TB_CustomTBFS? aFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == sCfgXml).FirstOrDefault();
                                                    if (aFS != null) aCfg.LoadXml(aFS.FileTextContent!);
                                                }
                                            }
                                            else
                                            {
                                                aCfg.Load(sCfgXml);
                                            }
                                            DateTime expiry = DateTime.MinValue;
                                            XmlNode? xCode = aCfg.SelectSingleNode("Configuration/Code");
                                            XmlNode? xHost = aCfg.SelectSingleNode("Configuration/Host");
                                            XmlNode? xCompany = aCfg.SelectSingleNode("Configuration/Company");
                                            // The Code, Host and Company elements must all be
                                            // present; otherwise the file is logged as invalid.
                                            if (xCode != null && xHost != null && xCompany != null)
                                            {
                                                // A missing Expiry counts as expired, and so does a
                                                // parsable date earlier than now. An Expiry that
                                                // does not parse makes TryParse return false, so the
                                                // file counts as not expired.
                                                bool bExpired = xCode.Attributes!["Expiry"] == null || (DateTime.TryParse(xCode.Attributes["Expiry"]!.Value, out expiry) && expiry < DateTime.Now);
                                                // The comparison uses bool.FalseString, which is
                                                // exactly "False". A missing attribute or "False"
                                                // means never verified, while a lower-case "false"
                                                // counts as verified.
                                                bool bNeverVerified = xCode.Attributes["Verified"] == null || xCode.Attributes["Verified"]!.Value == bool.FalseString;
                                                // Any of the three conditions sends the file to the
                                                // hash check. Otherwise the file is logged as not to
                                                // be checked and left out of the result.
                                                if (bExpired || bForceCheck || bNeverVerified)
                                                {
                                                    // Uses the same hash extraction, SHA-512 hex and
                                                    // EncryptConfigValue comparison as the first loop,
                                                    // on a freshly loaded document.
                                                    string sCommentedHashCode = string.Empty;
                                                    for (int m = aCfg.DocumentElement!.ChildNodes.Count - 1; m >= 0; m--)
                                                    {
                                                        XmlNode n = aCfg.DocumentElement.ChildNodes[m];
                                                        if (n.NodeType == XmlNodeType.CDATA && string.IsNullOrWhiteSpace(sCommentedHashCode)) sCommentedHashCode = n.Value!;
                                                        if (n.NodeType == XmlNodeType.Text || n.NodeType == XmlNodeType.CDATA) aCfg.DocumentElement.RemoveChild(n);
                                                    }
                                                    if (!string.IsNullOrWhiteSpace(sCommentedHashCode))
                                                    {
                                                        var sha512 = SHA512.Create();
                                                        byte[] hashValue = sha512.ComputeHash(Encoding.ASCII.GetBytes(aCfg.DocumentElement.OuterXml));
                                                        string fileHashCode = string.Empty;
                                                        for (int m = 0; m < hashValue.Length; m++)
                                                        {
                                                            fileHashCode += $"{hashValue[m]:X2}";
                                                        }
                                                        if (sCommentedHashCode == K2Crypt.EncryptConfigValue(fileHashCode))
                                                        {
                                                            // The envelope carries only the XML file name, the
                                                            // server name and, on disk, the recorded key; the
                                                            // XML content is not copied into Configuration. On
                                                            // disk the key may be blank, or comma-joined for a
                                                            // name that was added twice.
                                                            o = o.Append(new K2ConfigurationEnvelope { oldxmlfile = sCfgXml, Configuration = new K2Configuration { key = EspConfiguration.IsCloudOrWeb() ? null : aServerKeys[sName] }, name = sName });
                                                            // The key is masked in the log.
                                                            if (EspConfiguration.IsCloudOrWeb()) LogService.Information($"Found file '{sCfgXml}' for server '{sName}'");
                                                            else LogService.Information($"Found file '{sCfgXml}' with key '***' for server '{sName}'");
                                                        }
                                                        else
                                                        {
                                                            LogService.Information($"Invalid hash in configuration file '{sCfgXml}'");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        LogService.Information($"Hash not found in configuration file '{sCfgXml}'");
                                                    }
                                                }
                                                else
                                                {
                                                    LogService.Information($"Configuration file '{sCfgXml}' is not to be checked");
                                                }
                                            }
                                            else
                                            {
                                                LogService.Information($"Invalid configuration file '{sCfgXml}'");
                                            }
                                        }
                                        else
                                        {
                                            LogService.Information($"Invalid API Server '{sName}' for file '{sCfgXml}'");
                                        }
                                    }
                                }
                            }
                            // When no non-shared XML file was found, every listed XML entry is
                            // removed from the table or deleted from disk, including those just
                            // converted to JSON.
                            if (!bHasFreshFiles)
                            {
                                foreach (string sCfgXml in aCfgXml)
                                {
                                    if (EspConfiguration.IsCloudOrWeb())
                                    {
                                        using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                        {
                                            List<TB_CustomTBFS> aFS = ctx.TB_CustomTBFS.Where(fs => fs.CompleteFileName == sCfgXml).ToList();
                                            ctx.TB_CustomTBFS.RemoveRange(aFS);
                                            ctx.SaveChanges();
                                        }
                                    }
                                    else
                                    {
                                        File.Delete(sCfgXml);
                                    }
                                }
                            }
                        }
                        // The JSON branch runs the same two passes as the XML branch, reading
                        // hashed JSON instead of XML with an embedded hash.
                        if (aCfgJson != null && aCfgJson.Length > 0)
                        {
                            // This collection is separate from the XML keys, so a server known
                            // only from an XML file is not accepted for JSON files.
                            NameValueCollection aServerKeys = new NameValueCollection();
                            foreach (string sCfgJson in aCfgJson)
                            {
                                string sServer = string.Empty;
                                if (!EspConfiguration.IsCloudOrWeb())
                                {
                                    // On disk every file gets a server name from its suffix. In
                                    // cloud or web mode only ConfigurationAll names do, as in the
                                    // XML branch.
                                    sServer = Path.GetFileNameWithoutExtension(sCfgJson).Substring("Configuration".Length).Replace("_", " ");
                                }
                                else if (Path.GetFileNameWithoutExtension(sCfgJson).StartsWith("ConfigurationAll", StringComparison.OrdinalIgnoreCase))
                                {
                                    sServer = Path.GetFileNameWithoutExtension(sCfgJson).Substring("ConfigurationAll".Length).Replace("_", " ");
                                }
                                // Applies the same shared-file filter as the XML conversion step.
                                if (!string.IsNullOrWhiteSpace(sServer) && (EspConfiguration.IsCloudOrWeb() && Path.GetFileNameWithoutExtension(sCfgJson).StartsWith("ConfigurationAll", StringComparison.OrdinalIgnoreCase) || !EspConfiguration.IsCloudOrWeb() && sCfgJson.IndexOf(P(@"\Custom\Companies\AllCompanies\Applications\NorsaTra\K2_Server\Settings\AllUsers\"), StringComparison.OrdinalIgnoreCase) > 0))
                                {
                                    K2Configuration? oCfg = null;
                                    if (EspConfiguration.IsCloudOrWeb())
                                    {
                                        using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                        {
                                            TB_CustomTBFS? aFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == sCfgJson).FirstOrDefault();
                                            // If no row matches, oCfg stays null and the file is
                                            // logged as invalid.
                                            if (aFS != null) oCfg = JsonConvert.DeserializeObject<K2Configuration>(aFS.FileTextContent!);
                                        }
                                    }
                                    else
                                    {
                                        oCfg = JsonConvert.DeserializeObject<K2Configuration>(File.ReadAllText(sCfgJson));
                                    }
                                    if (oCfg != null)
                                    {
                                        string? fileHashCode = oCfg.hash;
                                        // The stored hash is taken out and hash is set to null, so
                                        // the object serializes in the same form as when the hash
                                        // was made.
                                        oCfg.hash = null;
                                        if (!string.IsNullOrWhiteSpace(fileHashCode))
                                        {
                                            // The object is serialized in compact form without
                                            // null members, hashed with SHA-512 to 128 upper-case
                                            // hex digits, passed through
                                            // K2Crypt.EncryptConfigValue, and then compared with
                                            // the stored value.
                                            var sJson = JsonConvert.SerializeObject(oCfg, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                            var sha512 = SHA512.Create();
                                            var jsonHashValue = sha512.ComputeHash(Encoding.ASCII.GetBytes(sJson));
                                            string sCalcFileHashCode = string.Empty;
                                            for (int m = 0; m < jsonHashValue.Length; m++)
                                            {
                                                sCalcFileHashCode += $"{jsonHashValue[m]:X2}";
                                            }
                                            if (fileHashCode == K2Crypt.EncryptConfigValue(sCalcFileHashCode))
                                            {
                                                // Keys are recorded only on disk. A missing or blank
                                                // key is stored as an empty string, which still
                                                // marks the server as known.
                                                if (!EspConfiguration.IsCloudOrWeb())
                                                {
                                                    if (!string.IsNullOrWhiteSpace(oCfg.key)) aServerKeys.Add(sServer, oCfg.key);
                                                    else aServerKeys.Add(sServer, string.Empty);
                                                }
                                            }
                                            else
                                            {
                                                LogService.Information($"Invalid hash in configuration file '{sCfgJson}'");
                                            }
                                        }
                                        else
                                        {
                                            LogService.Information($"Hash not found in configuration file '{sCfgJson}'");
                                        }
                                    }
                                    else
                                    {
                                        LogService.Information($"Invalid configuration file '{sCfgJson}'");
                                    }
                                }
                            }
                            // This second pass runs after every shared JSON file has recorded its
                            // key, because the check below reads aServerKeys.
                            foreach (string sCfgJson in aCfgJson)
                            {
                                // Selects non-shared JSON files with the same mirror filter used
                                // for XML.
                                if (EspConfiguration.IsCloudOrWeb() && !Path.GetFileNameWithoutExtension(sCfgJson).StartsWith("ConfigurationAll", StringComparison.OrdinalIgnoreCase) || !EspConfiguration.IsCloudOrWeb() && sCfgJson.IndexOf(P(@"\Custom\Companies\AllCompanies\Applications\NorsaTra\K2_Server\Settings\AllUsers\"), StringComparison.OrdinalIgnoreCase) == -1)
                                {
                                    // On disk only this subscription's Settings\AllUsers folder is
                                    // checked; in cloud or web mode every non-shared row is.
                                    if (EspConfiguration.IsCloudOrWeb() || sCfgJson.IndexOf(P($@"\Custom\Companies\{EP.Subscription}\Applications\NorsaTra\K2_Server\Settings\AllUsers\"), StringComparison.OrdinalIgnoreCase) > 0)
                                    {
                                        // Uses the same suffix rule as for XML:
                                        // ConfigurationMain_Api.json gives Main Api.
                                        string sName = Path.GetFileNameWithoutExtension(sCfgJson).Substring("Configuration".Length).Replace("_", " ");
                                        // On disk the server needs a key entry from the shared
                                        // JSON files; in cloud or web mode it does not.
                                        if (aServerKeys[sName] != null || EspConfiguration.IsCloudOrWeb())
                                        {
                                            K2Configuration? oCfg = null;
                                            if (EspConfiguration.IsCloudOrWeb())
                                            {
                                                using (DorreDorDbContext ctx = EP.DBProxy.CreateCustomDB<DorreDorDbContext>())
                                                {
                                                    TB_CustomTBFS? aFS = ctx.TB_CustomTBFS.Where(f => f.CompleteFileName == sCfgJson).FirstOrDefault();
                                                    if (aFS != null) oCfg = JsonConvert.DeserializeObject<K2Configuration>(aFS.FileTextContent!);
                                                }
                                            }
                                            else
                                            {
                                                oCfg = JsonConvert.DeserializeObject<K2Configuration>(File.ReadAllText(sCfgJson));
                                            }
                                            
                                            // A usable file needs at least one host and one
                                            // company. A null object, or a missing or empty list,
                                            // is logged as invalid.
                                            if (oCfg != null && oCfg.Hosts != null && oCfg.Hosts.Any() && oCfg.Companies != null && oCfg.Companies.Any())
                                            {
                                                // A missing expiry, or one earlier than now, means
                                                // expired. A missing or false verified flag means
                                                // never verified.
                                                bool bExpired = oCfg.expiry == null || oCfg.expiry == null || oCfg.expiry < DateTime.Now;
                                                bool bNeverVerified = oCfg.verified == null || !oCfg.verified.Value;
                                                if (bExpired || bForceCheck || bNeverVerified)
                                                {
                                                    string? fileHashCode = oCfg.hash;
                                                    // hash is cleared on oCfg before hashing, so the
                                                    // clone made below also carries a null hash.
                                                    oCfg.hash = null;
                                                    if (!string.IsNullOrWhiteSpace(fileHashCode))
                                                    {
                                                        var sJson = JsonConvert.SerializeObject(oCfg, Newtonsoft.Json.Formatting.None, new JsonSerializerSettings { NullValueHandling = NullValueHandling.Ignore });
                                                        var sha512 = SHA512.Create();
                                                        var jsonHashValue = sha512.ComputeHash(Encoding.ASCII.GetBytes(sJson));
                                                        string sCalcFileHashCode = string.Empty;
                                                        for (int m = 0; m < jsonHashValue.Length; m++)
                                                        {
                                                            sCalcFileHashCode += $"{jsonHashValue[m]:X2}";
                                                        }
                                                        if (fileHashCode == K2Crypt.EncryptConfigValue(sCalcFileHashCode))
                                                        {
                                                            // The deep copy keeps the key set for this envelope
                                                            // from touching oCfg. On disk the key comes from the
                                                            // first pass and may be blank or comma-joined. In
                                                            // cloud or web mode the file's own key stays.
                                                            K2Configuration o1 = oCfg.DeepClone()!;
                                                            if (!EspConfiguration.IsCloudOrWeb()) o1.key = aServerKeys[sName];
                                                            // JSON envelopes carry the file in jsonfile and the
                                                            // full parsed configuration, unlike XML envelopes,
                                                            // which carry only oldxmlfile.
                                                            o = o.Append(new K2ConfigurationEnvelope { jsonfile = sCfgJson, name = sName, Configuration = o1 });
                                                            if (EspConfiguration.IsCloudOrWeb()) LogService.Information($"Found file '{sCfgJson}' for server '{sName}'");
                                                            else LogService.Information($"Found file '{sCfgJson}' with key '***' for server '{sName}'");
                                                        }
                                                        else
                                                        {
                                                            LogService.Information($"Invalid hash in configuration file '{sCfgJson}'");
                                                        }
                                                    }
                                                    else
                                                    {
                                                        LogService.Information($"Hash not found in configuration file '{sCfgJson}'");
                                                    }
                                                }
                                                else
                                                {
                                                    LogService.Information($"Configuration file '{sCfgJson}' is not to be checked");
                                                }
                                            }
                                            else
                                            {
                                                LogService.Information($"Invalid configuration file '{sCfgJson}'");
                                            }
                                        }
                                        else
                                        {
                                            LogService.Information($"Invalid API Server '{sName}' for file '{sCfgJson}'");
                                        }
                                    }
                                }
                            }
                        }
                        // Each Append wrapped the previous sequence, so the caller enumerates a
                        // chain whose items were all created during this call.
                        oRet = o;
                        break;
                    default:
                        // Function names other than ConfigurationFiles get the engine's Ignore
                        // result rather than an exception.
                        oRet = EngineBehaviour.Ignore();
                        break;
                }
            }
            catch (Exception ex)
            {
                // Passes the exception to the engine with the function name and the flattened ids.
                // Nothing here rethrows it, so when ManageException returns, the caller receives
                // null.
                EP.ESExceptionProxy.ManageException(ex, $"functionName: '{functionName}', IDS: '{ESPObject.FlatIds(ids)}'", null);
            }
            return oRet;
        }

        /// <summary>
        /// This plugin does not support Set; calling it throws NotImplementedException.
        /// </summary>
        public bool Set(OperationTypeEnum operationType, ref ERPObject eRPObject, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This plugin does not support GetMulti; calling it throws NotImplementedException.
        /// </summary>
        public List<ERPObject> GetMulti(string functionName, List<string> ids, int page, int pageSize, MagoEntities db)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// This plugin does not support Go; calling it throws NotImplementedException.
        /// </summary>
        public object Go(string functionName, List<object> parameters, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null, so no event is serialized by this plugin.
        /// </summary>
        public string Serialize(ESPEvent eSPEvent)
        {
            return null;
        }


        /// <summary>
        /// Produces no event: tag is set to null and the method returns null.
        /// </summary>
        public ESPEvent Transcode(ESPEvent defaultESPEvent, string message, List<object> parameters, out string tag)
        {
            tag = null;
            return null;
        }

        /// <summary>
        /// This test hook is not supported and throws NotImplementedException.
        /// </summary>
        public void AdditionalTestComparePostElaboration(ref object obj)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// This overload of the test hook also throws NotImplementedException.
        /// </summary>
        public void AdditionalTestComparePostElaboration(ref ESPEvent eSPEvent)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calling GetGenTest throws NotImplementedException.
        /// </summary>
        public object GetGenTest(string functionName, List<string> ids, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calling GetGenTestPostElaboration throws NotImplementedException.
        /// </summary>
        public void GetGenTestPostElaboration(string functionName, List<string> ids, ref object obj, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calling GetTest throws NotImplementedException.
        /// </summary>
        public ERPObject GetTest(string functionName, List<string> ids, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Calling GetTestPostElaboration throws NotImplementedException.
        /// </summary>
        public void GetTestPostElaboration(string functionName, List<string> ids, ref ERPObject obj, MagoEntities db)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Returns null, so no event types are declared as managed.
        /// </summary>
        public List<EventTypeEnum> GetManagedEventTypes() => null;

        /// <summary>
        /// Returns null for every event passed in.
        /// </summary>
        public List<ESPEvent> GetCacheRelatedEvents(ESPEvent eSPEvent) => null;            
    }
}

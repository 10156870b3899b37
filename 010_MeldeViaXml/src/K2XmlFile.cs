/*
 * Wraps an XmlDocument that is loaded from a file or an XML string, or built from a new root
 * element, and offers helpers to read and write text and attributes, insert elements or fragments,
 * run XPath selections, validate and save. Loading can check integrity in two ways. One compares a
 * SHA-512 of the raw file bytes with a given hex string. The other reads a hash stored as a CDATA
 * child of the root and checks it against the root's OuterXml, recomputed after its text and CDATA
 * children are removed. Save with AddHash writes that embedded form and can also write a header
 * file holding the saved file's SHA-512. Named XPath results are kept per key so callers can step
 * through them, a CurrentNode cursor can be locked, and most failures are caught and reported
 * through LastErrorMsg.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using System.Xml;
using System.Xml.Schema;

namespace MeldeVia.Xml
{
	/// <summary>
	/// Per-instance state is the document, file path, version, cursor and named selections;
	/// validation output goes through static fields shared by every instance.
	/// </summary>
	public class K2XmlFile
	{
		#region Constants

		/// <summary>
		/// ChildAtBegin and ChildAtEnd insert under the reference node; Before and After insert as
		/// its sibling, so they need the reference node to have a parent.
		/// </summary>
		public enum InsertPosition
		{
			ChildAtEnd,
			ChildAtBegin,
			Before,
			After
		}

		/// <summary>
		/// Stands in for an empty prefix when Select registers a default namespace, because XPath
		/// cannot match a namespaced element without a prefix; with a root declaring xmlns="urn:a",
		/// the expression "XmlDefaultURI:item" matches its item children.
		/// </summary>
		public const string m_DefaultURIPrefix = "XmlDefaultURI";

		#endregion Constants

		#region Members


		private XmlDocument m_xmlDocument;
        private string m_FilePath = string.Empty;
		/// <summary>
		/// Keyed by caller-chosen strings in Select; each constructor empties it through
		/// ResetNodeLists.
		/// </summary>
		private Dictionary<string, K2XmlNodeList> m_selectedNodeList = new Dictionary<string, K2XmlNodeList>(); 
		/// <summary>
		/// Integer value of the root "version" attribute, with 0 meaning absent or unparsable; Save
		/// removes the attribute while this is 0.
		/// </summary>
		private int m_version;
		/// <summary>
		/// While true, the CurrentNode setter throws on any change to a different node.
		/// </summary>
		private bool m_CurrentNodeLocked;
		private XmlNode m_CurrentNode;

		public string LastErrorMsg
        {
            // Many public methods reset this to empty on entry, so it usually describes only the
            // latest failing call.
            get { return lastErrorMsg; }
        }

		//Xml Validation
		protected string lastErrorMsg = string.Empty; 
		/// <summary>
		/// Filled by the static ValidationHandler during one Validate call; because the fields are
		/// static, all access is wrapped in m_valLock.
		/// </summary>
		private static string[] m_valMessages;
		private static bool m_valError;
		private static bool m_valWarning;
		private static readonly object m_valLock = new object();

		#endregion Members

		#region Ctor / Destructor

		/// <summary>
		/// When HashValue is given, the file's SHA-512 is compared with it first, and the document
		/// is loaded only if it matches or KeepOnHashInvalid is set. When HashRequired is set, the
		/// embedded CDATA hash is checked next. If loading fails, the object still exists with an
		/// empty document and the message in LastErrorMsg.
		/// </summary>
		public K2XmlFile(
			string FilePath,
			string HashValue,
			bool HashRequired,
			out bool HashInvalid,
			bool KeepOnHashInvalid)
		{
			lastErrorMsg = string.Empty;

			m_FilePath = FilePath;
			m_xmlDocument = new XmlDocument();

			m_version = 0;
			HashInvalid = false;

			CurrentNode = null;
			m_CurrentNodeLocked = false;

			try
			{
				if(!string.IsNullOrWhiteSpace(m_FilePath))
				{
					if(!string.IsNullOrWhiteSpace(HashValue))
					{
						byte[] fileHash;

						// FileShare.ReadWrite lets the file be read while another handle holds it
						// open for writing.
						using (FileStream fs = File.Open(m_FilePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
						{
							fs.Position = 0;

							using (SHA512 sha512Managed = new SHA512Managed())
							{
								fileHash = sha512Managed.ComputeHash(fs);
							}

							fs.Close();
						}

						string fileHashString = string.Empty;

						// Each byte becomes two uppercase hex digits, so 0x0A gives "0A" and 64
						// bytes give 128 characters; the comparison below is case-sensitive, so
						// HashValue must be in uppercase.
						for (int i = 0; i < fileHash.Length; i++)
						{
							fileHashString = fileHashString + string.Format("{0:X2}", fileHash[i]);
						}

						if (fileHashString != HashValue)
						{
							HashInvalid = true;
						}
					}

					// With no HashValue, HashInvalid is still false here, so the document always
					// loads.
					if(!HashInvalid | KeepOnHashInvalid)
					{
						m_xmlDocument.Load(FilePath);

						if (HashRequired)
						{
							// The file counts as invalid until a stored hash is found and matches,
							// so a root without a CDATA child stays invalid.
							HashInvalid = true;

							if (m_xmlDocument.DocumentElement != null)
							{
								string storedHash = string.Empty;
								string computedHash = string.Empty;

								// Walking backwards keeps the indices of unvisited children stable
								// while nodes are removed. The last CDATA child is taken as the
								// stored hash. Every Text and CDATA child of the root is removed
								// so the digest covers the same shape Save hashed, and these
								// removals remain in the loaded document.
								for (int i = m_xmlDocument.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
								{
									XmlNode aNode = m_xmlDocument.DocumentElement.ChildNodes[i];

									if (aNode.NodeType == XmlNodeType.CDATA && string.IsNullOrWhiteSpace(storedHash))
									{
										storedHash = aNode.Value;
									}

									if (aNode.NodeType == XmlNodeType.Text || aNode.NodeType == XmlNodeType.CDATA)
									{
										m_xmlDocument.DocumentElement.RemoveChild(aNode);
									}
								}

								if (!string.IsNullOrWhiteSpace(storedHash))
								{
									byte[] hash;

									using (SHA512 sha512Managed = new SHA512Managed())
									{
										// Encoding.ASCII turns any non-ASCII character into '?'
										// before hashing.
										hash = sha512Managed.ComputeHash(Encoding.ASCII.GetBytes(m_xmlDocument.DocumentElement.OuterXml));
									}

									for (int i = 0; i < hash.Length; i++)
									{
										computedHash = computedHash + string.Format("{0:X2}", hash[i]);
									}

									// The stored value must equal K2Data.K2Crypt.EncryptString of
									// the recomputed hex digest with the same key string that
									// AddHash and Save use.
									HashInvalid = storedHash != K2Data.K2Crypt.EncryptString(computedHash, "HASH_KEY_PLACEHOLDER");
								}
							}
						}

						// RemoveAll leaves DocumentElement null, so CurrentNode stays null and the
						// version stays 0.
						if (HashInvalid && !KeepOnHashInvalid)
						{
							m_xmlDocument.RemoveAll();
						}

						if (m_xmlDocument != null && m_xmlDocument.DocumentElement != null)
						{
							CurrentNode = m_xmlDocument.DocumentElement;

							// A missing attribute keeps version 0; a failed TryParse also yields
							// 0.
							if (m_xmlDocument.DocumentElement.Attributes["version"] != null &&
							    !int.TryParse(m_xmlDocument.DocumentElement.Attributes["version"].Value,
									out m_version))
							{
								m_version = 0;
							}
						}
					}
				}
			}
			catch (Exception e)
			{
				// Any exception, such as a missing file or malformed XML, is recorded here instead
				// of leaving the constructor.
				lastErrorMsg = e.Message + "\r\n";

				if (e.InnerException != null)
				{
					lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
				}
			}

			// Runs even after a failure, so the named selection list always starts empty.
			ResetNodeLists();
		}

		/// <summary>
		/// Applies the same embedded-hash check as the file constructor but has no raw-byte hash;
		/// empty or whitespace Xml leaves an empty document with HashInvalid false.
		/// </summary>
		public K2XmlFile(
			string Xml,
			bool HashRequired,
			out bool HashInvalid,
			bool KeepOnHashInvalid)
		{
			lastErrorMsg = string.Empty;

			m_FilePath = string.Empty;
			m_xmlDocument = new XmlDocument();

			m_version = 0;
			HashInvalid = false;

			CurrentNode = null;
			m_CurrentNodeLocked = false;

			try
			{
				if(!string.IsNullOrWhiteSpace(Xml))
				{
					m_xmlDocument.LoadXml(Xml);

					if(HashRequired)
					{
						HashInvalid = true;

						if (m_xmlDocument.DocumentElement != null)
						{
							string storedHash = string.Empty;
							string computedHash = string.Empty;

							for (int i = m_xmlDocument.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
							{
								XmlNode aNode = m_xmlDocument.DocumentElement.ChildNodes[i];

								if (aNode.NodeType == XmlNodeType.CDATA && string.IsNullOrWhiteSpace(storedHash))
								{
									storedHash = aNode.Value;
								}

								if (aNode.NodeType == XmlNodeType.Text || aNode.NodeType == XmlNodeType.CDATA)
								{
									m_xmlDocument.DocumentElement.RemoveChild(aNode);
								}
							}

							if (!string.IsNullOrWhiteSpace(storedHash))
							{
								byte[] hash;

								using (SHA512 sha512Managed = new SHA512Managed())
								{
									hash = sha512Managed.ComputeHash(Encoding.ASCII.GetBytes(m_xmlDocument.DocumentElement.OuterXml));
								}

								for (int i = 0; i < hash.Length; i++)
								{
									computedHash = computedHash + string.Format("{0:X2}", hash[i]);
								}

								HashInvalid = storedHash != K2Data.K2Crypt.EncryptString(computedHash, "HASH_KEY_PLACEHOLDER");
							}
						}
					}

					if (HashInvalid && !KeepOnHashInvalid)
					{
						m_xmlDocument.RemoveAll();
					}

					if (m_xmlDocument != null && m_xmlDocument.DocumentElement != null)
					{
						CurrentNode = m_xmlDocument.DocumentElement;

						if (m_xmlDocument.DocumentElement.Attributes["version"] != null &&
						    !int.TryParse(m_xmlDocument.DocumentElement.Attributes["version"].Value,
								out m_version))
						{
							m_version = 0;
						}
					}
				}
			}
			catch (Exception e)
			{
				// Unlike the file constructor, no line break is appended after the outer message.
				lastErrorMsg = e.Message;

				if (e.InnerException != null)
				{
					lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
				}
			}

			ResetNodeLists();
		}

		/// <summary>
		/// Builds a new document holding just one root element; LastErrorMsg keeps its empty
		/// initial value.
		/// </summary>
		public K2XmlFile(
			string RootName,
			string RootPrefix,
			string RootURI,
			bool AddDeclaration)
		{
			m_FilePath = string.Empty;
			m_xmlDocument = new XmlDocument();

			m_version = 0;

			if (AddDeclaration)
			{
				// Write xml declaration (should be the same as the default values)
				m_xmlDocument.AppendChild(m_xmlDocument.CreateXmlDeclaration("1.0", "utf-8", "yes"));
			}

			// CreateElement(prefix, name, uri) with empty prefix and URI gives an unqualified
			// root.
			m_xmlDocument.AppendChild(m_xmlDocument.CreateElement(RootPrefix, RootName, RootURI));

			ResetNodeLists();

			CurrentNode = m_xmlDocument.DocumentElement;
			m_CurrentNodeLocked = false;
		}

		/// <summary>
		/// Besides dropping the named selections, this clears the static validation message array
		/// under m_valLock, and that array is shared with every other instance.
		/// </summary>
		~K2XmlFile()
		{
			if (m_selectedNodeList != null)
			{
				// The keys are copied first because removing entries from a Dictionary while
				// enumerating its Keys throws.
				foreach (string key in m_selectedNodeList.Keys.ToList().ToArray())
				{
					m_selectedNodeList[key] = null;
					m_selectedNodeList.Remove(key);
				}

				m_selectedNodeList = null;
			}

			lock (m_valLock)
			{
				if (m_valMessages != null)
				{
					for (int i = 0; i < m_valMessages.Length; i++)
					{
						m_valMessages[i] = null;
					}

					m_valMessages = null;
				}
			}
		}

		#endregion Ctor / Destructor

		#region Save & Hash

		/// <summary>
		/// Returns a deep clone of aNode with its Text and CDATA children removed and one CDATA
		/// child appended that holds the encrypted SHA-512 hex of the stripped clone's OuterXml.
		/// aNode itself is not changed, and the clone has no parent until the caller inserts it.
		/// For a root element this is the same form the constructors verify.
		/// </summary>
		public XmlNode AddHash(XmlNode aNode)
		{
			XmlNode tNode = aNode.Clone();

			for (int i = tNode.ChildNodes.Count - 1; i >= 0; i--)
			{
				XmlNode aChildNode = tNode.ChildNodes[i];

				if (aChildNode.NodeType == XmlNodeType.Text || aChildNode.NodeType == XmlNodeType.CDATA)
				{
					tNode.RemoveChild(aChildNode);
				}
			}

			using (SHA512 sha512Managed = new SHA512Managed())
			{
				byte[] hash = sha512Managed.ComputeHash(Encoding.ASCII.GetBytes(tNode.OuterXml));
				StringBuilder hashString = new StringBuilder();

				for (int i = 0; i < hash.Length; i++)
				{
					hashString.Append(string.Format("{0:X2}", hash[i]));
				}

				// The clone belongs to aNode's document, so its OwnerDocument can create the
				// section.
				XmlCDataSection hashNode = tNode.OwnerDocument.CreateCDataSection(K2Data.K2Crypt.EncryptString(hashString.ToString(), "HASH_KEY_PLACEHOLDER"));

				tNode.AppendChild(hashNode);
			}

			return tNode;
		}

		/// <summary>
		/// Steps run in this order: create the directory, sync the version attribute, strip and
		/// embed the hash, save, then write the hash header. The method returns true only if every
		/// step completes, and false with LastErrorMsg set otherwise.
		/// </summary>
		public bool Save(
			string filePath,
			string hashFilePath,
			string hashDefineName,
			bool AddHash,
			out string hashComupted,
			bool createDir)
		{
			lastErrorMsg = string.Empty;
			hashComupted = string.Empty;

			if(!string.IsNullOrWhiteSpace(filePath) & m_xmlDocument != null)
			{
				try
				{
					if(createDir)
					{
						Directory.CreateDirectory(System.IO.Path.GetDirectoryName(filePath));
					}

					// A nonzero version is written in invariant culture, so 2 followed by
					// IncRootVersion becomes version="3".
					if(m_version != 0)
					{
						if(m_xmlDocument.DocumentElement.Attributes["version"] == null)
						{
							m_xmlDocument.DocumentElement.Attributes.Append(m_xmlDocument.CreateAttribute("version"));
						}

						m_xmlDocument.DocumentElement.Attributes["version"].Value = m_version.ToString(NumberFormatInfo.InvariantInfo);
					}
					else if(m_xmlDocument.DocumentElement.Attributes["version"] != null)
					{
						m_xmlDocument.DocumentElement.Attributes.Remove(m_xmlDocument.DocumentElement.Attributes["version"]);
					}

					// Removing the root's Text and CDATA children drops any earlier embedded hash
					// and any direct text of the root, giving the shape that the constructors
					// re-create before verifying.
					if(AddHash)
					{
						for (int i = m_xmlDocument.DocumentElement.ChildNodes.Count - 1; i >= 0; i--)
						{
							XmlNode aNode = m_xmlDocument.DocumentElement.ChildNodes[i];

							if (aNode.NodeType == XmlNodeType.Text || aNode.NodeType == XmlNodeType.CDATA)
							{
								m_xmlDocument.DocumentElement.RemoveChild(aNode);
							}
						}
					}

					// Without AddHash the file is written here so the header step below can read
					// its bytes.
					if(!AddHash)
					{
						m_xmlDocument.Save(filePath);
					}

					if(!string.IsNullOrWhiteSpace(hashFilePath) | AddHash)
					{
						byte[] hash;

						if (AddHash)
						{
							using (SHA512 sha512Managed = new SHA512Managed())
							{
								// The digest is taken after the version update and stripping but
								// before the CDATA is appended, matching how the constructors
								// strip the CDATA before recomputing.
								hash = sha512Managed.ComputeHash(Encoding.ASCII.GetBytes(m_xmlDocument.DocumentElement.OuterXml));
							}

							for (int i = 0; i < hash.Length; i++)
							{
								hashComupted = hashComupted + string.Format("{0:X2}", hash[i]);
							}

							// The CDATA node stays in the in-memory document after saving.
							XmlCDataSection tNode = m_xmlDocument.CreateCDataSection(K2Data.K2Crypt.EncryptString(hashComupted, "HASH_KEY_PLACEHOLDER"));
							m_xmlDocument.DocumentElement.AppendChild(tNode);
							m_xmlDocument.Save(filePath);
						}

						// This digest covers the saved bytes including the embedded CDATA, and
						// hashComupted is reset so it ends up holding this digest rather than the
						// embedded one.
						if (!string.IsNullOrWhiteSpace(hashFilePath))
						{
							//Compute Hash
							hashComupted = string.Empty;

							using (FileStream fs = File.Open(filePath, FileMode.Open))
							{
								fs.Position = 0;

								using (SHA512 sha512Managed = new SHA512Managed())
								{
									hash = sha512Managed.ComputeHash(fs);
								}

								fs.Close();
							}

							using (StreamWriter sw = File.CreateText(hashFilePath))
							{
								sw.WriteLine("#pragma once");
								if (string.IsNullOrWhiteSpace(hashDefineName))
								{
									sw.Write("#define HASH \"");
								}
								else
								{
									sw.Write("#define " + hashDefineName + " \"");
								}

								for (int i = 0; i < hash.Length; i++)
								{
									sw.Write("{0:X2}", hash[i]);
									hashComupted = hashComupted + string.Format("{0:X2}", hash[i]);
								}

								sw.WriteLine("\"");
								sw.Close();
							}
						}
					}

					return true;
				}
				catch (Exception e)
				{
					lastErrorMsg = e.Message;

					if (e.InnerException != null)
					{
						lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
					}
				}
			}

			return false;
		}

		#endregion Save & Hash

		#region Validation

		/// <summary>
		/// Returns true without checking anything when no cache or set name is given, or GetSet
		/// returns null. Otherwise it attaches the schema set to the document and validates it.
		/// Warnings and errors are appended to LastErrorMsg, one per line, but only errors make the
		/// result false.
		/// </summary>
		public bool Validate(K2XmlSchemaCache SchemaCache, bool bForRead, string SchemaSetName)
		{
			lastErrorMsg = string.Empty;

			if (SchemaCache != null && !string.IsNullOrWhiteSpace(SchemaSetName))
			{
				XmlSchemaSet schemas = SchemaCache.GetSet(bForRead, SchemaSetName);

				if (schemas != null)
				{
					ValidationEventHandler eventHandler = null;

					try
					{
						if (m_xmlDocument != null)
						{
							m_xmlDocument.Schemas = schemas;

							// The handler writes static fields, so validations running at the same
							// time from any instance must not interleave their messages.
							lock (m_valLock)
							{
								m_valMessages = null;
								m_valError = false;
								m_valWarning = false;

								eventHandler = new ValidationEventHandler(ValidationHandler);

								m_xmlDocument.Validate(eventHandler);

								if(m_valMessages != null)
								{
									for(int i = 0; i < m_valMessages.Length; i++)
									{
										lastErrorMsg = lastErrorMsg + m_valMessages[i] + "\r\n";
									}
								}

								// Returning inside the lock releases it on exit.
								return !m_valError;
							}
						}
					}
					catch (Exception e)
					{
						lastErrorMsg = e.Message;

						if (e.InnerException != null)
						{
							lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
						}

						return false;
					}
					finally
					{
						eventHandler = null;
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Each event grows the array by one slot and stores the message, and the severity sets the
		/// matching flag.
		/// </summary>
		private static void ValidationHandler(object sender, ValidationEventArgs e)
		{
			if(m_valMessages == null)
			{
				m_valMessages = new string[1];
			}
			else
			{
				Array.Resize(ref m_valMessages, m_valMessages.Length + 1);
			}

			switch(e.Severity)
			{
				case XmlSeverityType.Error:
					m_valMessages[m_valMessages.Length - 1] = e.Message;
					m_valError = true;
					break;
				case XmlSeverityType.Warning:
					m_valMessages[m_valMessages.Length - 1] = e.Message;
					m_valWarning = true;
					break;
			}
		}
        #endregion Validation

        #region General Methods

        /// <summary>
        /// Returns the version read at load time or changed by IncRootVersion; the file gets it
        /// only on Save.
        /// </summary>
        public int GetRootVersion()
		{
			return m_version;
		}

		public void IncRootVersion()
		{
			m_version++;
		}

		public XmlNode RootNode
		{
			get
			{
				if(m_xmlDocument != null)
				{
					return m_xmlDocument.DocumentElement;
				}

				return null;
			}
		}

		/// <summary>
		/// Setting the same node while locked is allowed. Add with SetCurrentNode first sets null,
		/// which throws while a non-null cursor is locked.
		/// </summary>
		public XmlNode CurrentNode
		{
			get
			{
				return m_CurrentNode;
			}
			set
			{
				if (m_CurrentNodeLocked && (m_CurrentNode != value))
				{
					throw new Exception("Currend node is locked!");
				}

				m_CurrentNode = value;
			
			}
		}

		/// <summary>
		/// Builds a slash path from the node up to, but not including, the document node by
		/// inserting each ancestor at the front. For c under b under root a: "/c", then "//c"
		/// becomes "/b/c", then "/a/b/c". A null node gives "/". bLocal picks LocalName over
		/// prefixed Name. Attributes have no ParentNode, so they yield only "/name".
		/// </summary>
		public string Path(XmlNode Node, bool bLocal)
		{
			StringBuilder str = null;
			try
			{
				str = new StringBuilder(100);
				str.Append('/');

				if (Node != null)
				{
					if (bLocal)
					{
						str.Append(Node.LocalName);
					}
					else
					{
						str.Append(Node.Name);
					}

					while (Node.ParentNode != null && Node.ParentNode.NodeType != XmlNodeType.Document)
					{
						Node = Node.ParentNode;
						str.Insert(0, '/');

						if (bLocal)
						{
							str.Insert(1, Node.LocalName);
						}
						else
						{
							str.Insert(1, Node.Name);
						}
					}
				}

				return str.ToString();
			}
			catch (Exception Ex)
			{
				lastErrorMsg = Ex.Message;

				if (Ex.InnerException != null)
				{
					lastErrorMsg = lastErrorMsg + Ex.InnerException.Message + "\r\n";
				}

				return string.Empty;
			}
			finally
			{
				str = null;
			}
		}

		/// <summary>
		/// A non-null TypedValue overrides Value and is formatted in invariant culture: bool as
		/// "True" or "False", DateTime in the "s" pattern yyyy-MM-ddTHH:mm:ss. Setting InnerText
		/// replaces all of the node's children. An empty or null result returns false and leaves
		/// the node as it was, so text cannot be cleared here.
		/// </summary>
		public bool SetText(XmlNode Node, string Value, object TypedValue)
		{
			lastErrorMsg = string.Empty;

			if(m_xmlDocument != null && Node != null)
			{
				if(TypedValue != null)
				{
					if(TypedValue.GetType() == typeof(string))
					{
						Value = (string)TypedValue;
					}
					else if(TypedValue.GetType() == typeof(short))
					{
						Value = ((short)TypedValue).ToString(NumberFormatInfo.InvariantInfo);
					}
					else if(TypedValue.GetType() == typeof(int))
					{
						Value = ((int)TypedValue).ToString(NumberFormatInfo.InvariantInfo);
					}
					else if(TypedValue.GetType() == typeof(double))
					{
						Value = ((double)TypedValue).ToString(NumberFormatInfo.InvariantInfo);
					}
					else if(TypedValue.GetType() == typeof(bool))
					{
						Value = ((bool)TypedValue).ToString();
					}
					else if(TypedValue.GetType() == typeof(DateTime))
					{
						Value = ((DateTime)TypedValue).ToString("s", DateTimeFormatInfo.InvariantInfo);
					}
					else
					{
						lastErrorMsg = "Invalid typed value";

						return false;
					}
				}

				if(!string.IsNullOrEmpty(Value))
				{
					Node.InnerText = Value;

					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Node must not be null; a missing attribute returns an empty string, the same as an empty
		/// value.
		/// </summary>
		public string Attribute(XmlNode Node, string Name)
		{
			if(Node.Attributes != null && Node.Attributes[Name] != null)
			{
				return Node.Attributes[Name].Value;
			}

			return string.Empty;
		}
		/// <summary>
		/// Parse failures give defaults: 0 for short and int, 0.0, false, or the same sentinel
		/// DateTime that SetAttribute treats as empty. short and int parse with the current
		/// culture, while double and DateTime use the invariant one. bool accepts "true" and
		/// "false" in any case, or "1". An unsupported type returns null, as a missing attribute
		/// does.
		/// </summary>
		public object Attribute(XmlNode Node, string Name, Type aType)
		{
			if(Node.Attributes != null && Node.Attributes[Name] != null)
			{
				if(aType == typeof(string))
				{
					return Node.Attributes[Name].Value;
				}
				else if(aType == typeof(short))
				{
					short ival;

					if(short.TryParse(Node.Attributes[Name].Value, out ival))
					{
						return ival;
					}

					return (short)0;
				}
				else if(aType == typeof(int))
				{
					int ival;

					if(int.TryParse(Node.Attributes[Name].Value, out ival))
					{
						return ival;
					}

					return 0;
				}
				else if(aType == typeof(double))
				{
					double dval;

					if(double.TryParse(Node.Attributes[Name].Value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out dval))
					{
						return dval;
					}

					return 0.0;
				}
				else if(aType == typeof(bool))
				{
					bool bval;

					if(bool.TryParse(Node.Attributes[Name].Value, out bval))
					{
						return bval;
					}

					if(Node.Attributes[Name].Value == "1")
					{
						return true;
					}

					return false;
				}
				else if(aType == typeof(DateTime))
				{
					DateTime tval;

					if (DateTime.TryParse(Node.Attributes[Name].Value, DateTimeFormatInfo.InvariantInfo, DateTimeStyles.None, out tval))
					{
						return tval;
					}

					return new DateTime(1799, 12, 31);
				}

				return null;
			}

			return null;
		}
		/// <summary>
		/// For typed values, zero, false, an empty string and the sentinel DateTime count as empty.
		/// When AddEmptyAlso is false, an empty value writes nothing and still returns true, and an
		/// existing attribute keeps its old value; for example, TypedValue (int)0 leaves the node
		/// untouched.
		/// </summary>
		public bool SetAttribute(XmlNode Node, string Name, string Value, bool AddEmptyAlso, object TypedValue)
		{
			lastErrorMsg = string.Empty;

			if(m_xmlDocument != null && Node != null && !string.IsNullOrWhiteSpace(Name))
			{
				bool val_empty = string.IsNullOrEmpty(Value);

				if(TypedValue != null)
				{
					val_empty = false;
					if(TypedValue.GetType() == typeof(string))
					{
						val_empty = string.IsNullOrEmpty((string)TypedValue);
						Value = (string)TypedValue;
					}
					else if(TypedValue.GetType() == typeof(short))
					{
						val_empty = (short)TypedValue == 0;
						Value = ((short)TypedValue).ToString(NumberFormatInfo.InvariantInfo);
					}
					else if(TypedValue.GetType() == typeof(int))
					{
						val_empty = (int)TypedValue == 0;
						Value = ((int)TypedValue).ToString(NumberFormatInfo.InvariantInfo);
					}
					else if(TypedValue.GetType() == typeof(double))
					{
						val_empty = (double)TypedValue == 0.0;
						Value = ((double)TypedValue).ToString(NumberFormatInfo.InvariantInfo);
					}
					else if(TypedValue.GetType() == typeof(bool))
					{
						val_empty = (bool)TypedValue == false;
						Value = ((bool)TypedValue).ToString();
					}
					else if(TypedValue.GetType() == typeof(DateTime))
					{
						val_empty = (DateTime)TypedValue == new DateTime(1799, 12, 31);
						Value = ((DateTime)TypedValue).ToString("s", DateTimeFormatInfo.InvariantInfo);
					}
					else
					{
						lastErrorMsg = "Invalid typed value";

						return false;
					}
				}

				if(!AddEmptyAlso & val_empty)
				{
					return true;
				}

				try
				{
					if (Node.Attributes == null)
					{
						lastErrorMsg = "Attributes is null";
						return false;
					}
					else
					{
						if (Node.Attributes[Name] == null)
						{
							Node.Attributes.Append(m_xmlDocument.CreateAttribute(Name));
						}

						Node.Attributes[Name].Value = Value;

						return true;
					}
				}
				catch(Exception e)
				{
					lastErrorMsg = e.Message;

					if(e.InnerException != null)
					{
						lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
					}
				}
			}

			return false;
		}
		/// <summary>
		/// SetCurrentNode clears the cursor first, so after any failure it stays null. The prefix
		/// and URI choose among the three CreateElement overloads. The new element is returned, or
		/// null if the insert fails or Before/After finds no parent.
		/// </summary>
		public XmlNode Add(
			XmlNode RefNode,
			string NodeName,
			string NodePrefix,
			string NodeURI,
			bool SetCurrentNode,
			InsertPosition Position)
		{
			if(SetCurrentNode)
			{
				CurrentNode = null;
			}

			if(m_xmlDocument != null && RefNode != null && !string.IsNullOrWhiteSpace(NodeName))
			{
				XmlElement aNode = null;

				if(string.IsNullOrWhiteSpace(NodePrefix) && string.IsNullOrWhiteSpace(NodeURI))
				{
					aNode = m_xmlDocument.CreateElement(NodeName);
				}
				else if(string.IsNullOrWhiteSpace(NodePrefix))
				{
					aNode = m_xmlDocument.CreateElement(NodeName, NodeURI);
				}
				else
				{
					aNode = m_xmlDocument.CreateElement(NodePrefix, NodeName, NodeURI);
				}

				if(aNode != null)
				{
					switch(Position)
					{
						case InsertPosition.ChildAtBegin:
                            if (RefNode.PrependChild(aNode) == null)
                            {
                                return null;
                            }
                            break;
						case InsertPosition.ChildAtEnd:
                            if (RefNode.AppendChild(aNode) == null)
                            {
                                return null;
                            }
                            break;
						case InsertPosition.Before:
							if (RefNode.ParentNode == null || RefNode.ParentNode.InsertBefore(aNode, RefNode) == null)
							{
								aNode = null;

								return null;
							}
							break;
						case InsertPosition.After:
							if(RefNode.ParentNode == null || RefNode.ParentNode.InsertAfter(aNode, RefNode) == null)
							{
								aNode = null;

								return null;
							}
							break;
						default:
							aNode = null;

							return null;
					}

					if(SetCurrentNode)
					{
						CurrentNode = aNode;
					}

					return aNode;
				}
			}

			return null;
		}

		/// <summary>
		/// The fragment is parsed in this document's context and can hold several top-level nodes,
		/// which are all inserted; malformed markup is caught and reported through LastErrorMsg.
		/// Before and After without a parent break out and return false.
		/// </summary>
		public bool Add(
			XmlNode RefNode,
			string Fragment,
			InsertPosition Position)
		{
			lastErrorMsg = string.Empty;

			if (m_xmlDocument != null && RefNode != null && !string.IsNullOrWhiteSpace(Fragment))
			{
				try
				{
					XmlDocumentFragment aNode = m_xmlDocument.CreateDocumentFragment();

					aNode.InnerXml = Fragment;

					switch (Position)
					{
						case InsertPosition.ChildAtBegin:
							return RefNode.PrependChild(aNode) != null;
						case InsertPosition.ChildAtEnd:
							return RefNode.AppendChild(aNode) != null;
						case InsertPosition.Before:
							if (RefNode.ParentNode != null)
							{
								return RefNode.ParentNode.InsertBefore(aNode, RefNode) != null;
							}
							else
							{
								aNode = null;
							}
							break;
						case InsertPosition.After:
							if (RefNode.ParentNode != null)
							{
								return RefNode.ParentNode.InsertAfter(aNode, RefNode) != null;
							}
							else
							{
								aNode = null;
							}
							break;
						default:
							aNode = null;
							return false;
					}
				}
				catch (Exception e)
				{
					lastErrorMsg = e.Message;

					if (e.InnerException != null)
					{
						lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
					}
				}
			}

			return false;
		}

		/// <summary>
		/// Appends after any existing content rather than replacing it.
		/// </summary>
		public bool AddCDATA(XmlNode Node, string Value)
		{
			if(m_xmlDocument != null && Node != null)
			{
				return Node.AppendChild(m_xmlDocument.CreateCDataSection(Value)) != null;
			}

			return false;
		}

		/// <summary>
		/// Non-element children cast to null and end the recursion, so only elements are visited;
		/// missing attributes are ignored.
		/// </summary>
		private void PurgeAttribute(XmlElement Element, string AttributeName)
		{
			if (Element != null)
			{
				Element.RemoveAttribute(AttributeName);

				foreach(XmlNode childNode in Element.ChildNodes)
				{
					PurgeAttribute(childNode as XmlElement, AttributeName);
				}
			}
		}

		public void PurgeAttribute(string AttributeName)
		{
			if (m_xmlDocument != null && m_xmlDocument.DocumentElement != null)
			{
				PurgeAttribute(m_xmlDocument.DocumentElement, AttributeName);
			}
		}
		#endregion General Methods

		#region Selected Node List Methods

		public void ResetNodeLists()
		{
			m_selectedNodeList.Clear();
		}

		public void ResetNodeList(string Key)
		{
			m_selectedNodeList.Remove(Key);
		}

		/// <summary>
		/// Builds a namespace manager from the root's xmlns declarations, then maps RefNode's own
		/// prefix, or XmlDefaultURI, to RefNode's namespace, then applies the extra prefix/URI
		/// pairs, each step overriding earlier ones. It then runs the XPath from RefNode, which
		/// defaults to the root.
		/// </summary>
		public XmlNodeList Select(
			XmlNode RefNode,
			string XPath,
			string[][] AddPrefixesAndURIs,
			string NodeListKey)
		{
			lastErrorMsg = string.Empty;

			if(m_xmlDocument != null)
			{
				StringBuilder str = null;
				XmlNamespaceManager nsmgr = null;

				try
				{
					str = new StringBuilder(500);
					nsmgr = new XmlNamespaceManager(m_xmlDocument.NameTable != null ? m_xmlDocument.NameTable : new NameTable());

					// On an empty document DocumentElement is null, so the exception lands in the
					// catch and the method returns null with the message set.
					if (m_xmlDocument.DocumentElement.Attributes != null)
					{
						foreach (XmlAttribute aAtt in m_xmlDocument.DocumentElement.Attributes)
						{
							if ((!string.IsNullOrWhiteSpace(aAtt.Prefix) && aAtt.Prefix == "xmlns") || (string.IsNullOrWhiteSpace(aAtt.Prefix) && aAtt.LocalName == "xmlns"))
							{
								// A default declaration has LocalName "xmlns" and is registered
								// under XmlDefaultURI; xmlns:a="urn:x" is registered under "a".
								string key = aAtt.LocalName == "xmlns" ? m_DefaultURIPrefix : aAtt.LocalName;
								string uri = nsmgr.LookupNamespace(key);
								// An existing mapping is replaced only when its URI differs; an
								// identical one is left as it is.
								if (uri != null && uri != aAtt.Value)
								{
									nsmgr.RemoveNamespace(key, uri);
									str.AppendLine("-" + key + " " + uri);
								}

								if (uri != aAtt.Value)
								{
									nsmgr.AddNamespace(key, aAtt.Value);
									str.AppendLine("+" + key + " " + aAtt.Value);
								}
							}
							else
							{
								str.AppendLine("attribute " + (aAtt.Prefix != null ? aAtt.Prefix : "null") + ":" + aAtt.LocalName);
							}
						}
					}

					if (RefNode == null)
					{
						RefNode = m_xmlDocument.DocumentElement;
					}

					// If RefNode has no prefix and is in namespace "urn:a", XmlDefaultURI maps to
					// "urn:a", so relative paths from it use "XmlDefaultURI:" for its namespaced
					// children.
					string prefix = RefNode.Prefix;
					if (string.IsNullOrWhiteSpace(prefix))
					{
						prefix = m_DefaultURIPrefix;
					}

					string localUri = nsmgr.LookupNamespace(prefix);
					if (localUri != null && localUri != RefNode.NamespaceURI)
					{
						nsmgr.RemoveNamespace(prefix, localUri);
						str.AppendLine("-" + prefix + " " + localUri);
					}

					if (localUri != RefNode.NamespaceURI)
					{
						nsmgr.AddNamespace(prefix, RefNode.NamespaceURI);
						str.AppendLine("+" + prefix + " " + RefNode.NamespaceURI);
					}

					if (AddPrefixesAndURIs != null)
					{
						foreach (string[] prefixAndURI in AddPrefixesAndURIs)
						{
							// Only pairs of exactly two strings count, and a pair with both
							// entries blank is skipped.
							if (prefixAndURI.Length == 2)
							{
								if (!string.IsNullOrWhiteSpace(prefixAndURI[0]) || !string.IsNullOrWhiteSpace(prefixAndURI[1]))
								{
									prefix = prefixAndURI[0];
									localUri = nsmgr.LookupNamespace(prefix);
									if (localUri != null && localUri != prefixAndURI[1])
									{
										nsmgr.RemoveNamespace(prefix, localUri);
										str.AppendLine("-" + prefix + " " + localUri);
									}

									if (localUri != prefixAndURI[1])
									{
										nsmgr.AddNamespace(prefix, prefixAndURI[1]);
										str.AppendLine("+" + prefix + " " + prefixAndURI[1]);
									}
								}
							}
						}
					}

					XmlNodeList result = RefNode.SelectNodes(XPath, nsmgr);

					// An empty result becomes null, so callers need only a null check.
					if (result == null || result.Count < 1)
					{
						result = null;
					}

					// A previous list under the same key is dropped even when the new result is
					// empty, so an empty selection leaves the key absent.
					if(!string.IsNullOrWhiteSpace(NodeListKey))
					{
						if(m_selectedNodeList.ContainsKey(NodeListKey))
						{
							m_selectedNodeList[NodeListKey] = null;
						}

						m_selectedNodeList.Remove(NodeListKey);

						if(result != null)
						{
							K2XmlNodeList nodeList = new K2XmlNodeList(ref result);
							m_selectedNodeList.Add(NodeListKey, nodeList);
						}
					}

					return result;
				}
				catch (Exception e)
				{
					lastErrorMsg = e.Message;

					if (e.InnerException != null)
					{
						lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
					}

					return null;
				}
				finally
				{
					str = null;
					nsmgr = null;
				}
			}

			return null;
		}

		/// <summary>
		/// Moves the stored cursor to NodeNo and returns that node; a negative or out-of-range
		/// index or an unknown key returns null and leaves the cursor unchanged.
		/// </summary>
		public XmlNode SelectNth(string NodeListKey, int NodeNo)
		{
			K2XmlNodeList nodeList;

			if(NodeNo >= 0)
			{
				if(m_selectedNodeList.TryGetValue(NodeListKey, out nodeList))
				{
					if(nodeList.m_NodeList.Count > NodeNo)
					{
						nodeList.m_CurrentNode = NodeNo;

						return nodeList.m_NodeList[NodeNo];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// With three nodes and the cursor at 0, successive calls return indices 1 and 2, then
		/// null, and the cursor stays on the last node.
		/// </summary>
		public XmlNode SelectNext(string NodeListKey)
		{
			K2XmlNodeList nodeList;

			if(m_selectedNodeList.TryGetValue(NodeListKey, out nodeList))
			{
				if(nodeList.m_CurrentNode >= 0 && nodeList.m_NodeList.Count > (nodeList.m_CurrentNode + 1))
				{
					nodeList.m_CurrentNode += 1;

					return nodeList.m_NodeList[(nodeList.m_CurrentNode)];
				}
			}

			return null;
		}

		/// <summary>
		/// Resets the cursor to 0, so Node then returns the first node and SelectNext the second.
		/// </summary>
		public XmlNodeList NodeList(string NodeListKey)
		{
			K2XmlNodeList nodeList;

			if(m_selectedNodeList.TryGetValue(NodeListKey, out nodeList))
			{
				nodeList.m_CurrentNode = 0;

				return nodeList.m_NodeList;
			}

			return null;
		}

		/// <summary>
		/// Returns the node at the cursor without moving it.
		/// </summary>
		public XmlNode Node(string NodeListKey)
		{
			K2XmlNodeList nodeList;

			if(m_selectedNodeList.TryGetValue(NodeListKey, out nodeList))
			{
				if (nodeList.m_CurrentNode >= 0)
				{
					if (nodeList.m_NodeList.Count > nodeList.m_CurrentNode)
					{
						return nodeList.m_NodeList[(nodeList.m_CurrentNode)];
					}
				}
			}

			return null;
		}
		#endregion Selected Node List Methods

		#region Current Node Methods

		public void LockCurrentNode()
		{
			m_CurrentNodeLocked = true;
		}

		public void UnlockCurrentNode()
		{
			m_CurrentNodeLocked = false;
		}

		/// <summary>
		/// From the root this moves to the document node, which IsCurrentNodeRootParent detects;
		/// from the document node it returns false, because its ParentNode is null.
		/// </summary>
		public bool MoveCurrentNodeToParent()
		{
			if(CurrentNode != null && CurrentNode.ParentNode != null)
			{
				CurrentNode = CurrentNode.ParentNode;

				return true;
			}

			return false;
		}

		public bool IsCurrentNodeRootParent()
		{
			if(CurrentNode != null)
			{
				if (m_xmlDocument != null && m_xmlDocument.DocumentElement != null)
				{
					return (CurrentNode == m_xmlDocument.DocumentElement.ParentNode);
				}
			}

			return false;
		}
		#endregion Current Node Methods

		#region Attribute Crud

		/// <summary>
		/// Copies the value to the new name, overwriting it if present and otherwise appending a
		/// new attribute at the end, then removes the old one; a missing old attribute changes
		/// nothing.
		/// </summary>
		public void RenameAttribute(XmlNode Node, string OldAttributeName, string NewAttributeName)
		{
			lastErrorMsg = string.Empty;

			if (Node != null && !string.IsNullOrWhiteSpace(OldAttributeName) && !string.IsNullOrWhiteSpace(NewAttributeName))
			{
				try
				{
					if (Node.Attributes == null)
					{
						lastErrorMsg = "Attributes is null";
					}
					else
					{
						if (Node.Attributes[OldAttributeName] != null)
						{
							if (Node.Attributes[NewAttributeName] == null)
							{
								Node.Attributes.Append(m_xmlDocument.CreateAttribute(NewAttributeName));
							}

							Node.Attributes[NewAttributeName].Value = Node.Attributes[OldAttributeName].Value;
							Node.Attributes.Remove(Node.Attributes[OldAttributeName]);
						}
					}
				}
				catch (Exception e)
				{
					lastErrorMsg = e.Message;

					if (e.InnerException != null)
					{
						lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
					}
				}
			}
		}

		public void RemoveAttribute(XmlNode Node, string OldAttributeName)
		{
			lastErrorMsg = string.Empty;

			if (Node != null && !string.IsNullOrWhiteSpace(OldAttributeName))
			{
				try
				{
					if (Node.Attributes == null)
					{
						lastErrorMsg = "Attributes is null";
					}
					else
					{
						if (Node.Attributes[OldAttributeName] != null)
						{
							Node.Attributes.Remove(Node.Attributes[OldAttributeName]);
						}
					}
				}
				catch (Exception e)
				{
					lastErrorMsg = e.Message;

					if (e.InnerException != null)
					{
						lastErrorMsg = lastErrorMsg + e.InnerException.Message + "\r\n";
					}

					return;
				}
			}
		}
		#endregion Attribute Crud

		#region BASE64 Tools

		/// <summary>
		/// Encodes the UTF-8 bytes of the text, so "abc" gives "YWJj"; Base64Decode reverses this
		/// and throws on input that is not valid Base64.
		/// </summary>
		public static string Base64Encode(string plainText)
		{
			var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
			return System.Convert.ToBase64String(plainTextBytes);
		}

		public static string Base64Decode(string base64EncodedData)
		{
			var base64EncodedBytes = System.Convert.FromBase64String(base64EncodedData);
			return System.Text.Encoding.UTF8.GetString(base64EncodedBytes);
		}
		#endregion
	}
}

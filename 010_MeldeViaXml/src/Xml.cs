using System;
using System.IO;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Xml.Xsl;

namespace MeldeVia.Xml
{
    // cache class for keeping a list of XmlSchemaSets by some identifier
    public class K2XmlSchemaCache
    {
        /// <summary>
        /// m_Names and m_Sets are parallel arrays and stay the same length, and the name at index i
        /// keys the set at index i.
        /// </summary>
        string[] m_Names;
        XmlSchemaSet[] m_Sets;
        public string LastErrorMsg { get { return lastErrorMsg; } }
        protected string lastErrorMsg = string.Empty;

        public K2XmlSchemaCache()
        {
        }
        ~K2XmlSchemaCache()
        {
            if (m_Names != null)
            {
                for (int i = 0; i < m_Names.Length; i++)
                    m_Names[i] = null;
                m_Names = null;
            }
            if (m_Sets != null)
            {
                for (int i = 0; i < m_Sets.Length; i++)
                    m_Sets[i] = null;
                m_Sets = null;
            }
        }

        /// <summary>
        /// <para>Gets the specified set from the cache.</para>
        /// </summary>
        /// <returns>
        /// <para>Returns the set if it exists; otherwise returns null.</para>
        /// </returns>
        public XmlSchemaSet GetSet(bool bForRead, string SetName)
        {
            if (m_Sets != null)
                for (int i = 0; i < m_Sets.Length; i++)
                    if (m_Names[i] == (bForRead ? "§xRead§" : "§xWrite§") + SetName)
                        return m_Sets[i];
            return null;
        }
        /// <summary>
        /// <para>Adds the schema to the specified set; or creates a new set to add the schema to, if the set does not already exist.</para>
        /// </summary>
        /// <returns>
        /// <para>Returns true if the operation was successful; otherwise returns false, and sets the LastErrorMsg.</para>
        /// </returns>
        public bool AddSchema(bool bForRead, string SetName, string TargetNamespace, string SchemaURI)
        {
            // Cleared on every call, so LastErrorMsg only describes the latest AddSchema.
            lastErrorMsg = string.Empty;
            // A blank or null set name, namespace or URI returns false with LastErrorMsg empty and
            // the cache unchanged.
            if ((!String.IsNullOrWhiteSpace(SetName)) && (!String.IsNullOrWhiteSpace(TargetNamespace)) && (!String.IsNullOrWhiteSpace(SchemaURI)))
            {
                XmlSchemaSet xSet = null;
                if (m_Sets == null)
                {
                    m_Names = new string[1];
                    m_Names[0] = (bForRead ? "§xRead§" : "§xWrite§") + SetName;
                    m_Sets = new XmlSchemaSet[1];
                    xSet = new XmlSchemaSet();
                    m_Sets[0] = xSet;
                }
                else
                {
                    // The loop ends at the first matching key, so a name is never added twice and
                    // the existing set gets the new schema.
                    for (int i = 0; ((i < m_Sets.Length) && (xSet == null)); i++)
                        if (m_Names[i] == (bForRead ? "§xRead§" : "§xWrite§") + SetName)
                            xSet = m_Sets[i];
                    if (xSet == null)
                    {
                        // Each array grows by one slot per new set, and both are resized together
                        // to keep the indexes aligned.
                        Array.Resize(ref m_Names, m_Names.Length + 1);
                        m_Names[m_Names.Length - 1] = (bForRead ? "§xRead§" : "§xWrite§") + SetName;
                        Array.Resize(ref m_Sets, m_Sets.Length + 1);
                        xSet = new XmlSchemaSet();
                        m_Sets[m_Sets.Length - 1] = xSet;
                    }
                }

                if (xSet != null)
                {
                    try
                    {
                        // Nothing disposes the reader created here, and a null result from Add is
                        // reported as false with LastErrorMsg left empty. DTDs are ignored rather
                        // than prohibited, so a schema with a DOCTYPE still loads instead of
                        // throwing.
                        return (xSet.Add(TargetNamespace, XmlReader.Create(SchemaURI, new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore })) != null);
                    }
                    catch (Exception ex)
                    {
                        // The message ends with CRLF, and the inner exception's message, when
                        // present, goes on its own line.
                        lastErrorMsg = ex.Message + "\r\n";
                        if (ex.InnerException != null)
                            lastErrorMsg += ex.InnerException.Message + "\r\n";
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// <para>Check whether the given schema set already exists in the cache.</para>
        /// </summary>
        public bool HasSet(bool bForRead, string SetName)
        {
            if (m_Sets != null)
                for (int i = 0; i < m_Sets.Length; i++)
                    if (m_Names[i] == (bForRead ? "§xRead§" : "§xWrite§") + SetName)
                        return true;
            return false;
        }
    }

    /// <summary>
    /// <para>This class provides storage for an XmlNodeList and stores the latest-accessed zero-based node number.</para>
    /// </summary>
    public class K2XmlNodeList
    {
        internal XmlNodeList m_NodeList;
        /// <summary>
        /// Not set by the constructor, so it starts at zero.
        /// </summary>
        internal int m_CurrentNode;

        public K2XmlNodeList(ref XmlNodeList NodeList)
        {
            m_NodeList = NodeList;
        }
    }
}

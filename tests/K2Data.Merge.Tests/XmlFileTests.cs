/*
 * Exercises K2XmlFile: loading, XPath selection, typed attribute reads and writes, saving, hash
 * checks and schema validation. The tests run with the current culture switched to one that uses a
 * decimal comma. The constructor sets that culture and Dispose restores the saved one, so a number
 * or date format that depended on culture would break the typed round trip. The first test loads,
 * edits, saves, reloads and validates a namespaced document. The second shows how a required hash
 * that is missing or does not match marks the file invalid, and when its content is kept.
 */
using System.Globalization;
using System.Xml;
using MeldeVia.Xml;
using Xunit;

namespace K2Data.Merge.Tests
{
    public class XmlFileTests : IDisposable
    {
        /// <summary>
        /// The root declares a default namespace, so the selections below use the XmlDefaultURI
        /// prefix.
        /// </summary>
        const string Xml = "<Config xmlns=\"urn:k2test\" version=\"2\"><Item name=\"a\" price=\"1.5\" date=\"2024-03-01T10:00:00\" /><Item name=\"b\" price=\"2\" /></Config>";
        /// <summary>
        /// Schema for that namespace. price is typed double, so a non-numeric value fails
        /// validation.
        /// </summary>
        const string Xsd = @"<xs:schema xmlns:xs=""http://www.w3.org/2001/XMLSchema"" targetNamespace=""urn:k2test"" xmlns=""urn:k2test"" elementFormDefault=""qualified"">
  <xs:element name=""Config""><xs:complexType><xs:sequence>
    <xs:element name=""Item"" maxOccurs=""unbounded""><xs:complexType>
      <xs:attribute name=""name"" type=""xs:string"" use=""required"" />
      <xs:attribute name=""price"" type=""xs:double"" />
      <xs:attribute name=""date"" type=""xs:dateTime"" />
    </xs:complexType></xs:element>
  </xs:sequence><xs:attribute name=""version"" type=""xs:int"" /></xs:complexType></xs:element>
</xs:schema>";

        readonly string m_Dir = Directory.CreateTempSubdirectory("k2xml").FullName;
        /// <summary>
        /// Culture captured before the constructor changes it, so that Dispose can put it back.
        /// </summary>
        readonly CultureInfo m_Culture = CultureInfo.CurrentCulture;

        public XmlFileTests() { CultureInfo.CurrentCulture = new CultureInfo("it-IT"); }   // decimal comma

        public void Dispose()
        {
            CultureInfo.CurrentCulture = m_Culture;
            Directory.Delete(m_Dir, true);
        }

        [Fact]
        public void Load_select_typed_get_set_save_and_validate()
        {
            string path = Path.Combine(m_Dir, "config.xml");
            File.WriteAllText(path, Xml);
            bool invalid;
            K2XmlFile xml = new K2XmlFile(path, null, false, out invalid, false);
            Assert.False(invalid);
            Assert.Equal(2, xml.GetRootVersion());

            // The selection is stored under the name items, and SelectNth then reads from it by
            // index.
            XmlNodeList items = xml.Select(null, "XmlDefaultURI:Item", null, "items");
            Assert.Equal(2, items.Count);
            XmlNode a = xml.SelectNth("items", 0);
            Assert.Equal("a", xml.Attribute(a, "name"));
            Assert.Equal(1.5, xml.Attribute(a, "price", typeof(double)));        // written invariant, read invariant
            Assert.Equal(new DateTime(2024, 3, 1, 10, 0, 0), xml.Attribute(a, "date", typeof(DateTime)));

            // Typed values are written in invariant form. 2.25 is therefore stored with a dot even
            // under the decimal-comma culture, as the raw string read after reloading confirms.
            Assert.True(xml.SetAttribute(a, "price", null, false, 2.25));
            Assert.True(xml.SetAttribute(a, "date", null, false, new DateTime(2025, 12, 31, 23, 59, 0)));
            string saved = Path.Combine(m_Dir, "out", "config.xml"), hash;
            // Save writes into an out folder that does not exist yet, and it also returns a hash
            // through the out argument.
            Assert.True(xml.Save(saved, null, null, false, out hash, true), xml.LastErrorMsg);

            // This overload loads the document from its text content rather than from a path.
            K2XmlFile reread = new K2XmlFile(File.ReadAllText(saved), false, out invalid, false);
            XmlNode a2 = reread.Select(null, "XmlDefaultURI:Item[@name='a']", null, null)[0];
            Assert.Equal("2.25", reread.Attribute(a2, "price"));
            Assert.Equal(2.25, reread.Attribute(a2, "price", typeof(double)));
            Assert.Equal(new DateTime(2025, 12, 31, 23, 59, 0), reread.Attribute(a2, "date", typeof(DateTime)));

            string xsd = Path.Combine(m_Dir, "config.xsd");
            File.WriteAllText(xsd, Xsd);
            K2XmlSchemaCache cache = new K2XmlSchemaCache();
            // The cache stores the schema under a name and target namespace, and Validate names
            // the cache entry to use.
            Assert.True(cache.AddSchema(true, "config", "urn:k2test", xsd), cache.LastErrorMsg);
            Assert.True(reread.Validate(cache, true, "config"), reread.LastErrorMsg);
            // Setting a raw string puts abc into a double-typed attribute, so validation fails and
            // the message names price.
            reread.SetAttribute(a2, "price", "abc", false, null);
            Assert.False(reread.Validate(cache, true, "config"));
            Assert.Contains("price", reread.LastErrorMsg);
        }

        [Fact]
        public void A_required_hash_that_is_wrong_or_missing_marks_the_file_invalid()
        {
            bool invalid;
            // A CDATA section appended at the end of the root carries text that does not match the
            // document's hash.
            K2XmlFile wrong = new K2XmlFile(Xml.Replace("</Config>", "<![CDATA[bm90IHRoZSBoYXNo]]></Config>"), true, out invalid, false);
            Assert.True(invalid);
            Assert.Null(wrong.CurrentNode);                                    // content dropped

            // With the last argument true, the content of an invalid file is kept instead of
            // dropped.
            K2XmlFile kept = new K2XmlFile(Xml, true, out invalid, true);      // no hash at all, kept on request
            Assert.True(invalid);
            Assert.Equal("Config", kept.CurrentNode.LocalName);

            // a file whose own hash does not match is not loaded
            string path = Path.Combine(m_Dir, "config.xml");
            File.WriteAllText(path, Xml);
            // The path overload is given an expected hash that does not match, so the content is
            // dropped.
            K2XmlFile file = new K2XmlFile(path, "00", false, out invalid, false);
            Assert.True(invalid);
            Assert.Null(file.CurrentNode);

            // the hash key is a placeholder: adding a hash fails
            string hash;
            Assert.False(kept.Save(Path.Combine(m_Dir, "hashed.xml"), null, null, true, out hash, false));
        }
    }
}

/*
 * Extracts the text of the first element named d:ApplicationConnectionId from an XML string with a
 * forward-only reader.
 */
using System.Xml;
using System.IO;

namespace VELTEZA
{
    class Parser
    {
        private static string _xmlData;

        public Parser(string xmlData)
        {
            _xmlData = xmlData;
        }

        /// <summary>
        /// The parameter hides the static field of the same name, so only the argument is read; the
        /// element name must match including its d: prefix.
        /// </summary>
        public static string getConnectionId(string _xmlData)
        {
            using (XmlReader reader = XmlReader.Create(new StringReader(_xmlData)))
            {
                // The result of ReadToFollowing is not checked; if the element is absent the
                // reader ends up at end of input and the following read throws instead of
                // returning a value.
                reader.ReadToFollowing("d:ApplicationConnectionId");
                return reader.ReadElementContentAsString();
            }

        }
    }
}

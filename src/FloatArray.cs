/*
 * Writes sixteen floats to XML as semicolon-terminated text and parses them back. Both sides use
 * the invariant culture, so the decimal separator is a period whatever the machine's locale.
 * ReadXml needs all sixteen terminators: a missing one makes IndexOf return -1 and Substring
 * throw.
 */
using System;
using System.Globalization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BACnet
{
    public class FloatArray : IXmlSerializable
    {
        public float[] Value;

        public FloatArray()
        {
            Value = new float[16];
        }

        public void WriteXml(XmlWriter writer)
        {
            for (int i = 0; i < 16; i++)
            {
                writer.WriteString(Value[i].ToString(CultureInfo.InvariantCulture) + ";");
            }
        }

        public void ReadXml(XmlReader reader)
        {
            string s = reader.ReadElementContentAsString();

            for (int i = 0; i < 16; i++)
            {
                int n = s.IndexOf(';');
                Value[i] = Single.Parse(s.Substring(0, n), CultureInfo.InvariantCulture);
                s = s.Substring(n + 1);
            }
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }
    }
}

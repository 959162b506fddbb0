/*
 * Writes sixteen integers to XML as semicolon-terminated text, such as "0;12;-3;", and parses them
 * back in the same order. ReadXml needs all sixteen terminators: with fewer, IndexOf returns -1
 * and Substring throws.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BACnet
{
    public class IntArray : IXmlSerializable
    {
        public int[] Value;

        public IntArray()
        {
            Value = new int[16];
        }

        public void WriteXml(XmlWriter writer)
        {
            for (int i = 0; i < 16; i++)
            {
                writer.WriteString(Value[i] + ";");
            }
        }

        public void ReadXml(XmlReader reader)
        {
            string s = reader.ReadElementContentAsString();

            for (int i = 0; i < 16; i++)
            {
                int n = s.IndexOf(';');
                Value[i] = Int32.Parse(s.Substring(0, n));
                s = s.Substring(n + 1);
            }
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }
    }
}

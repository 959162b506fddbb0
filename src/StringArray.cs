/*
 * Writes a string array of any length to XML as semicolon-terminated entries and parses it back,
 * sizing the array from the number of semicolons. A null array writes nothing. Null entries are
 * written as ";" and come back as empty strings, text after the last semicolon is dropped, and an
 * entry containing a semicolon splits into two.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace BACnet
{
    public class StringArray : IXmlSerializable
    {
        public string[] Value;

        public StringArray()
        {
            Value = null;
        }

        public StringArray(byte no)
        {
            Value = new string[no];
        }

        public void WriteXml(XmlWriter writer)
        {
            for (int i = 0; Value != null && i < Value.Length; i++)
            {
                writer.WriteString(Value[i] + ";");
            }
        }

        public void ReadXml(XmlReader reader)
        {
            string s = reader.ReadElementContentAsString();
            int l = 0, n = 0, m = 0;

            // The first pass only counts semicolons, so "a;b;" gives two entries and empty content
            // gives an empty array rather than null.
            do
            {
                m = s.IndexOf(';', n);
                if (m >= 0)
                {
                    n = m + 1;
                    l++;
                }
            } while (m >= 0);

            Value = new string[l];

            for (int i = 0; i < l; i++)
            {
                m = s.IndexOf(';');
                Value[i] = s.Substring(0, m);
                s = s.Substring(m + 1);
            }
        }

        public XmlSchema GetSchema()
        {
            return (null);
        }
    }
}

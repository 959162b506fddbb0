/*
 * Base class for object types: it owns one row in the static Object table, registers itself with
 * its device, encodes read and write values and decodes read results into that row. A read round
 * trip goes through EncodeReadAllProperties or EncodeReadRefreshProperties into a caller's buffer,
 * then DecodeReadAllProperties on the answer. Each virtual method can be overridden, and
 * subclasses must supply GetObjectData and PresentValueFormat.
 */
using System;

namespace BACnet
{
    /// <summary>
    /// Base of the BACnet object classes: the object's row, its device, and the properties
    /// that every object has (object name and description)
    /// </summary>
    public abstract class BACnetObject
    {
        /// <summary>every object's row</summary>
        public static BACnetDataSet.ObjectDataTable ObjectTable = new BACnetDataSet.ObjectDataTable();
        /// <summary>
        /// Set once by a constructor; it lives in the static ObjectTable unless the second
        /// constructor was given a row from elsewhere.
        /// </summary>
        public BACnetDataSet.ObjectRow obj_data;
        public BACnetDevice device;
        /// <summary>true until an answer to the read-all request has been decoded</summary>
        public bool UpdateAllNeeded = true;

        /// <summary>
        /// The row is filled and added to ObjectTable before the object joins dev.Objects, so with
        /// a null dev the NullReferenceException comes after the row is already in the table.
        /// </summary>
        protected BACnetObject(BACNET_OBJECT_TYPE type, uint inst, BACnetDevice dev)
        {
            obj_data = ObjectTable.NewObjectRow();
            obj_data.Type = (ushort)type;
            obj_data.Instance = inst;
            ObjectTable.AddObjectRow(obj_data);
            device = dev;
            dev.Objects.Add(this);
        }

        /// <summary>
        /// Wraps an existing row without adding it to ObjectTable.
        /// </summary>
        protected BACnetObject(BACnetDataSet.ObjectRow or, BACnetDevice dev)
        {
            obj_data = or;
            device = dev;
            dev.Objects.Add(this);
        }

        public virtual unsafe int EncodeReadAllProperties(ref byte[] BIPbuff, int index)
        {
            fixed (byte* buff = BIPbuff)
            {
                // Context tag 0 carries each property identifier, so the list is object name, then
                // description; index returns advanced past both items.
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OBJECT_NAME);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_DESCRIPTION);
            }
            return index;
        }

        /// <summary>
        /// Adds nothing: the refresh list is empty, and index comes back unchanged.
        /// </summary>
        public virtual int EncodeReadRefreshProperties(ref byte[] BIPbuff, int index)
        {
            return index;
        }

        /// <summary>
        /// Decodes the one result at index ([2] property identifier, optional [3] array index,
        /// opening [4], value): object name and description into obj_data, any other value skipped.
        /// Returns the index of the result's closing [4].
        /// </summary>
        public virtual unsafe int DecodeReadAllProperties(byte[] BIPbuff, int index)
        {
            fixed (byte* buff = BIPbuff)
            {
                uint prop_id, len_value;
                byte tag_number;
                // Reads the [2] property identifier; prop_id then decides which field, if any,
                // receives the value.
                index += Bacdcode.decode_context_enumerated(&buff[index], 2, &prop_id);
                // The [3] array index is optional: a positive return means it was present and is
                // skipped; otherwise index stays put.
                int len = Bacdcode.decode_context_enumerated(&buff[index], 3, &len_value);
                if (len > 0)
                    index += len;
                index++;    // opening [4]

                // Reads the value's tag without moving index; len is the header length and
                // len_value the content length.
                len = Bacdcode.decode_tag_number_and_value(&buff[index], &tag_number, &len_value);
                if ((prop_id == (uint)BACNET_PROPERTY_ID.PROP_OBJECT_NAME || prop_id == (uint)BACNET_PROPERTY_ID.PROP_DESCRIPTION)
                    && tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING && len_value > 0)
                {
                    char[] char_str = new char[len_value];
                    fixed (char* c = char_str)
                    {
                        index += len + Bacdcode.decode_character_string(&buff[index + len], len_value, c);
                    }
                    // Keeps the first len_value - 1 characters, so a len_value of 6 yields a
                    // five-character text.
                    string text = new string(char_str, 0, (int)len_value - 1);
                    if (prop_id == (uint)BACNET_PROPERTY_ID.PROP_OBJECT_NAME)
                        obj_data.Name = text;
                    else
                        obj_data.Description = text;
                }

                // skip any other value up to its own closing [4]
                int depth = 0;
                // If a string was taken, index already sits on the closing [4] and the loop ends
                // at once. Otherwise depth tracks nested opening and closing tags, so only the
                // closing [4] at depth 0 stops it; for three state texts, each string's header and
                // content are skipped in turn.
                while (depth > 0 || !Bacdcode.decode_is_closing_tag_number(&buff[index], 4))
                {
                    bool opening = Bacdcode.decode_is_opening_tag(&buff[index]);
                    bool closing = Bacdcode.decode_is_closing_tag(&buff[index]);
                    bool boolean = (buff[index] & 0xF8) == 0x10;    // application boolean: the value is in the tag
                    // Opening and closing tags carry no content, and a boolean's value sits in the
                    // tag itself, so only other tags also skip len_value bytes.
                    index += Bacdcode.decode_tag_number_and_value(&buff[index], &tag_number, &len_value);
                    if (opening)
                        depth++;
                    else if (closing)
                        depth--;
                    else if (!boolean)
                        index += (int)len_value;
                }
            }
            return index;
        }

        /// <summary>
        /// Encodes a WriteProperty value by its type
        /// </summary>
        public virtual unsafe int EncodeWriteProperty(ref byte[] BIPbuff, int index, BACNET_PROPERTY_ID prop_id, object val)
        {
            fixed (byte* buff = BIPbuff)
            {
                // Chooses the encoding from val's runtime type; byte, ushort and uint all become
                // unsigned. A type with no case, such as double or DateTime, writes nothing, and
                // index comes back unchanged.
                switch (val)
                {
                    case null:
                        index += Bacdcode.encode_application_null(&buff[index]);
                        break;
                    case bool b:
                        index += Bacdcode.encode_application_boolean(&buff[index], b);
                        break;
                    case string s:
                        index += Bacdcode.encode_application_character_string(&buff[index], s);
                        break;
                    case float f:
                        index += Bacdcode.encode_application_real(&buff[index], f);
                        break;
                    case int i:
                        index += Bacdcode.encode_application_signed(&buff[index], i);
                        break;
                    case byte u8:
                        index += Bacdcode.encode_application_unsigned(&buff[index], u8);
                        break;
                    case ushort u16:
                        index += Bacdcode.encode_application_unsigned(&buff[index], u16);
                        break;
                    case uint u32:
                        index += Bacdcode.encode_application_unsigned(&buff[index], u32);
                        break;
                }
            }
            return index;
        }

        /// <summary>
        /// Program reads elements 0 to 7 of this array: element 0 as a ushort type, 5 as a byte of
        /// status flags, 6 as a byte reliability, and prints the rest as they are.
        /// </summary>
        public abstract object[] GetObjectData();

        /// <summary>
        /// Program passes element 3 of GetObjectData's array and prints whatever this returns.
        /// </summary>
        public abstract object PresentValueFormat(object val);
    }
}

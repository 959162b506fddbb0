/*
 * Keeps an analog-input object's values in a row of a static table shared by every BACnetAI, and
 * converts between that row and BACnet encoded bytes. One constructor creates and links a new row,
 * and the other reattaches to an existing row by the parent object's ID. EncodeReadAllProperties
 * and EncodeReadRefreshProperties append property identifiers to a request after the base class's
 * own identifiers. DecodeReadAllProperties walks the reply and fills the row, handing unknown
 * properties back to the base class. EncodeWriteProperty serialises a single value for writing,
 * and GetObjectData and PresentValueFormat expose the row for display.
 */
using System;

namespace BACnet
{
    public class BACnetAI : BACnetObject
    {
        /// <summary>
        /// Shared by all analog-input objects, so rows from every device live together and are told
        /// apart only by ParentObject.
        /// </summary>
        public static BACnetDataSet.AIDataTable AITable = new BACnetDataSet.AIDataTable();
        /// <summary>
        /// The row this object reads and writes, owned by AITable.
        /// </summary>
        public BACnetDataSet.AIRow data;

        /// <summary>
        /// Removes the rows of every BACnetAI at once, not just one device's.
        /// </summary>
        public static void Clear()
        {
            AITable.Clear();
        }

        /// <summary>
        /// obj_data is filled by the base constructor before this body runs, so its ID is available
        /// to link the new row before the row is added to AITable.
        /// </summary>
        public BACnetAI(uint inst, BACnetDevice dev)
            : base(BACNET_OBJECT_TYPE.OBJECT_ANALOG_INPUT, inst, dev)
        {
            data = AITable.NewAIRow();
            data.ParentObject = obj_data.ID;
            AITable.AddAIRow(data);
        }

        /// <summary>
        /// Takes the first row whose ParentObject equals the object row's ID. If none matches, data
        /// stays null and any later member that reads data throws NullReferenceException.
        /// </summary>
        public BACnetAI(BACnetDataSet.ObjectRow or, BACnetDevice dev)
            : base(or, dev)
        {
            foreach (BACnetDataSet.AIRow row in AITable)
            {
                if (row.ParentObject == or.ID)
                {
                    this.data = row;
                    break;
                }
            }
        }

        /// <summary>
        /// After the identifiers the base class writes, appends one context-tag-0 enumerated
        /// property identifier for each analog-input property to request. index is the write
        /// position, and the returned value is the position just past the last identifier. Writes
        /// through the pinned pointer are not bounds-checked, so BIPbuff must already have room for
        /// the whole list.
        /// </summary>
        public override unsafe int EncodeReadAllProperties(ref byte[] BIPbuff, int index)
        {
            index = base.EncodeReadAllProperties(ref BIPbuff, index);
            fixed (byte* buff = BIPbuff)
            {
                
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_PRESENT_VALUE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_DEVICE_TYPE);

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_STATUS_FLAGS);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_EVENT_STATE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_RELIABILITY);

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_OUT_OF_SERVICE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_UPDATE_INTERVAL); 
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_UNITS);

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_MIN_PRES_VALUE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_MAX_PRES_VALUE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_RESOLUTION);
            }
            return index;
        }

        /// <summary>
        /// A shorter list than EncodeReadAllProperties: device type, update interval, limits and
        /// resolution are left out, so those fields keep the values from the last full decode.
        /// </summary>
        public override unsafe int EncodeReadRefreshProperties(ref byte[] BIPbuff, int index)
        {
            index = base.EncodeReadRefreshProperties(ref BIPbuff, index);
            fixed (byte* buff = BIPbuff)
            {

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_PRESENT_VALUE);

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_STATUS_FLAGS);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_EVENT_STATE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_RELIABILITY);

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_OUT_OF_SERVICE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_UNITS);
            }
            return index;
        }

        /// <summary>
        /// Walks a reply one property at a time: a context-tag-2 property identifier, then an
        /// opening tag 4, one application-tagged value and a closing tag 4. The loop ends when the
        /// next bytes are not a tag-2 identifier, or when neither opening tag follows one, and
        /// either way UpdateAllNeeded is cleared. A value-type mismatch or a missing closing tag
        /// returns at once with the current position and leaves UpdateAllNeeded unchanged.
        /// </summary>
        public override unsafe int DecodeReadAllProperties(byte[] BIPbuff, int index)
        {
            fixed (byte* buff = BIPbuff)
            {
                // Marks the start of the current property's identifier, so the default case can
                // let the base class decode that property from its beginning.
                int saveIndex = index;
                int len;
                uint prop_id;
                // decode_context_enumerated returns a negative length when the bytes at index are
                // not context tag 2, which ends the loop.
                while((len = Bacdcode.decode_context_enumerated(&buff[index], 2, &prop_id)) >= 0)
                {
                    index += len;
                    if (Bacdcode.decode_is_opening_tag_number(&buff[index], 4))
                    {
                        index++;
                    }
                    else if (Bacdcode.decode_is_opening_tag_number(&buff[index++], 5))
                    {
                        index += 5;
                        continue;
                    }
                    else
                    {
                        break;
                    }

                    byte tagNumber;
                    uint lenvalue;
                    // Scratch space for a character string; its 512-char length is the upper bound
                    // enforced on the device type below.
                    char[] char_str = new char[512];
                    // Reads the application tag header. tagNumber picks the expected type in each
                    // case, and lenvalue is the content length, or the value itself for a boolean.
                    len = Bacdcode.decode_tag_number_and_value(&buff[index], &tagNumber, &lenvalue);
                    index += len;

                    switch ((BACNET_PROPERTY_ID)prop_id)
                    {
                        case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                            {
                                // A value of the wrong type stops decoding here, leaving index
                                // just past its tag header.
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL)
                                {
                                    return index;
                                }
                                
                                float value;
                                index += Bacreal.decode_real((&buff[index]), &value);
                                data.Present_Value = value;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_DEVICE_TYPE:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                    return index;
                                // Before anything is copied, rejects an empty string, one longer
                                // than char_str, or one whose stated length runs past the end of
                                // BIPbuff.
                                if (lenvalue == 0 || lenvalue > (uint)char_str.Length || lenvalue > (uint)(BIPbuff.Length - index))
                                    return index;
                                fixed (char* c = char_str)
                                {
                                    index += Bacdcode.decode_character_string((&buff[index]), lenvalue, c);
                                }
                                // Keeps lenvalue - 1 characters, since one octet of a BACnet
                                // character string's length is its character-set byte; for
                                // lenvalue 6 the device type is 5 characters long.
                                data.Device_Type = new string(char_str, 0, (int)lenvalue - 1);
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_STATUS_FLAGS:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BIT_STRING)
                                    return index;
                                BACNET_BIT_STRING bits = new BACNET_BIT_STRING();
                                index += Bacdcode.decode_bitstring(&buff[index], lenvalue, ref bits);
                                // Only the first byte of the decoded bit string is stored, which
                                // holds the leading status flag bits.
                                data.Status_Flags = bits.val[0];
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_EVENT_STATE:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                uint state;
                                index += Bacdcode.decode_enumerated(&buff[index], lenvalue, &state);
                                // Narrowed to a byte, so an enumerated state above 255 keeps only
                                // its low 8 bits.
                                data.Event_State = (byte)state;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_RELIABILITY:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                uint rel;
                                index += Bacdcode.decode_enumerated(&buff[index], lenvalue, &rel);
                                data.Reliability = (byte)rel;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN)
                                    return index;
                                // A BACnet application boolean carries its value in the tag's
                                // length field and has no content bytes, so index is not advanced
                                // here.
                                data.Out_Of_Service = Bacdcode.decode_boolean(lenvalue);
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_UPDATE_INTERVAL:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                    return index;
                                uint interval;
                                index += Bacdcode.decode_unsigned(&buff[index], lenvalue, &interval);
                                data.Update_Interval = interval;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_UNITS:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                uint unit;
                                index += Bacdcode.decode_enumerated(&buff[index], lenvalue, &unit);
                                // Cast to UInt16; PresentValueFormat later turns this number into
                                // unit text.
                                data.Units = (UInt16)unit;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_MIN_PRES_VALUE:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL)
                                    return index;
                                float value;
                                index += Bacreal.decode_real(&buff[index], &value);
                                data.Min_Pres_Value = value;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_MAX_PRES_VALUE:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL)
                                    return index;
                                float value;
                                index += Bacreal.decode_real(&buff[index], &value);
                                data.Max_Pres_Value = value;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_RESOLUTION:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL)
                                    return index;
                                float value;
                                index += Bacreal.decode_real(&buff[index], &value);
                                data.Resolution = value;
                                break;
                            }

                        default:
                            {
                                // Properties not handled here are re-decoded by the base class
                                // from the start of their identifier, and its returned position
                                // replaces index.
                                index = base.DecodeReadAllProperties(BIPbuff, saveIndex);
                                break;
                            }
                    }
                    // Each property value must end with closing tag 4; anything else ends the
                    // decode at the current position.
                    if (Bacdcode.decode_is_closing_tag_number(&buff[index], 4))
                    {
                        index++;
                    }
                    else
                    {
                        return index;
                    }
                    saveIndex = index;
                }
            }
            // Reached only when the loop stops without an early return.
            this.UpdateAllNeeded = false;
            return index;
        }

        /// <summary>
        /// Writes the value part for one property at index and returns the position after it. For
        /// the properties handled here, val must be a boxed float, or a boxed UInt16 for units,
        /// because unboxing any other type throws InvalidCastException. Other properties go to the
        /// base class, and its returned position is returned directly.
        /// </summary>
        public override unsafe int EncodeWriteProperty(ref byte[] BIPbuff, int index, BACNET_PROPERTY_ID prop_id, object val)
        {
            fixed (byte* buff = BIPbuff)
            {
                switch (prop_id)
                {
                    case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                        // A null present value is encoded as an application NULL rather than a
                        // real.
                        if (val != null)
                        {
                            index += Bacdcode.encode_application_real(&buff[index], (float)val);
                        }
                        else
                        {
                            index += Bacdcode.encode_application_null(&buff[index]);
                        }
                        break;
                    case BACNET_PROPERTY_ID.PROP_UNITS:
                        index += Bacdcode.encode_application_enumerated(&buff[index], 
                            (UInt16)val);
                        break;
                    case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
                        index += Bacdcode.encode_application_real(&buff[index], (float)val);
                        break;
                    default:
                        return base.EncodeWriteProperty(ref BIPbuff, index, prop_id, val);
                }
            }
            return index;
        }

        public override object[] GetObjectData()
        {
            // The array is positional, so reordering or inserting entries changes what every
            // reader finds at each index.
            return new object[] 
            { 
                this.obj_data.Type, 
                this.obj_data.Instance, 
                this.obj_data.Name, 
                this.data.Present_Value, 
                this.obj_data.Description,
                this.data.Status_Flags,
                this.data.Reliability,
                this.data.Out_Of_Service 
            };
        }

        public override object PresentValueFormat(object val)
        {
            // Appends the unit text for the stored Units to the value's ToString; for example,
            // 21.5 becomes "21.5 " followed by that text. A null val throws
            // NullReferenceException.
            return val.ToString() + " " + BACnet.Name.GetUnitText(data.Units);
        }
    }
}

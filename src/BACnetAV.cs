/*
 * Maps an analog-value object onto a row of the static AVTable and translates it to and from
 * BACnet encoded bytes. A new object adds a linked row, while one rebuilt from a stored object row
 * looks up its existing row by ParentObject. Read requests append this type's property identifiers
 * after the base class's own. The reply decoder fills the row and defers unknown properties to the
 * base class, and EncodeWriteProperty handles present value, units and relinquish default itself.
 * No device type, limits or resolution are requested or decoded for this type.
 */
using System;

namespace BACnet
{
    public class BACnetAV : BACnetObject
    {
        /// <summary>
        /// Shared across all analog values; ParentObject is the only link from a row back to its
        /// object.
        /// </summary>
        public static BACnetDataSet.AVDataTable AVTable = new BACnetDataSet.AVDataTable();
        /// <summary>
        /// The AVTable row backing this instance.
        /// </summary>
        public BACnetDataSet.AVRow data;

        /// <summary>
        /// Clears every analog-value row, whichever device it came from.
        /// </summary>
        public static void Clear()
        {
            AVTable.Clear();
        }

        /// <summary>
        /// obj_data is set by the base constructor before this body runs, so its ID can tag the new
        /// row.
        /// </summary>
        public BACnetAV(uint inst, BACnetDevice dev)
            : base(BACNET_OBJECT_TYPE.OBJECT_ANALOG_VALUE, inst, dev)
        {
            data = AVTable.NewAVRow();
            data.ParentObject = obj_data.ID;
            AVTable.AddAVRow(data);
        }

        /// <summary>
        /// Picks the first row whose ParentObject matches or.ID. data stays null when none does,
        /// and later use of data throws NullReferenceException.
        /// </summary>
        public BACnetAV(BACnetDataSet.ObjectRow or, BACnetDevice dev)
            : base(or, dev)
        {
            foreach (BACnetDataSet.AVRow row in AVTable)
            {
                if (row.ParentObject == or.ID)
                {
                    this.data = row;
                    break; 
                }
            }
        }

        /// <summary>
        /// Writes the analog-value identifiers as context-tag-0 enumerated items after the base
        /// list and returns the end position. The pinned pointer is not bounds-checked, so the
        /// caller must size the buffer.
        /// </summary>
        public override unsafe int EncodeReadAllProperties(ref byte[] BIPbuff, int index)
        {
            index = base.EncodeReadAllProperties(ref BIPbuff, index);
            fixed (byte* buff = BIPbuff)
            {
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_PRESENT_VALUE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_STATUS_FLAGS);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_EVENT_STATE);

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_RELIABILITY);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_OUT_OF_SERVICE);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_UNITS);

                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_PRIORITY_ARRAY);
                index += Bacdcode.encode_context_enumerated(&buff[index], 0, BACnetHelpers.PROP_RELINQUISH_DEFAULT);
            }
            return index;
        }

        /// <summary>
        /// Leaves out the priority array and relinquish default, so a refresh does not update them.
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
        /// Each property in the reply is a context-tag-2 identifier, opening tag 4, one value and
        /// closing tag 4. Decoding stops and clears UpdateAllNeeded when identifiers run out, or
        /// when neither tag 4 nor tag 5 follows one. A mismatched value type or a missing closing
        /// tag returns at once and leaves UpdateAllNeeded unchanged.
        /// </summary>
        public override unsafe int DecodeReadAllProperties(byte[] BIPbuff, int index)
        {
            fixed (byte* buff = BIPbuff)
            {
                // Records where the current identifier starts, so the base class can be handed the
                // whole property.
                int saveIndex = index;
                int len;
                uint prop_id;
                // The loop continues only while a context-tag-2 identifier decodes to a
                // non-negative length.
                while ((len = Bacdcode.decode_context_enumerated(&buff[index], 2, &prop_id)) >= 0)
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
                    // lenvalue is the content length, or for a boolean the value itself.
                    len = Bacdcode.decode_tag_number_and_value(&buff[index], &tagNumber, &lenvalue);
                    index += len;

                    switch ((BACNET_PROPERTY_ID)prop_id)
                    {
                        case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                            {
                                // A type other than REAL ends decoding here with index past the
                                // tag header.
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL)
                                {
                                    return index;
                                }                                
                                float value;
                                index += Bacreal.decode_real((&buff[index]), &value);
                                data.Present_Value = value;
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_STATUS_FLAGS:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BIT_STRING)
                                    return index;
                                BACNET_BIT_STRING bits = new BACNET_BIT_STRING();
                                index += Bacdcode.decode_bitstring(&buff[index], lenvalue, ref bits);
                                // Only the first byte of the bit string is kept.
                                data.Status_Flags = bits.val[0];
                                break;
                            }

                        case BACNET_PROPERTY_ID.PROP_EVENT_STATE:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                uint state;
                                index += Bacdcode.decode_enumerated(&buff[index], lenvalue, &state);
                                // Stored as a byte, so only the low 8 bits survive.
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
                                // No content bytes follow a boolean, whose value lives in the
                                // tag's length field, so index stays put.
                                data.Out_Of_Service = Bacdcode.decode_boolean(lenvalue);
                                break;
                            }
                        
                        case BACNET_PROPERTY_ID.PROP_UNITS:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                    return index;
                                uint unit;
                                index += Bacdcode.decode_enumerated(&buff[index], lenvalue, &unit);
                                // Truncated to 16 bits and later used by PresentValueFormat for
                                // the unit name.
                                data.Units = (UInt16)unit;
                                break;
                            }
                        
                        case BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY:
                            {
                                // A fresh array is created on each decode; NULL slots go into the
                                // Priority_Array_Null bit mask instead of the float array.
                                data.Priority_Array = new FloatArray();
                                data.Priority_Array_Null = 0;
                                byte pri = 0;
                                int pri_len = len;
                                index -= pri_len; //Going back so that the "while" is "more structured".

                                // Each pass steps over the header, stores a REAL at slot pri or
                                // marks a NULL in bit pri, then peeks at the next header and
                                // advances pri. Entries REAL 18.0, REAL 19.5, NULL leave Value[0]
                                // at 18.0, Value[1] at 19.5, bit 2 set and pri at 3, with index
                                // resting on closing tag 4.
                                while (!Bacdcode.decode_is_closing_tag_number(&buff[index], 4))
                                {
                                    index += pri_len;
                                    if (tagNumber == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL)
                                    {
                                        float value;
                                        index += Bacreal.decode_real(&buff[index], &value);

                                        ((FloatArray)data.Priority_Array).Value[pri] = value;
                                    }
                                    else if (tagNumber == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_NULL)
                                    {
                                        data.Priority_Array_Null |= (ushort)(1 << pri);
                                    }
                                    pri_len = Bacdcode.decode_tag_number_and_value(&buff[index], &tagNumber, &lenvalue);
                                    pri++;
                                } 
                            }
                            break;

                        case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
                            {
                                if (tagNumber != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_REAL)
                                    return index;
                                float value;
                                index += Bacreal.decode_real(&buff[index], &value);
                                data.Relinquish_Default = value;
                                break;
                            }

                        default:
                            {
                                // The base class decodes properties not listed here from
                                // saveIndex, and its result becomes index.
                                index = base.DecodeReadAllProperties(BIPbuff, saveIndex);
                                break;
                            }
                    }
                    // A missing closing tag 4 ends decoding at the current position.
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
            // Cleared only after a loop exit that did not return early.
            UpdateAllNeeded = false;
            return index;
        }

        /// <summary>
        /// Encodes one property's value and returns the next position. val must unbox to float for
        /// present value and relinquish default and to UInt16 for units, or InvalidCastException is
        /// thrown. Other properties go to the base class.
        /// </summary>
        public override unsafe int EncodeWriteProperty(ref byte[] BIPbuff, int index, BACNET_PROPERTY_ID prop_id, object val)
        {
            fixed (byte* buff = BIPbuff)
            {
                switch (prop_id)
                {
                    case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                        // A null present value becomes an application NULL.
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
            // Entry order matches GetObjectData in the other analog types.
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
            // Appends a space and the unit text for Units to val's string; a null val throws
            // NullReferenceException.
            return val.ToString() + " " + BACnet.Name.GetUnitText(data.Units);
        }
    }
}

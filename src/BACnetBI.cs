/*
 * Models a BACnet Binary Input as a row in a static dataset table linked to its parent object row,
 * and converts that row to and from ReadPropertyMultiple and WriteProperty encodings. A
 * constructor either creates and registers a new row, or finds an existing row by ParentObject.
 * EncodeReadAllProperties and EncodeReadRefreshProperties append property references after
 * whatever the base class writes. DecodeReadAllProperties walks the returned property results,
 * stores each value it recognises into the row, and hands any other property back to the base
 * class. The decode and display members all read or write data, so they expect a row to have been
 * found.
 */
using System;

namespace BACnet
{
    /// <summary>
    /// BACnet implementation of the Binary Input object
    /// </summary>
    public class BACnetBI : BACnetObject
    {
        /// <summary>BACnet BI dataset table</summary>
        public static BACnetDataSet.BIDataTable BITable;
        /// <summary>data</summary>
        public BACnetDataSet.BIRow data;

        /// <summary>
        /// Runs once, before the class is first used, so every BACnetBI instance adds its row to
        /// this single shared table.
        /// </summary>
        static BACnetBI()
        {
            BITable = new BACnetDataSet.BIDataTable();
        }
        /// <summary>
        /// Clear all BI from the system
        /// </summary>
        static public void Clear()
        {
            // Clearing the shared table affects every instance at once; after it, the ObjectRow
            // constructor finds no matching row and leaves data null.
            BITable.Clear();
        }

        /// <summary>
        /// Constructor for a new BI
        /// </summary>
        /// <param name="inst">BI number</param>
        /// <param name="dev">parent device</param>
        public BACnetBI(uint inst, BACnetDevice dev)
            : base(BACNET_OBJECT_TYPE.OBJECT_BINARY_INPUT, inst, dev)
        {
            // The base constructor runs before this body, so obj_data.ID is already available to
            // link the new row to its object row.
            data = BITable.NewBIRow();
            data.ParentObject = obj_data.ID;
            // Adding the row is what lets the ObjectRow constructor find it again by ParentObject.
            BITable.AddBIRow(data);
        }

        /// <summary>
        /// Constructor for an objectrow
        /// </summary>
        /// <param name="or">objectrow</param>
        /// <param name="dev">parent device</param>
        public BACnetBI(BACnetDataSet.ObjectRow or, BACnetDevice dev)
            : base(or, dev)
        {
            // Linear scan where the first matching row wins; if no row matches, data stays null
            // and any later member that dereferences data throws NullReferenceException.
            foreach (BACnetDataSet.BIRow bi in BITable)
            {
                if (bi.ParentObject == or.ID)
                {
                    data = bi;
                    break;
                }
            }
        }

        /// <summary>
        /// Encode the ReadPropertyMultiple for all properties
        /// </summary>
        /// <param name="BIPbuff">buffer</param>
        /// <param name="index">index</param>
        /// <returns>encode length</returns>
        public override int EncodeReadAllProperties(ref Byte[] BIPbuff, int index)
        {
            // The base class writes first, and the index it returns is where the Binary Input
            // property references begin.
            index = base.EncodeReadAllProperties(ref BIPbuff, index);
            unsafe
            {
                fixed (Byte* pBIPbuff = BIPbuff)
                {
                    // Each call appends one property reference, with the property identifier as
                    // context tag 0, and advances index by the bytes written; nothing here checks
                    // the array length, so the caller must size BIPbuff for the whole list.
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_DEVICE_TYPE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_POLARITY);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT);

                    // These extended properties are requested in the same list, and
                    // DecodeReadAllProperties has a case for each of them.
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BI_PRESENT_RESISTANCE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_BELOW_500);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_500_1500);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_1500_2500);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_2500_3500);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_ABOVE_3500);
                }
            }
            return index;
        }

        /// <summary>
        /// Encode the ReadPropertyMultiple for refresh properties
        /// </summary>
        /// <param name="BIPbuff">buffer</param>
        /// <param name="index">index</param>
        /// <returns>encode length</returns>
        public override int EncodeReadRefreshProperties(ref Byte[] BIPbuff, int index)
        {
            // The refresh list is a subset of the full list: it leaves out device type, polarity
            // and the extended properties.
            index = base.EncodeReadRefreshProperties(ref BIPbuff, index);
            unsafe
            {
                fixed (Byte* pBIPbuff = BIPbuff)
                {
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT);
                }
            }
            return index;
        }

        /// <summary>
        /// Decode the ReadPropertyMultiple for all properties
        /// </summary>
        /// <param name="BIPbuff">buffer</param>
        /// <param name="index">index</param>
        /// <returns>decode length</returns>
        public override int DecodeReadAllProperties(Byte[] BIPbuff, int index)
        {
            Int32 len = 0;
            // lastindex always marks the start of the current property identifier, so the default
            // case can hand the base class the whole property from there.
            Int32 lastindex = index;
            uint property;

            unsafe
            {
                // Each result starts with the property identifier as context tag 2; a negative
                // length means none is present, which ends the loop normally.
                fixed (Byte* pBIPbuff = BIPbuff)
                while ((len = Bacdcode.decode_context_enumerated(&pBIPbuff[index], 2, &property)) >= 0)
                {
                    index += len;
                    // A value is wrapped in opening tag 4; anything else is checked as opening tag
                    // 5, the property error form.
                    if (! Bacdcode.decode_is_opening_tag_number(&pBIPbuff[index], 4))
                    {  /* skip closing tag */
                        // The post-increment steps past this tag byte whether or not it turns out
                        // to be tag 5.
                        if (!Bacdcode.decode_is_opening_tag_number(&pBIPbuff[index++], 5))
                        {    /* an error tag means error property */
                            break;		/* stop the loop */
                        }
                        else
                        {
                            // Skips a fixed five bytes after the error opening tag without
                            // decoding them, then continues with the next property identifier; the
                            // property keeps its old value.
                            index += 5;
                        }
                        continue;
                    }
                    else
                    {
                        // Steps past opening tag 4 so index sits on the value's application tag.
                        index++;
                    }

                    Byte tag_number;
                    uint len_value;
                    // A 512-character scratch buffer is allocated for each property; strings whose
                    // len_value exceeds 512 are rejected rather than truncated.
                    Char[] TempChar = new Char[512];

                    // Reads the application tag header; every case checks tag_number and uses
                    // len_value as the content length, or as the value itself for booleans.
                    index += Bacdcode.decode_tag_number_and_value(&pBIPbuff[index], &tag_number, &len_value);
                    switch ((BACNET_PROPERTY_ID)property)
                    {
                        // All Properties cases
                        case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                            // A wrong tag type ends decoding at once: the current index is
                            // returned, later properties are left undecoded and UpdateAllNeeded is
                            // not cleared.
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rValue;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue);
                            // Any nonzero enumeration counts as true, so 1 stores true and 0
                            // stores false.
                            data.Present_Value = (rValue != 0);
                            break;

                        case BACNET_PROPERTY_ID.PROP_DEVICE_TYPE:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                return index;
                            // Zero is rejected because the length len_value-1 used below would be
                            // -1; the upper bound keeps len_value within TempChar.
                            if (len_value == 0 || len_value > TempChar.Length)
                                return index;
                            fixed (char* cTemp = TempChar)
                                index += Bacdcode.decode_character_string(&pBIPbuff[index], len_value, cTemp);
                            // Keeps len_value-1 characters, so a len_value of 6 yields a
                            // 5-character string.
                            data.Device_Type = new string(TempChar,0,(int) len_value-1);
                            break;

                        case BACNET_PROPERTY_ID.PROP_STATUS_FLAGS:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BIT_STRING)
                                return index;
                            BACNET_BIT_STRING bit_string = new BACNET_BIT_STRING();
                            index += Bacdcode.decode_bitstring(&pBIPbuff[index], len_value, ref bit_string);
                            // Only the first byte of the decoded bit string is stored.
                            data.Status_Flags = bit_string.val[0];
                            break;

                        case BACNET_PROPERTY_ID.PROP_EVENT_STATE:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint eState;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &eState);
                            // The enumeration is truncated to a byte, so a value of 257 would be
                            // stored as 1.
                            data.Event_State = (byte)eState;
                            break;

                        case BACNET_PROPERTY_ID.PROP_RELIABILITY:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rel;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rel);
                            data.Reliability = (byte)rel;
                            break;

                        case BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN)
                                return index;
                            // The boolean is carried in len_value, so no content bytes follow and
                            // index is not advanced.
                            data.Out_Of_Service = Bacdcode.decode_boolean(len_value);
                            break;

                        case BACNET_PROPERTY_ID.PROP_POLARITY:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint pState;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &pState);
                            // Nonzero polarity is stored as true.
                            data.Polarity = pState != 0;
                            break;

                        // BI cases
                        case BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                return index;
                            if (len_value == 0 || len_value > TempChar.Length)
                                return index;
                            fixed (char* cTemp = TempChar)
                                index += Bacdcode.decode_character_string(&pBIPbuff[index], len_value, cTemp);
                            data.Inactive_Text = new string(TempChar, 0, (int)len_value-1);
                            break;

                        case BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                return index;
                            if (len_value == 0 || len_value > TempChar.Length)
                                return index;
                            fixed (char* cTemp = TempChar)
                                index += Bacdcode.decode_character_string(&pBIPbuff[index], len_value, cTemp);
                            data.Active_Text = new string(TempChar, 0, (int)len_value-1);
                            break;

                        case BACNET_PROPERTY_ID.PROP_BI_PRESENT_RESISTANCE:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                return index;
                            uint uValue;
                            index += Bacdcode.decode_unsigned(&pBIPbuff[index], len_value, &uValue);
                            data.Present_Resistance = uValue;
                            // Extended_Type is set to 1 whenever the resistance property decodes,
                            // marking the row as one that carries the extended values.
                            data.Extended_Type = 1;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_BELOW_500:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rValue1;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue1);
                            // Each range value is cut to a byte, just as the event state is.
                            data.Value_4_Range_Below_500 = (byte)rValue1;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_500_1500:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rValue2;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue2);
                            data.Value_4_Range_500_1500 = (byte)rValue2;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_1500_2500:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rValue3;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue3);
                            data.Value_4_Range_1500_2500 = (byte)rValue3;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_2500_3500:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rValue4;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue4);
                            data.Value_4_Range_2500_3500 = (byte)rValue4;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_ABOVE_3500:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rValue5;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue5);
                            data.Value_4_Range_Above_3500 = (byte)rValue5;
                            break;

                        default:
                            // Re-decodes from lastindex, the start of this property identifier,
                            // and the position the base class returns replaces index.
                            index = base.DecodeReadAllProperties(BIPbuff, lastindex);
                            break;
                    }
                    // Each value must be followed by closing tag 4 at index; otherwise decoding
                    // stops there and that position is returned.
                    if (!Bacdcode.decode_is_closing_tag_number(&pBIPbuff[index], 4))
                    {
                        return index;
                    }
                    index++;
                    // After the closing tag, lastindex moves to the start of the next property
                    // identifier.
                    lastindex = index;
                }
            }

            // Reached only when the loop ends normally, either with no further identifier or with
            // a tag that is neither 4 nor 5.
            UpdateAllNeeded = false;
            return index;
        }
        
        /// <summary>
        /// Encodes writeproperty into apdu based on the property ID
        /// </summary>
        /// <param name="BIPbuff">buffer</param>
        /// <param name="index">current index</param>
        /// <param name="prop_id">property id to write into apdu</param>
        /// <param name="val">value of property</param>
        /// <returns>apdu length</returns>
        public override int EncodeWriteProperty(ref Byte[] BIPbuff, int index, BACNET_PROPERTY_ID prop_id, object val)
        {
            unsafe
            {
                fixed (Byte* pBIPbuff = BIPbuff)
                {
                    switch (prop_id)
                    {
                        case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                        case BACNET_PROPERTY_ID.PROP_POLARITY:
                            uint value = 0;
                            // True encodes 1 and false encodes 0; val must be a boxed bool,
                            // because a null val throws NullReferenceException and any other type
                            // throws InvalidCastException.
                            if ((bool)val)
                                value = 1;
                            index += Bacdcode.encode_application_enumerated(&pBIPbuff[index], value);
                            break;
                        case BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT:
                        case BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT:
                        case BACNET_PROPERTY_ID.PROP_DEVICE_TYPE:
                            // val must be a string.
                            index += Bacdcode.encode_application_character_string(&pBIPbuff[index], (string)val);
                            break;
                        case BACNET_PROPERTY_ID.PROP_BI_PRESENT_RESISTANCE:
                            // Unboxing requires a boxed uint exactly; a boxed int throws
                            // InvalidCastException.
                            index += Bacdcode.encode_application_unsigned(&pBIPbuff[index], (uint)val);
                            break;
                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_BELOW_500:
                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_500_1500:
                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_1500_2500:
                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_2500_3500:
                        case BACNET_PROPERTY_ID.PROP_BI_VALUE_4_RANGE_ABOVE_3500:
                            // Unboxing requires a boxed byte exactly, so an int value throws
                            // InvalidCastException before anything is encoded.
                            index += Bacdcode.encode_application_enumerated(&pBIPbuff[index], (byte)val);
                            break;
                        default:
                            // Any property not listed above is encoded by the base class from the
                            // same index.
                            index = base.EncodeWriteProperty(ref BIPbuff, index, prop_id, val);
                            break;
                    }
                }
            }
            return index;
        }

        /// <summary>
        /// Retrieve the data for a Binary Input in an array
        /// </summary>
        /// <returns>array of objects</returns>
        public override object[] GetObjectData()
        {
            // Positions are fixed, so a consumer reading this array by index depends on this exact
            // order.
            return new object[] { 
                               obj_data.Type,
                               obj_data.Instance,
                               obj_data.Name,
                               data.Present_Value,
                               obj_data.Description,
                               data.Status_Flags,
                               data.Reliability,
                               data.Out_Of_Service
                           };
        }

        /// <summary>
        /// Formats the PresentValue of an object for a gridviewcell
        /// </summary>
        /// <param name="val">Present value of object</param>
        /// <returns>string of value</returns>
        public override object PresentValueFormat(object val)
        {
            String sActive = "ACTIVE";
            String sInActive = "INACTIVE";
            // A null or empty text falls back to the default wording, so a row that has not yet
            // been decoded shows ACTIVE or INACTIVE.
            if (data.Inactive_Text != null && data.Inactive_Text != "")
                sInActive = data.Inactive_Text;
            if (data.Active_Text != null && data.Active_Text != "")
                sActive = data.Active_Text;
            // val must be a boxed bool; true selects the active text.
            if ((bool)val)
                return sActive;
            else
                return sInActive;
        }
    }
}

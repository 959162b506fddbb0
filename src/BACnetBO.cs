/*
 * Models a BACnet Binary Output as a row in a static dataset table linked to its parent object
 * row, and converts that row to and from ReadPropertyMultiple and WriteProperty encodings. It
 * follows the Binary Input pattern, and adds a commandable priority array, a relinquish default
 * and several extended properties. DecodeReadAllProperties walks the property results from context
 * tag 2 to closing tag 4 for each one. It fills the row, including a bitmask of null priority
 * slots, and hands any unrecognised property to the base class. Encoding a write supports a null
 * value, which is sent as an application NULL.
 */
using System;

namespace BACnet
{
    /// <summary>
    /// BACnet implementation of the Binary Output object
    /// </summary>
    public class BACnetBO : BACnetObject
    {
        /// <summary>BACnet binary output dataset</summary>
        public static BACnetDataSet.BODataTable BOTable;
        /// <summary>BACnet binary output data</summary>
        public BACnetDataSet.BORow data;

        /// <summary>
        /// Runs once before first use, so all BACnetBO instances share this single table.
        /// </summary>
        static BACnetBO()
        {
            BOTable = new BACnetDataSet.BODataTable();
        }
        
        /// <summary>
        /// Clears out the BACnet Binary Output Objects
        /// </summary>
        public static void Clear()
        {
            // Because the table is static, this removes the rows of every Binary Output, not only
            // one of them.
            BOTable.Clear();
        }

        /// <summary>
        /// Constructor for a new BO
        /// </summary>
        /// <param name="inst">BO number</param>
        /// <param name="dev">parent device</param>
        public BACnetBO(uint inst, BACnetDevice dev)
            : base(BACNET_OBJECT_TYPE.OBJECT_BINARY_OUTPUT, inst, dev)
        {
            // obj_data is set by the base constructor, which has already run, so its ID can link
            // the new row.
            data = BOTable.NewBORow();
            data.ParentObject = obj_data.ID;
            // Registering the row here is what allows the ObjectRow constructor to find it later.
            BOTable.AddBORow(data);
        }

        /// <summary>
        /// Constructor for an objectrow
        /// </summary>
        /// <param name="or">objectrow containing the BO</param>
        /// <param name="dev">parent device</param>
        public BACnetBO(BACnetDataSet.ObjectRow or, BACnetDevice dev)
            : base(or, dev)
        {
            // The first row whose ParentObject equals the object row's ID is used; with no match,
            // data stays null and later decoding or formatting throws NullReferenceException.
            foreach (BACnetDataSet.BORow bo in BOTable)
            {
                if (bo.ParentObject == or.ID)
                {
                    data = bo;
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
            // Appends the Binary Output property references after whatever the base class wrote,
            // starting at the index it returned.
            index = base.EncodeReadAllProperties(ref BIPbuff, index);
            unsafe
            {
                fixed (Byte* pBIPbuff = BIPbuff)
                {
                    // Each reference carries the property identifier in context tag 0, and index
                    // grows by the bytes written; BIPbuff has no bound check here, so the caller
                    // must make it large enough.
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_DEVICE_TYPE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_POLARITY);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT);
                    // The priority array and relinquish default are requested along with the
                    // extended properties, and each one has a matching decode case below.
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BO_SERIAL_NUMBER);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BO_ERROR_CLEAR);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BO_POSITION);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BO_ERROR_STATUS);
                    index += Bacdcode.encode_context_enumerated(&pBIPbuff[index], 0, (uint)BACNET_PROPERTY_ID.PROP_BO_TEST_COMMAND);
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
            // Requests only the frequently changing subset, and skips the priority array and
            // extended properties.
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
            // lastindex holds the start of the current property identifier, so the default case
            // can re-decode the whole property from there.
            Int32 lastindex = index;
            uint property;

            unsafe
            {
                // The loop runs while a context tag 2 property identifier decodes; a negative
                // length ends it normally.
                fixed (Byte* pBIPbuff = BIPbuff)
                while ((len = Bacdcode.decode_context_enumerated(&pBIPbuff[index], 2, &property)) >= 0)
                {
                    index += len;
                    // A value arrives inside opening tag 4; otherwise opening tag 5 marks a
                    // property error.
                    if (! Bacdcode.decode_is_opening_tag_number(&pBIPbuff[index], 4))
                    {  /* skip closing tag */
                        // The post-increment consumes the tag byte before the check result is
                        // used.
                        if (!Bacdcode.decode_is_opening_tag_number(&pBIPbuff[index++], 5))
                        {    /* an error tag means error property */
                            break;		/* stop the loop */
                        }
                        else
                        {
                            // Skips five bytes of the error without decoding them and moves on to
                            // the next property, leaving that field unchanged.
                            index += 5;
                        }
                        continue;
                    }
                    else
                    {
                        // Moves past opening tag 4 onto the application tag of the value.
                        index++;
                    }

                    Byte tag_number;
                    uint len_value;
                    // Strings longer than this 512-character scratch buffer are rejected.
                    Char[] TempChar = new Char[512];

                    // decode_len is kept because the priority array case rewinds by exactly this
                    // header length.
                    int decode_len = Bacdcode.decode_tag_number_and_value(&pBIPbuff[index], &tag_number, &len_value);
                    index += decode_len;
                    switch ((BACNET_PROPERTY_ID) property)
                    {
                        // All Properties cases
                        case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                            // On a tag mismatch the current index is returned immediately, and
                            // UpdateAllNeeded keeps its old value.
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint rValue;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue);
                            // Nonzero means true; the rValue declared here is also reused by later
                            // cases, since all cases share the switch scope.
                            data.Present_Value = (rValue != 0);
                            break;

                        case BACNET_PROPERTY_ID.PROP_DEVICE_TYPE:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                return index;
                            // len_value 0 is refused because the string below takes len_value-1
                            // characters.
                            if (len_value == 0 || len_value > TempChar.Length)
                                return index;
                            fixed (char* cTemp = TempChar)
                                index += Bacdcode.decode_character_string(&pBIPbuff[index], len_value, cTemp);
                            // For example, a len_value of 9 produces an 8-character device type.
                            data.Device_Type = new string(TempChar, 0, (int)len_value-1);
                            break;

                        case BACNET_PROPERTY_ID.PROP_STATUS_FLAGS:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BIT_STRING)
                                return index;
                            BACNET_BIT_STRING bit_string = new BACNET_BIT_STRING();
                            index += Bacdcode.decode_bitstring(&pBIPbuff[index], len_value, ref bit_string);
                            // Keeps only the first byte of the bit string.
                            data.Status_Flags = bit_string.val[0];
                            break;

                        case BACNET_PROPERTY_ID.PROP_EVENT_STATE:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint eState;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &eState);
                            // The enumeration is narrowed to a byte.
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
                            // The boolean is held in len_value itself, so index does not move.
                            data.Out_Of_Service = Bacdcode.decode_boolean(len_value);
                            break;

                        case BACNET_PROPERTY_ID.PROP_POLARITY:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            uint pState;
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &pState);
                            // Polarity is stored as true for any nonzero enumeration.
                            data.Polarity = pState != 0;
                            break;

                        // BO cases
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

                        case BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY:
                            // A fresh array and a cleared null mask ensure that slots absent from
                            // this response keep nothing from an earlier decode.
                            data.Priority_Array = new BoolArray();
                            data.Priority_Array_Null = 0;
                            int i = 0;
                            // Rewinds to the first element's tag, so the loop can test it for
                            // closing tag 4; an empty array therefore leaves index on the closing
                            // tag.
                            index -= decode_len;
                            while (!Bacdcode.decode_is_closing_tag_number(&pBIPbuff[index], 4))
                            {
                                // Skips the tag header that was already decoded, either at the
                                // line before the switch or at the bottom of the previous pass.
                                index += decode_len;
                                if (tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                {
                                    // An enumerated element sets slot i to true when it is
                                    // nonzero.
                                    index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue);
                                    ((BoolArray)data.Priority_Array).Value[i] = (rValue != 0);
                                }
                                else if (tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_NULL)
                                {
                                    // A NULL element has no content bytes and only sets bit i; for
                                    // example, elements NULL, NULL, 1 give a mask of 3 and set
                                    // Value[2] to true.
                                    data.Priority_Array_Null |= (ushort)(1 << i);
                                }
                                // Decodes the next header without advancing, so the loop test
                                // still sees the raw byte and stops on closing tag 4.
                                decode_len = Bacdcode.decode_tag_number_and_value(&pBIPbuff[index], &tag_number, &len_value);
                                i++;
                            }
                            break;

                        case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
                                return index;
                            // Reuses rValue from the present value case; a nonzero value stores
                            // true.
                            index += Bacdcode.decode_enumerated(&pBIPbuff[index], len_value, &rValue);
                            data.Relinquish_Default = (rValue != 0);
                            break;

                        case BACNET_PROPERTY_ID.PROP_BO_SERIAL_NUMBER:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                return index;
                            if (len_value == 0 || len_value > TempChar.Length)
                                return index;
                            fixed (char* cTemp = TempChar)
                                index += Bacdcode.decode_character_string(&pBIPbuff[index], len_value, cTemp);
                            data.Serial_Number = new string(TempChar, 0, (int)len_value-1);
                            // Decoding any of the extended properties sets Extended_Type to 1 on
                            // the row.
                            data.Extended_Type = 1;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BO_ERROR_STATUS:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                return index;
                            uint uValue;
                            index += Bacdcode.decode_unsigned(&pBIPbuff[index], len_value, &uValue);
                            // The full unsigned value is kept here, unlike position and test
                            // command.
                            data.Error_Status = uValue;
                            data.Extended_Type = 1;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BO_POSITION:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                return index;
                            index += Bacdcode.decode_unsigned(&pBIPbuff[index], len_value, &rValue);
                            // The unsigned value is cut to a byte, so 300 would be stored as 44.
                            data.Position = (byte)rValue;
                            data.Extended_Type = 1;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BO_ERROR_CLEAR:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN)
                                return index;
                            // The value comes from len_value; there are no content bytes to skip.
                            data.Error_Clear = Bacdcode.decode_boolean(len_value);
                            data.Extended_Type = 1;
                            break;

                        case BACNET_PROPERTY_ID.PROP_BO_TEST_COMMAND:
                            if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                return index;
                            index += Bacdcode.decode_unsigned(&pBIPbuff[index], len_value, &rValue);
                            // The test command is narrowed to a byte as well.
                            data.Test_Command = (byte)rValue;
                            data.Extended_Type = 1;
                            break;

                        default:
                            // The base class decodes again from lastindex, and its returned
                            // position becomes index.
                            index = base.DecodeReadAllProperties(BIPbuff, lastindex);
                            break;
                    }
                    // Every property must end with closing tag 4 at index; otherwise decoding
                    // returns at that point.
                    if (!Bacdcode.decode_is_closing_tag_number(&pBIPbuff[index], 4))
                    {
                        return index;
                    }
                    index++;
                    // lastindex advances to the next property identifier.
                    lastindex = index;
                }
            }

            // Set only when the loop ends without an early return.
            UpdateAllNeeded = false;
            return index;
        }

        /// <summary>
        /// Encode writeproperty into apdu
        /// </summary>
        /// <param name="BIPbuff">buffer</param>
        /// <param name="index">index of apdu</param>
        /// <param name="prop_id">property id to write into apdu</param>
        /// <param name="val">value to write</param>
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
                        case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
                            // A null val encodes an application NULL instead of an enumeration; a
                            // non-null val must be a boxed bool.
                            if (val != null)
                            {
                                uint value = 0;
                                if ((bool)val)
                                    value = 1;
                                // true encodes 1 and false encodes 0.
                                index += Bacdcode.encode_application_enumerated(&pBIPbuff[index], value);
                            }
                            else
                                index += Bacdcode.encode_application_null(&pBIPbuff[index]);
                            break;
                        case BACNET_PROPERTY_ID.PROP_ACTIVE_TEXT:
                        case BACNET_PROPERTY_ID.PROP_INACTIVE_TEXT:
                        case BACNET_PROPERTY_ID.PROP_DEVICE_TYPE:
                        case BACNET_PROPERTY_ID.PROP_BO_SERIAL_NUMBER:
                            // val must be a string.
                            index += Bacdcode.encode_application_character_string(&pBIPbuff[index], (string)val);
                            break;
                        case BACNET_PROPERTY_ID.PROP_BO_ERROR_CLEAR:
                            // val must be a boxed bool; a null val throws NullReferenceException
                            // when it is unboxed.
                            index += Bacdcode.encode_application_boolean(&pBIPbuff[index], (bool)val);
                            break;
                        case BACNET_PROPERTY_ID.PROP_BO_TEST_COMMAND:
                            // The unboxing needs exactly a boxed byte; any other numeric type
                            // throws InvalidCastException.
                            index += Bacdcode.encode_application_unsigned(&pBIPbuff[index], (byte)val);
                            break;
                        // These two properties have no case of their own here, so the base class
                        // encodes them along with every unlisted property.
                        case BACNET_PROPERTY_ID.PROP_BO_ERROR_STATUS:
                        case BACNET_PROPERTY_ID.PROP_BO_POSITION:
                        default:
                            index = base.EncodeWriteProperty(ref BIPbuff, index, prop_id, val);
                            break;
                    }
                }
            }

            return index;
        }

        /// <summary>
        /// Retrieve the data for a Binary Output in an array
        /// </summary>
        /// <returns>array of objects</returns>
        public override object[] GetObjectData()
        {
            // The order of the fields matches the Binary Input version, so both can fill the same
            // columns by position.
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
            // Empty or null texts fall back to the ACTIVE and INACTIVE defaults.
            if (data.Inactive_Text != null && data.Inactive_Text != "")
                sInActive = data.Inactive_Text;
            if (data.Active_Text != null && data.Active_Text != "")
                sActive = data.Active_Text;
            // val must be a boxed bool; a null val, which the write encoder allows, throws here.
            if ((bool)val)
                return sActive;
            else
                return sInActive;
        }
    }
}

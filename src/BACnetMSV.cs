/*
 * Holds the last known state of a remote multi-state object in one row of a shared static table,
 * and encodes and decodes the raw bytes exchanged for it. Each instance owns one MSVRow linked to
 * its base ObjectRow by ParentObject. The encoders append property references after the base's.
 * The decoder walks a reply, storing unsigned values, status, the state count, the state texts and
 * priority slots, and hands other properties to the base. EncodeWriteProperty encodes an unsigned
 * or NULL value. PresentValueFormat maps the stored present value to its state text when one
 * exists.
 */
using System;

namespace BACnet
{
    public class BACnetMSV : BACnetObject
    {
	    // Static list of objects
	    public static BACnetDataSet.MSVDataTable MSVTable = new BACnetDataSet.MSVDataTable();
	    public BACnetDataSet.MSVRow data;

        public static void Clear()
        {
	        // Clears the rows of every multi-state object, not just one instance's.
	        MSVTable.Clear();
        }

	    // Constructors
	    public BACnetMSV(uint inst, BACnetDevice dev) : base(BACNET_OBJECT_TYPE.OBJECT_MULTI_STATE_VALUE, inst, dev)
	    {
		    // obj_data is set by the base constructor, so its ID can be stored in the new row
		    // before the row joins MSVTable.
		    data = MSVTable.NewMSVRow();
		    data.ParentObject = obj_data.ID;
		    MSVTable.AddMSVRow(data);
	    }

	    public BACnetMSV(BACnetDataSet.ObjectRow or, BACnetDevice dev) : base(or, dev)
	    {
            // Takes the first row whose ParentObject equals the object row's ID. If none matches,
            // data stays null.
            foreach (BACnetDataSet.MSVRow d in MSVTable)
            {
                if (d.ParentObject == or.ID)
                {
                    data = d;
                    return;
                }
            }
	    }

	    // Encoders 
	    public override Int32 EncodeReadAllProperties(ref byte[] BIPbuff, Int32 index)
        {
		    // The base writes its references first and returns where they end. BIPbuff is pinned
		    // only after that call, since the base receives it by ref.
		    index = base.EncodeReadAllProperties(ref BIPbuff, index);
		    unsafe
		    {
			    fixed (byte* b_ptr = BIPbuff)
			    {
                    // Each property is requested as its identifier encoded under context tag 0.
                    // The returned length advances index.
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_NUMBER_OF_STATES);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATE_TEXT);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT);
			    }
		    }
		    return index;
	    }

	    public override Int32 EncodeReadRefreshProperties(ref byte[] BIPbuff, Int32 index)
        {
		    // A refresh keeps PROP_NUMBER_OF_STATES and PROP_STATE_TEXT but drops
		    // PROP_PRIORITY_ARRAY and PROP_RELINQUISH_DEFAULT.
		    index = base.EncodeReadRefreshProperties(ref BIPbuff, index);
		    unsafe
		    {
			    fixed (byte* b_ptr = BIPbuff)
			    {
    				index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_NUMBER_OF_STATES);
                    index += Bacdcode.encode_context_enumerated(&b_ptr[index], 0, (uint)BACNET_PROPERTY_ID.PROP_STATE_TEXT);
                }
		    }
		    return index;
	    }

	    // Decoders
	    public override unsafe Int32 DecodeReadAllProperties(byte[] BIPbuff, Int32 index)
        {
		    fixed (byte* b_ptr = BIPbuff)
		    {

			    // Position of the current property's identifier, used by the default case so the
			    // base can re-read that property whole.
			    Int32 initindex = index;

			    UInt32 property;
			    uint convEnum;
                UInt32 convValue;

                Int32 len;
			    // One property identifier, context tag 2, is decoded per pass. A negative length
			    // ends the loop.
			    while ((len = Bacdcode.decode_context_enumerated(&b_ptr[index], 2, &property)) >= 0)
                {
                    index += len;

                    // Opening tag 4 is one byte. After it, the first application tag header tells
                    // the cases which type arrived.
                    if (Bacdcode.decode_is_opening_tag_number(&b_ptr[index], 0x04))
                    {
				        index++;

				        byte tag_number;
                        UInt32 len_value_type;
                        // Declared inside the block, so ctr restarts at 0 for each property. Both
                        // list cases use it as the position in their list.
                        Int32 ctr = 0;
                        Int32 tag_len;
                        // A 512-character scratch buffer for state texts, replaced by a larger one
                        // when a string does not fit.
                        char[] str = new char[512];

                        // Check tag for application data
                        tag_len = Bacdcode.decode_tag_number_and_value(&b_ptr[index], &tag_number, &len_value_type);
                        index += tag_len;


                        switch ((BACNET_PROPERTY_ID)property)
                        {
                            case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                                // As in every scalar case, a wrong tag type returns at once and
                                // skips the UpdateAllNeeded reset.
                                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
					                return index;
                                index += Bacdcode.decode_unsigned(&b_ptr[index], len_value_type, &convValue);
                                data.Present_Value = convValue;
                                break;
                            case BACNET_PROPERTY_ID.PROP_STATUS_FLAGS:
				                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BIT_STRING)
					                return index;
                                BACNET_BIT_STRING str_val = new BACNET_BIT_STRING();
                                index += Bacdcode.decode_bitstring(&b_ptr[index], len_value_type, ref str_val);
                                // Keeps only the first byte of the decoded bit string.
                                data.Status_Flags = str_val.val[0];
                                break;
                            case BACNET_PROPERTY_ID.PROP_EVENT_STATE:
				                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
					                return index;
                                index += Bacdcode.decode_enumerated(&b_ptr[index], len_value_type, &convEnum);
                                data.Event_State = (byte)convEnum;
                                break;
                            case BACNET_PROPERTY_ID.PROP_RELIABILITY:
				                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_ENUMERATED)
					                return index;
                                index += Bacdcode.decode_enumerated(&b_ptr[index], len_value_type, &convEnum);
                                data.Reliability = (byte)convEnum;
                                break;
                            case BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE:
				                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_BOOLEAN)
                                    return index;
                                // The Boolean is read from len_value_type. No content bytes
                                // follow, so index does not move.
                                data.Out_Of_Service = Bacdcode.decode_boolean(len_value_type);
                                break;
                            case BACNET_PROPERTY_ID.PROP_NUMBER_OF_STATES:
				                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                    return index;
                                index += Bacdcode.decode_unsigned(&b_ptr[index], len_value_type, &convValue);
                                // The stored count sizes the StateText array. A reply therefore
                                // fills the texts only if this count is already positive, from
                                // earlier in the same reply or a previous one.
                                data.Number_Of_States = convValue;
                                break;
                            case BACNET_PROPERTY_ID.PROP_STATE_TEXT:
                                // With Number_Of_States at 0 the list is not walked, and index is
                                // left just past the first element's header.
                                if (data.Number_Of_States > 0)
                                {
                                    data.State_Text = new StringArray((byte)data.Number_Of_States);
                                    // Steps back over the header just read, because each pass
                                    // begins by adding the tag_len read at the end of the previous
                                    // pass. The loop ends with index on closing tag 4.
                                    index -= tag_len;
                                    while (!Bacdcode.decode_is_closing_tag_number(&b_ptr[index], 0x04))
                                    {
                                        index += tag_len;
                                        // Non-string elements are only stepped over by their
                                        // header. For a string, a length larger than the bytes
                                        // left after index stops decoding.
                                        if (tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_CHARACTER_STRING)
                                        {
					                        // Value extraction
					                        if ((Int64)len_value_type > (Int64)BIPbuff.Length - index)
					                            return index;
					                        // The buffer grows to len_value_type + 1 characters.
					                        // For example, a length of 600 replaces the
					                        // 512-character buffer with one of 601.
					                        if (len_value_type >= (UInt32)str.Length)
					                            str = new char[len_value_type + 1];
					                        fixed (char* str_ptr = str)
					                        {
					                            index += Bacdcode.decode_character_string(&b_ptr[index], len_value_type, str_ptr);
					                        }
					                        // Strings past the array's length are decoded but
					                        // dropped. The stored text takes len_value_type - 1
					                        // characters, so a tag length of 4 stores three
					                        // characters.
					                        if (ctr < ((StringArray)data.State_Text).Value.Length)
						                        ((StringArray)data.State_Text).Value[ctr] = new string(str, 0, (Int32)len_value_type - 1);
                                        }

                                        // Next Loop
                                        tag_len = Bacdcode.decode_tag_number_and_value(&b_ptr[index], &tag_number, &len_value_type);
                                        ctr++;
                                    }
                                }
                                break;
                            case BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY:
                                // A new UIntArray and zero null mask discard slots from any
                                // previous reply.
                                data.Priority_Array = new UIntArray();
                                data.Priority_Array_Null = 0;
                                unsafe
                                {
                                    // Same rewind as the state text loop: each pass first adds the
                                    // header length read at the end of the pass before.
                                    index -= tag_len;
                                    while (!Bacdcode.decode_is_closing_tag_number(&b_ptr[index], 0x04))
                                    {
                                        index += tag_len;
                                        if (tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                        {
					                        // Value extraction
					                        index += Bacdcode.decode_unsigned (&b_ptr[index], len_value_type, &convValue);
						                    // Values beyond UIntArray.Value's length are decoded
						                    // but not stored.
						                    if (ctr < ((UIntArray)data.Priority_Array).Value.Length)
						                        ((UIntArray)data.Priority_Array).Value[ctr] = convValue;
                                        }
                                        else if (tag_number == (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_NULL)
                                            data.Priority_Array_Null |= (UInt16)(1 << ctr);

                                        // Next Loop
                                        tag_len = Bacdcode.decode_tag_number_and_value(&b_ptr[index], &tag_number, &len_value_type);
                                        ctr++;
                                    }
                                }
                                break;
                            case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
				                if (tag_number != (byte)BACNET_APPLICATION_TAG.BACNET_APPLICATION_TAG_UNSIGNED_INT)
                                    return index;
                                index += Bacdcode.decode_unsigned(&b_ptr[index], len_value_type, &convValue);
                                data.Relinquish_Default = convValue;
                                break;
                            default:
			                    // Unknown properties are re-read by the base from initindex. Its
			                    // returned index must land on closing tag 4 to continue.
			                    index = base.DecodeReadAllProperties(BIPbuff, initindex);
                                break;
                        }

                        // A property that does not end exactly on closing tag 4 ends decoding
                        // here, leaving UpdateAllNeeded unchanged.
                        if (!Bacdcode.decode_is_closing_tag_number(&b_ptr[index], 0x04))
                            return index;

                        index++;

                        // The next property's identifier starts right after the closing tag.
                        initindex = index;

                    }
                    else
                    {
                        // Otherwise only opening tag 5 is accepted. index moves past this byte
                        // even on a mismatch, and a match skips five more bytes unread.
                        if (!Bacdcode.decode_is_opening_tag_number(&b_ptr[index++], 0x05))
                            break;
                        index += 5;
                    }
                }
            }
            // Reached only by leaving the loop, not from an early return.
            UpdateAllNeeded = false;
            return index;
    	}

        public override unsafe int EncodeWriteProperty(ref byte[] BIPbuff, int index, BACNET_PROPERTY_ID prop_id, object val)
        {
            fixed (byte* b_ptr = BIPbuff)
            { 
                switch (prop_id)
                {
                    case BACNET_PROPERTY_ID.PROP_PRESENT_VALUE:
                        // null is sent as an application NULL. Anything else must be a boxed
                        // UInt32, or the unboxing cast throws.
                        if (val != null)
                            index += Bacdcode.encode_application_unsigned(&b_ptr[index], (UInt32)val);
                        else
                            index += Bacdcode.encode_application_null(&b_ptr[index]);
                        break;
                    case BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT:
                        // Requires a boxed UInt32. A null val throws NullReferenceException during
                        // unboxing.
                        index += Bacdcode.encode_application_unsigned(&b_ptr[index], (UInt32)val);
                        break;
                    default:
                        // The base encodes any other property from the same index, and its result
                        // is returned.
                        index = base.EncodeWriteProperty(ref BIPbuff, index, prop_id, val);
                        break;
                }
            }
            return index;
        }

        public override Object[] GetObjectData()
        {
            // Eight values in a fixed order, mixing base ObjectRow fields with this row's fields.
            return new Object[] { obj_data.Type, obj_data.Instance, obj_data.Name, data.Present_Value, obj_data.Description, data.Status_Flags, data.Reliability, data.Out_Of_Service };
        }

        public override Object PresentValueFormat(Object val)
        {
            // State_Text may hold DBNull, so it must be excluded before the cast.
            if (data.State_Text != null && !(data.State_Text is DBNull))
            {
                String[] arr = ((StringArray)data.State_Text).Value;
                // The lookup uses the stored Present_Value, not val, and is 1-based. With texts
                // Off, On, Auto, a value of 2 returns "On", while 0 or 4 falls through.
                if (arr.Length > 0 && data.Present_Value > 0 && data.Present_Value <= arr.Length)
                {
                    return arr[(int)data.Present_Value - 1];
                }
            }
            // Without a matching text, val is returned unchanged.
            return val;
        }
    }
}

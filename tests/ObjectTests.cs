/*
 * Drives each object class the way a client would. It checks the property list an object requests,
 * feeds the object a device answer built with Answer, and then asserts the decoded fields, the
 * text PresentValueFormat yields and the bytes EncodeWriteProperty produces. Priority arrays are
 * sent as 16 values with one non-null slot, and each test checks the matching null mask, where bit
 * i is set while slot i is null. The AV table is static and outlives devices, as the Clear test
 * shows. The last tests cover program-source segments, text lookups and XML round trips of the
 * array types under two cultures.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Xunit;
using static BACnet.BACNET_PROPERTY_ID;

namespace BACnet.Tests
{
    public class ObjectTests
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test starts with a fresh device with
        /// instance 1234.
        /// </summary>
        private readonly BACnetDevice dev = new BACnetDevice(1234);

        public ObjectTests()
        {
            // Formatting expectations such as "21.5 °C" and "03/15/2024" assume the invariant
            // culture. RoundTrip changes the culture, so resetting it per test keeps later tests
            // unaffected.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        }

        private static byte[] Write(BACnetObject obj, BACNET_PROPERTY_ID prop, object val)
        {
            // 64 bytes hold every value written here. Only the counted bytes are returned, so each
            // expectation also checks the length.
            byte[] buff = new byte[64];
            int len = obj.EncodeWriteProperty(ref buff, 0, prop, val);
            return buff.Take(len).ToArray();
        }

        // the status flags FAULT and OUT OF SERVICE, as a device sends them
        private static readonly byte[] FaultAndOutOfService = { 0x82, 0x04, 0x50 };

        [Fact]
        public void Analog_objects_read_decode_format_and_write()
        {
            BACnetAI ai = new BACnetAI(1, dev);
            byte[] request = new byte[64];
            // Each 0x09 is context tag 0 with a one-byte length, followed by one property
            // identifier: thirteen entries in all.
            Assert.Equal(new byte[] { 0x09, 77, 0x09, 28, 0x09, 85, 0x09, 31, 0x09, 111, 0x09, 36, 0x09, 103, 0x09, 81,
                0x09, 118, 0x09, 117, 0x09, 69, 0x09, 65, 0x09, 106 }, request.Take(ai.EncodeReadAllProperties(ref request, 0)));

            // PRIORITY_ARRAY was not asked for, yet the decoding must get past its value. That
            // value holds a nested 0x4E ... 0x4F pair with the same tag number 4 as its own
            // brackets, so DecodeInto only passes if the skip ends at the outer closing tag.
            new Answer(ai).Name("Room temp", "Office north")
                .Property(PROP_PRIORITY_ARRAY).Null().Bool(true).Real(1f).Raw(0x4E, 0x21, 0x05, 0x4F).End()    // not asked for: skipped
                .Property(PROP_PRESENT_VALUE).Real(21.5f).End()
                .Property(PROP_DEVICE_TYPE).String("PT1000").End()
                .Property(PROP_STATUS_FLAGS).Raw(FaultAndOutOfService).End()
                .Property(PROP_EVENT_STATE).Enumerated(2).End()
                .Property(PROP_RELIABILITY).Enumerated(7).End()
                .Property(PROP_OUT_OF_SERVICE).Bool(true).End()
                .Property(PROP_UPDATE_INTERVAL).Unsigned(300).End()
                .Property(PROP_UNITS).Enumerated(62).End()
                .Property(PROP_MIN_PRES_VALUE).Real(-50f).End()
                .Property(PROP_MAX_PRES_VALUE).Real(150f).End()
                .Property(PROP_RESOLUTION).Real(0.5f).End()
                .DecodeInto(ai);
            // The row is checked by position: type 0, instance 1, name, present value,
            // description, then the status flags 0x0A. Those flags are wire byte 0x50 reversed,
            // with 0x40 and 0x10 becoming 0x02 and 0x08. Reliability 7 and out of service follow.
            Assert.Equal(new object[] { (ushort)0, 1u, "Room temp", 21.5f, "Office north", (byte)0x0A, (byte)7, true }, ai.GetObjectData());
            Assert.Equal(("PT1000", (byte)2, 300u, (ushort)62), (ai.data.Device_Type, ai.data.Event_State, ai.data.Update_Interval, ai.data.Units));
            Assert.Equal((-50f, 150f, 0.5f), (ai.data.Min_Pres_Value, ai.data.Max_Pres_Value, ai.data.Resolution));
            // Units 62 gives "°C", as the display-text test shows.
            Assert.Equal("21.5 °C", ai.PresentValueFormat(ai.data.Present_Value));
            // 22.5f is 0x41B40000, and the write value is the bare application-tagged real.
            Assert.Equal(new byte[] { 0x44, 0x41, 0xB4, 0x00, 0x00 }, Write(ai, PROP_PRESENT_VALUE, 22.5f));
            // "Hall" plus its character-set byte takes 5 bytes, one more than the header holds, so
            // 0x75 is followed by 0x05.
            Assert.Equal(new byte[] { 0x75, 0x05, 0x00, (byte)'H', (byte)'a', (byte)'l', (byte)'l' }, Write(ai, PROP_OBJECT_NAME, "Hall"));
            // A boolean's value lives in the header, so true is the lone byte 0x11.
            Assert.Equal(new byte[] { 0x11 }, Write(ai, PROP_OUT_OF_SERVICE, true));

            BACnetAO ao = new BACnetAO(2, dev);
            // AO asks for DEVICE_TYPE but AV does not; both end with PRIORITY_ARRAY and
            // RELINQUISH_DEFAULT.
            Assert.Equal(new[] { PROP_OBJECT_NAME, PROP_DESCRIPTION, PROP_PRESENT_VALUE, PROP_DEVICE_TYPE, PROP_STATUS_FLAGS,
                PROP_EVENT_STATE, PROP_RELIABILITY, PROP_OUT_OF_SERVICE, PROP_UNITS, PROP_MIN_PRES_VALUE, PROP_MAX_PRES_VALUE,
                PROP_RESOLUTION, PROP_PRIORITY_ARRAY, PROP_RELINQUISH_DEFAULT }, Answer.Properties(ao));
            BACnetAV av = new BACnetAV(3, dev);
            Assert.Equal(new[] { PROP_OBJECT_NAME, PROP_DESCRIPTION, PROP_PRESENT_VALUE, PROP_STATUS_FLAGS, PROP_EVENT_STATE,
                PROP_RELIABILITY, PROP_OUT_OF_SERVICE, PROP_UNITS, PROP_PRIORITY_ARRAY, PROP_RELINQUISH_DEFAULT }, Answer.Properties(av));

            foreach (BACnetObject obj in new BACnetObject[] { ao, av })
            {
                // Both objects get the same answer, including an error block in [5] for
                // DEVICE_TYPE, which AV never asked for. The decoding must step over it and carry
                // on to the end.
                Answer answer = new Answer(obj).Name("Valve", "").Error(PROP_DEVICE_TYPE)
                    .Property(PROP_PRESENT_VALUE).Real(40f).End()
                    .Property(PROP_UNITS).Enumerated(98).End()
                    .Property(PROP_PRIORITY_ARRAY);
                // Slot 7 gets a real and the other 15 are null, so the mask keeps every bit but
                // bit 7: 0xFFFF without 0x80 is 0xFF7F.
                for (int i = 0; i < 16; i++)
                    answer = i == 7 ? answer.Real(75f) : answer.Null();
                answer.End().Property(PROP_RELINQUISH_DEFAULT).Real(10f).End().DecodeInto(obj);
                Assert.Equal("Valve", obj.obj_data.Name);
                // Unit code 98 from the answer shows as "%", and a whole number prints without
                // decimals.
                Assert.Equal("40 %", obj.PresentValueFormat(40f));
                // Writing null gives the single application-null byte 0x00.
                Assert.Equal(new byte[] { 0x00 }, Write(obj, PROP_PRESENT_VALUE, null));
            }
            Assert.Equal((40f, 75f, (ushort)0xFF7F, 10f), (ao.data.Present_Value, ((FloatArray)ao.data.Priority_Array).Value[7],
                ao.data.Priority_Array_Null, ao.data.Relinquish_Default));
            Assert.Equal((40f, 75f, (ushort)0xFF7F, 10f), (av.data.Present_Value, ((FloatArray)av.data.Priority_Array).Value[7],
                av.data.Priority_Array_Null, av.data.Relinquish_Default));
        }

        [Fact]
        public void Binary_objects_read_decode_format_and_write()
        {
            BACnetBI bi = new BACnetBI(1, dev);
            // Besides the common properties, BI asks for polarity, the two state texts and five
            // further properties.
            Assert.Equal(new[] { PROP_OBJECT_NAME, PROP_DESCRIPTION, PROP_PRESENT_VALUE, PROP_DEVICE_TYPE, PROP_STATUS_FLAGS,
                PROP_EVENT_STATE, PROP_RELIABILITY, PROP_OUT_OF_SERVICE, PROP_POLARITY, PROP_INACTIVE_TEXT, PROP_ACTIVE_TEXT,
                PROP_BI_PRESENT_RESISTANCE, PROP_BI_VALUE_4_RANGE_BELOW_500, PROP_BI_VALUE_4_RANGE_500_1500,
                PROP_BI_VALUE_4_RANGE_1500_2500, PROP_BI_VALUE_4_RANGE_2500_3500, PROP_BI_VALUE_4_RANGE_ABOVE_3500 }, Answer.Properties(bi));
            new Answer(bi).Name("Door", "Main entrance")
                .Property(PROP_PRESENT_VALUE).Enumerated(1).End()
                .Property(PROP_STATUS_FLAGS).Raw(FaultAndOutOfService).End()
                .Property(PROP_RELIABILITY).Enumerated(3).End()
                .Property(PROP_POLARITY).Enumerated(1).End()
                .Property(PROP_INACTIVE_TEXT).String("Closed").End()
                .Property(PROP_ACTIVE_TEXT).String("Open").End()
                .Property(PROP_BI_PRESENT_RESISTANCE).Unsigned(1200).End()
                .Property(PROP_BI_VALUE_4_RANGE_BELOW_500).Enumerated(1).End()
                .Property(PROP_BI_VALUE_4_RANGE_500_1500).Enumerated(2).End()
                .Property(PROP_BI_VALUE_4_RANGE_1500_2500).Enumerated(3).End()
                .Property(PROP_BI_VALUE_4_RANGE_2500_3500).Enumerated(4).End()
                .Property(PROP_BI_VALUE_4_RANGE_ABOVE_3500).Enumerated(5).End()
                .DecodeInto(bi);
            // Type 3 and instance 1, with present value true from enumerated 1. Out of service
            // stays false because the answer does not carry it.
            Assert.Equal(new object[] { (ushort)3, 1u, "Door", true, "Main entrance", (byte)0x0A, (byte)3, false }, bi.GetObjectData());
            Assert.Equal((true, 1200u, (byte)1), (bi.data.Polarity, bi.data.Present_Resistance, bi.data.Extended_Type));
            Assert.Equal(new byte[] { 1, 2, 3, 4, 5 }, new[] { bi.data.Value_4_Range_Below_500, bi.data.Value_4_Range_500_1500,
                bi.data.Value_4_Range_1500_2500, bi.data.Value_4_Range_2500_3500, bi.data.Value_4_Range_Above_3500 });
            // Present values show as the texts the device sent: ACTIVE_TEXT for true,
            // INACTIVE_TEXT for false.
            Assert.Equal(("Open", "Closed"), (bi.PresentValueFormat(true), bi.PresentValueFormat(false)));

            BACnetBO bo = new BACnetBO(2, dev);
            Assert.Equal(new[] { PROP_OBJECT_NAME, PROP_DESCRIPTION, PROP_PRESENT_VALUE, PROP_DEVICE_TYPE, PROP_STATUS_FLAGS,
                PROP_EVENT_STATE, PROP_RELIABILITY, PROP_OUT_OF_SERVICE, PROP_POLARITY, PROP_INACTIVE_TEXT, PROP_ACTIVE_TEXT,
                PROP_PRIORITY_ARRAY, PROP_RELINQUISH_DEFAULT, PROP_BO_SERIAL_NUMBER, PROP_BO_ERROR_CLEAR, PROP_BO_POSITION,
                PROP_BO_ERROR_STATUS, PROP_BO_TEST_COMMAND }, Answer.Properties(bo));
            Answer answer = new Answer(bo).Name("Pump", "")
                .Property(PROP_PRESENT_VALUE).Enumerated(1).End()
                .Property(PROP_EVENT_STATE).Enumerated(1).End()
                .Property(PROP_PRIORITY_ARRAY);
            // Slot 0 is the only non-null one, so only bit 0 is cleared: 0xFFFE.
            for (int i = 0; i < 16; i++)
                answer = i == 0 ? answer.Enumerated(1) : answer.Null();
            answer.End().Property(PROP_RELINQUISH_DEFAULT).Enumerated(1).End()
                .Property(PROP_BO_SERIAL_NUMBER).String("SN-0042").End()
                .Property(PROP_BO_ERROR_CLEAR).Bool(true).End()
                .Property(PROP_BO_POSITION).Unsigned(2).End()
                .Property(PROP_BO_ERROR_STATUS).Unsigned(70000).End()
                .Property(PROP_BO_TEST_COMMAND).Unsigned(3).End()
                .DecodeInto(bo);
            Assert.Equal((true, (byte)1, true, (ushort)0xFFFE, true), (bo.data.Present_Value, bo.data.Event_State,
                ((BoolArray)bo.data.Priority_Array).Value[0], bo.data.Priority_Array_Null, bo.data.Relinquish_Default));
            Assert.Equal(("SN-0042", true, (byte)2, 70000u, (byte)3, (byte)1), (bo.data.Serial_Number, bo.data.Error_Clear,
                bo.data.Position, bo.data.Error_Status, bo.data.Test_Command, bo.data.Extended_Type));
            // No texts were sent for BO, so the default words appear.
            Assert.Equal(("ACTIVE", "INACTIVE"), (bo.PresentValueFormat(true), bo.PresentValueFormat(false)));
            // Present value goes out as an enumeration (0x91 is application tag 9 with one byte).
            // ERROR_CLEAR goes out as a boolean, TEST_COMMAND and POSITION as one-byte unsigned
            // values, and ERROR_STATUS 70000 as a three-byte unsigned value.
            Assert.Equal(new byte[] { 0x91, 0x01 }, Write(bo, PROP_PRESENT_VALUE, true));
            Assert.Equal(new byte[] { 0x11 }, Write(bo, PROP_BO_ERROR_CLEAR, true));
            Assert.Equal(new byte[] { 0x21, 0x03 }, Write(bo, PROP_BO_TEST_COMMAND, (byte)3));
            Assert.Equal(new byte[] { 0x21, 0x02 }, Write(bo, PROP_BO_POSITION, (byte)2));
            Assert.Equal(new byte[] { 0x23, 0x01, 0x11, 0x70 }, Write(bo, PROP_BO_ERROR_STATUS, 70000u));

            BACnetBV bv = new BACnetBV(3, dev);
            answer = new Answer(bv).Name("Night mode", "").Property(PROP_PRESENT_VALUE).Enumerated(0).End()
                .Property(PROP_ACTIVE_TEXT).String("Night").End()
                .Property(PROP_PRIORITY_ARRAY);
            // Slot 15 is the top bit, so the mask is 0x7FFF.
            for (int i = 0; i < 16; i++)
                answer = i == 15 ? answer.Enumerated(1) : answer.Null();
            answer.End().DecodeInto(bv);
            Assert.Equal((true, (ushort)0x7FFF), (((BoolArray)bv.data.Priority_Array).Value[15], bv.data.Priority_Array_Null));
            // Only ACTIVE_TEXT was read, so false still falls back to INACTIVE; enumerated 0 was
            // decoded as false.
            Assert.Equal(("Night", "INACTIVE"), (bv.PresentValueFormat(true), bv.PresentValueFormat(bv.data.Present_Value)));
            Assert.Equal(new byte[] { 0x91, 0x00 }, Write(bv, PROP_PRESENT_VALUE, false));

            // a text longer than the decoder's 512 characters stops the decoding and leaves the text as it was
            new Answer(bv).Property(PROP_INACTIVE_TEXT).String(new string('x', 600)).End().Decode(bv);
            Assert.Equal("", bv.data.Inactive_Text);
        }

        [Fact]
        public void Multi_state_value_reads_state_texts_and_writes()
        {
            BACnetMSV msv = new BACnetMSV(1, dev);
            Assert.Equal(new[] { PROP_OBJECT_NAME, PROP_DESCRIPTION, PROP_PRESENT_VALUE, PROP_STATUS_FLAGS, PROP_EVENT_STATE,
                PROP_RELIABILITY, PROP_OUT_OF_SERVICE, PROP_NUMBER_OF_STATES, PROP_STATE_TEXT, PROP_PRIORITY_ARRAY,
                PROP_RELINQUISH_DEFAULT }, Answer.Properties(msv));
            Assert.Equal(2u, msv.PresentValueFormat(2u));    // no state texts read yet
            // The three state texts follow one another inside a single [4] value and are read into
            // one array.
            Answer answer = new Answer(msv).Name("Fan speed", "")
                .Property(PROP_PRESENT_VALUE).Unsigned(2).End()
                .Property(PROP_NUMBER_OF_STATES).Unsigned(3).End()
                .Property(PROP_STATE_TEXT).String("Off").String("Low").String("High").End()
                .Property(PROP_PRIORITY_ARRAY);
            for (int i = 0; i < 16; i++)
                answer = i == 5 ? answer.Unsigned(3) : answer.Null();
            answer.End().Property(PROP_RELINQUISH_DEFAULT).Unsigned(1).End().DecodeInto(msv);
            Assert.Equal(new[] { "Off", "Low", "High" }, ((StringArray)msv.data.State_Text).Value);
            Assert.Equal((3u, (ushort)0xFFDF, 1u), (((UIntArray)msv.data.Priority_Array).Value[5], msv.data.Priority_Array_Null,
                msv.data.Relinquish_Default));
            // State numbers count from 1, so present value 2 picks the second text, "Low".
            Assert.Equal("Low", msv.PresentValueFormat(msv.data.Present_Value));
            msv.data.Present_Value = 4;
            // 4 lies past the three texts, so the number itself comes back.
            Assert.Equal(4u, msv.PresentValueFormat(4u));
            // Unsigned 3 fits in one byte: 0x21 0x03.
            Assert.Equal(new byte[] { 0x21, 0x03 }, Write(msv, PROP_PRESENT_VALUE, 3u));
        }

        [Fact]
        public void Integer_value_reads_negative_values_and_writes_signed()
        {
            BACnetIV iv = new BACnetIV(1, dev);
            Answer answer = new Answer(iv).Name("Offset", "")
                .Property(PROP_PRESENT_VALUE).Signed(-5).End()
                .Property(PROP_UNITS).Enumerated(62).End()
                .Property(PROP_PRIORITY_ARRAY);
            for (int i = 0; i < 16; i++)
                answer = i == 1 ? answer.Signed(-300) : answer.Null();
            answer.End().Property(PROP_RELINQUISH_DEFAULT).Signed(-1).End().DecodeInto(iv);
            Assert.Equal((-5, -300, (ushort)0xFFFD, -1), (iv.data.Present_Value, ((IntArray)iv.data.Priority_Array).Value[1],
                iv.data.Priority_Array_Null, iv.data.Relinquish_Default));
            // Units 62 again gives "°C", shown after the sign.
            Assert.Equal("-5 °C", iv.PresentValueFormat(iv.data.Present_Value));
            Assert.Equal(new byte[] { 0x32, 0xFE, 0xD4 }, Write(iv, PROP_PRESENT_VALUE, -300));
        }

        [Fact]
        public void Date_and_time_values_read_into_DateTime()
        {
            BACnetDV dv = new BACnetDV(1, dev);
            // 0xA4 is application tag 10 with length 4. The bytes are year since 1900, month, day
            // and weekday, so 124, 3, 15 is 15 March 2024.
            Answer answer = new Answer(dv).Name("Holiday", "")
                .Property(PROP_PRESENT_VALUE).Raw(0xA4, 124, 3, 15, 5).End()
                .Property(PROP_PRIORITY_ARRAY);
            for (int i = 0; i < 16; i++)
                answer = i == 2 ? answer.Raw(0xA4, 125, 12, 24, 3) : answer.Null();
            answer.End().Property(PROP_RELINQUISH_DEFAULT).Raw(0xA4, 100, 1, 1, 6).End().DecodeInto(dv);
            Assert.Equal((new DateTime(2024, 3, 15), new DateTime(2025, 12, 24), (ushort)0xFFFB, new DateTime(2000, 1, 1)),
                (dv.data.Present_Value, ((DateTime[])dv.data.Priority_Array)[2], dv.data.Priority_Array_Null, dv.data.Relinquish_Default));
            // The invariant culture's short date is month/day/year.
            Assert.Equal("03/15/2024", dv.PresentValueFormat(dv.data.Present_Value));

            BACnetTV tv = new BACnetTV(2, dev);
            // 0xB4 is application tag 11 with length 4: hour, minute, second and hundredths. 50
            // hundredths become 500 ms.
            answer = new Answer(tv).Name("Start", "")
                .Property(PROP_PRESENT_VALUE).Raw(0xB4, 13, 45, 30, 50).End()
                .Property(PROP_PRIORITY_ARRAY);
            for (int i = 0; i < 16; i++)
                answer = i == 0 ? answer.Raw(0xB4, 6, 0, 0, 0) : answer.Null();
            // No RELINQUISH_DEFAULT is sent for TV, and the decoding still reaches the end.
            answer.End().DecodeInto(tv);
            Assert.Equal(DateTime.MinValue.Add(new TimeSpan(0, 13, 45, 30, 500)), tv.data.Present_Value);
            Assert.Equal((DateTime.MinValue.AddHours(6), (ushort)0xFFFE), (((DateTime[])tv.data.Priority_Array)[0], tv.data.Priority_Array_Null));
            // The display drops the hundredths.
            Assert.Equal("13:45:30", tv.PresentValueFormat(tv.data.Present_Value));
        }

        /// <summary>
        /// Builds one PROGRAM_SOURCE segment the way a device sends it: property in [1], segment
        /// number in [2], then inside [3] an octet string of length copies of c. The octet header
        /// is written by hand. Past 253 bytes it becomes 0x65, 254 and a two-byte length, and a
        /// 256-character segment still fits in 300 bytes.
        /// </summary>
        private static byte[] SourceSegment(uint segment, char c, int length)
        {
            byte[] buff = new byte[300];
            int len = 0;
            unsafe
            {
                fixed (byte* b = buff)
                {
                    len += Bacdcode.encode_context_enumerated(&b[len], 1, (uint)PROP_PROGRAM_SOURCE);
                    len += Bacdcode.encode_context_unsigned(&b[len], 2, segment);
                    len += Bacdcode.encode_opening_tag(&b[len], 3);
                    b[len++] = 0x65;    // octet string, length in the next byte or, past 253, the next 2
                    if (length > 253) { b[len++] = 254; b[len++] = (byte)(length >> 8); }
                    b[len++] = (byte)length;
                    for (int i = 0; i < length; i++)
                        b[len++] = (byte)c;
                    len += Bacdcode.encode_closing_tag(&b[len], 3);
                }
            }
            return buff.Take(len).ToArray();
        }

        [Fact]
        public void Program_reads_state_and_source()
        {
            BACnetProgram prog = new BACnetProgram(1, dev);
            byte[] request = new byte[64];
            byte[] list = request.Take(prog.EncodeReadAllProperties(ref request, 0)).ToArray();
            // After the seven single-byte identifiers, 0x0A 0x02 0x0A asks for the two-byte
            // identifier 0x020A, and 0x19 0x00 adds array index [1] 0. The answer below replies to
            // this entry under PROGRAM_SOURCE with index 0.
            Assert.Equal(new byte[] { 0x09, 77, 0x09, 28, 0x09, 92, 0x09, 90, 0x09, 111, 0x09, 103, 0x09, 81, 0x0A, 0x02, 0x0A, 0x19, 0x00 }, list);

            // The reply carries property [2], index [3] 0, then 300 inside [4]. The 300 is stored
            // as Source_Len, while Source stays empty.
            new Answer(prog).Name("Lighting", "")
                .Property(PROP_PROGRAM_STATE).Enumerated(2).End()
                .Property(PROP_PROGRAM_CHANGE).Enumerated(1).End()
                .Property(PROP_OUT_OF_SERVICE).Bool(false).End()
                .Context(2, (uint)PROP_PROGRAM_SOURCE).Context(3, 0).Raw(0x4E).Unsigned(300).End()
                .DecodeInto(prog);
            Assert.Equal(((byte)2, (byte)1, 300u, ""), (prog.data.Program_State, prog.data.Program_Change, prog.data.Source_Len, prog.data.Source));
            // Program state 2 displays as RUNNING.
            Assert.Equal("RUNNING", prog.PresentValueFormat(prog.data.Program_State));

            // A segment request repeats the read-all entry with index [1] set to the next segment
            // wanted.
            Assert.Equal(new byte[] { 0x0A, 0x02, 0x0A, 0x19, 0x01 }, request.Take(prog.EncodeReadSource(ref request, 0)));    // segment 1
            // Segment 1 is taken. A second segment 1 and an early segment 3 are still parsed up to
            // the closing [3], which the returned index marks, but the final text shows that
            // neither left a trace.
            foreach (byte[] segment in new[] { SourceSegment(1, 'a', 256), SourceSegment(1, 'x', 256), SourceSegment(3, 'y', 10) })
                Assert.Equal(segment.Length - 1, prog.DecodeReadProgramSource(segment, 0));    // up to the closing [3]
            // Only after segment 1 does the request move on to 2. Its 44 chars bring the text to
            // the 300 given as Source_Len.
            Assert.Equal(new byte[] { 0x0A, 0x02, 0x0A, 0x19, 0x02 }, request.Take(prog.EncodeReadSource(ref request, 0)));    // segment 2
            prog.DecodeReadProgramSource(SourceSegment(2, 'b', 44), 0);
            Assert.Equal(new string('a', 256) + new string('b', 44), prog.data.Source);
            // PROGRAM_CHANGE is written as an enumeration: 0x91 0x04.
            Assert.Equal(new byte[] { 0x91, 0x04 }, Write(prog, PROP_PROGRAM_CHANGE, (byte)4));
        }

        [Fact]
        public void Refresh_is_needed_until_an_answer_is_decoded()
        {
            BACnetBV bv = new BACnetBV(9, dev);
            // A new object starts out needing a full refresh.
            Assert.True(bv.UpdateAllNeeded);
            // The refresh list leaves out name and description and keeps the changing values plus
            // the two texts.
            Assert.Equal(new[] { PROP_PRESENT_VALUE, PROP_STATUS_FLAGS, PROP_EVENT_STATE, PROP_RELIABILITY, PROP_OUT_OF_SERVICE,
                PROP_INACTIVE_TEXT, PROP_ACTIVE_TEXT }, Answer.Properties(bv, refresh: true));
            new Answer(bv).Property(PROP_PRESENT_VALUE).Enumerated(1).End().DecodeInto(bv);
            // An answer with only the present value is enough to clear the flag.
            Assert.False(bv.UpdateAllNeeded);
            // Creating the object added it to the device's list.
            Assert.Contains(bv, dev.Objects);
        }

        [Fact]
        public void Object_made_from_an_existing_row_finds_its_data()
        {
            BACnetAV av = new BACnetAV(7, dev);
            new Answer(av).Name("Setpoint", "Zone 1").Property(PROP_PRESENT_VALUE).Real(19f).End().DecodeInto(av);
            BACnetDevice other = new BACnetDevice(99);
            // Built from an existing row, the second object shares the same data object, not a
            // copy, and joins the other device.
            BACnetAV again = new BACnetAV(av.obj_data, other);
            Assert.Same(av.data, again.data);
            Assert.Equal(av.GetObjectData(), again.GetObjectData());
            Assert.Equal(new BACnetObject[] { again }, other.Objects);
            // The AV table is static and outlives objects and devices; Clear empties it.
            BACnetAV.Clear();
            Assert.Empty(BACnetAV.AVTable);
        }

        [Fact]
        public void Display_text_is_found_by_code()
        {
            Assert.Equal("°C", BACnet.Name.GetUnitText(62));
            // An unknown unit code gives an empty string rather than an exception.
            Assert.Equal("", BACnet.Name.GetUnitText(9999));
            // The reliability table is indexed directly by the numeric code.
            Assert.Equal(("COMMUNICATION FAILURE", "MEMBER FAULT", "TRIPPED"), (BACnet.Name.BACNET_RELIABILITY[12],
                BACnet.Name.BACNET_RELIABILITY[13], BACnet.Name.BACNET_RELIABILITY[15]));
        }

        // two arrays, each one a member among others, written under one culture and read under another
        private static T[] RoundTrip<T>(T value, string written = "de-DE", string read = "")
        {
            // With the defaults, the text is written under de-DE, whose decimal separator is a
            // comma, and read under the culture named by read.
            XmlSerializer xml = new XmlSerializer(typeof(T[]));
            StringWriter text = new StringWriter();
            CultureInfo.CurrentCulture = new CultureInfo(written);
            xml.Serialize(text, new[] { value, value });
            // The culture stays changed after return; the next test's constructor sets it back.
            CultureInfo.CurrentCulture = new CultureInfo(read);
            return (T[])xml.Deserialize(new StringReader(text.ToString()));
        }

        [Fact]
        public void Arrays_survive_xml()
        {
            // Each array gets one non-default slot, so a round trip that loses or shifts a value
            // fails.
            BoolArray b = new BoolArray();
            b.Value[3] = true;
            FloatArray f = new FloatArray();
            f.Value[15] = -2.5f;
            IntArray i = new IntArray();
            i.Value[0] = -7;
            UIntArray u = new UIntArray();
            // 4000000000 is above int.MaxValue, so the full unsigned range is exercised.
            u.Value[8] = 4000000000;
            StringArray s = new StringArray(3);
            // The empty string in the middle checks that an empty entry keeps its place.
            s.Value = new[] { "Off", "", "High" };
            Assert.Equal(new[] { b.Value, b.Value }, RoundTrip(b).Select(a => a.Value));
            Assert.Equal(new[] { f.Value, f.Value }, RoundTrip(f).Select(a => a.Value));
            // The cultures are swapped, so a float written under one culture must also read back
            // under the other.
            Assert.Equal(new[] { f.Value, f.Value }, RoundTrip(f, "", "de-DE").Select(a => a.Value));
            Assert.Equal(new[] { i.Value, i.Value }, RoundTrip(i).Select(a => a.Value));
            Assert.Equal(new[] { u.Value, u.Value }, RoundTrip(u).Select(a => a.Value));
            Assert.Equal(new[] { s.Value, s.Value }, RoundTrip(s).Select(a => a.Value));
        }
    }
}

using System;

namespace BACnet
{
    /// <summary>
    /// A decoded bit string: bit i of the string is bit (i % 8) of val[i / 8]
    /// </summary>
    public struct BACNET_BIT_STRING
    {
        public byte[] val;
    }

    /// <summary>
    /// A decoded date; year counts from 1900, as encoded
    /// </summary>
    public struct BACNET_DATE
    {
        public byte year;
        public byte month;
        public byte day;
        public byte wday;

        public DateTime Convert_to_datetime()
        {
            return new DateTime(year + 1900, month, day);
        }
    }

    /// <summary>
    /// A decoded time of day
    /// </summary>
    public struct BACNET_TIME
    {
        public byte hour;
        public byte min;
        public byte sec;
        public byte hundredths;

        public DateTime Convert_to_datetime()
        {
            return DateTime.MinValue.Add(new TimeSpan(0, hour, min, sec, hundredths * 10));
        }
    }
}

using System;

namespace BACnet
{
    /// <summary>
    /// IEEE-754 single precision values, big-endian on the wire
    /// </summary>
    public static unsafe class Bacreal
    {
        public static int decode_real(byte* apdu, float* value)
        {
            uint bits;
            Bacdcode.decode_unsigned(apdu, 4, &bits);
            *value = BitConverter.Int32BitsToSingle((int)bits);
            return 4;
        }
    }
}

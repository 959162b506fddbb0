using System;
using System.Collections.Generic;

namespace BACnet
{
    /// <summary>
    /// A BACnet device: its instance number and the objects that belong to it
    /// </summary>
    public class BACnetDevice
    {
        public uint Instance;
        public List<BACnetObject> Objects = new List<BACnetObject>();

        public BACnetDevice(uint inst)
        {
            Instance = inst;
        }
    }
}

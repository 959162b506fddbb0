/*
 * Declares the numeric codes shared by the encoders, the decoder and the data tables: object
 * types, property identifiers and application tag numbers, plus uint constants for some
 * properties. These values go unchanged into encoded bytes and into row columns. Editing one
 * therefore changes what is encoded, which branch a switch takes and which label a Name array
 * returns.
 */
using System;

namespace BACnet
{
    /// <summary>
    /// Object types; each value is the position of the type's short label in Name.BACNET_OBJECT_TYPE
    /// </summary>
    public enum BACNET_OBJECT_TYPE
    {
        /// <summary>
        /// Values are sparse; casting any other number gives an unnamed value, which matches no
        /// case in Program's switch.
        /// </summary>
        OBJECT_ANALOG_INPUT = 0,
        OBJECT_ANALOG_OUTPUT = 1,
        OBJECT_ANALOG_VALUE = 2,
        OBJECT_BINARY_INPUT = 3,
        OBJECT_BINARY_OUTPUT = 4,
        OBJECT_BINARY_VALUE = 5,
        OBJECT_PROGRAM = 16,
        OBJECT_MULTI_STATE_VALUE = 19,
        OBJECT_DATE_VALUE = 42,
        OBJECT_INTEGER_VALUE = 45,
        OBJECT_TIME_VALUE = 50
    }

    /// <summary>
    /// Property identifiers; each value is the position of the property's name in Name.BACNET_PROPERTY_ID
    /// </summary>
    public enum BACNET_PROPERTY_ID
    {
        /// <summary>
        /// Sent as the enumerated value of context tag [0] in a read request and [2] in a result,
        /// and compared with the decoded [2] in DecodeReadAllProperties.
        /// </summary>
        PROP_ACTIVE_TEXT = 4,
        PROP_DESCRIPTION = 28,
        PROP_DEVICE_TYPE = 31,
        PROP_EVENT_STATE = 36,
        PROP_INACTIVE_TEXT = 46,
        PROP_MAX_PRES_VALUE = 65,
        PROP_MIN_PRES_VALUE = 69,
        PROP_NUMBER_OF_STATES = 74,
        PROP_OBJECT_NAME = 77,
        PROP_OUT_OF_SERVICE = 81,
        PROP_POLARITY = 84,
        PROP_PRESENT_VALUE = 85,
        PROP_PRIORITY_ARRAY = 87,
        PROP_PROGRAM_CHANGE = 90,
        PROP_PROGRAM_STATE = 92,
        PROP_RELIABILITY = 103,
        PROP_RELINQUISH_DEFAULT = 104,
        PROP_RESOLUTION = 106,
        PROP_STATE_TEXT = 110,
        PROP_STATUS_FLAGS = 111,
        PROP_UNITS = 117,
        PROP_UPDATE_INTERVAL = 118,
        PROP_BI_PRESENT_RESISTANCE = 495,
        PROP_BI_VALUE_4_RANGE_BELOW_500 = 496,
        PROP_BI_VALUE_4_RANGE_500_1500 = 497,
        PROP_BI_VALUE_4_RANGE_1500_2500 = 498,
        PROP_BI_VALUE_4_RANGE_2500_3500 = 499,
        PROP_BI_VALUE_4_RANGE_ABOVE_3500 = 500,
        PROP_BO_SERIAL_NUMBER = 501,
        PROP_BO_ERROR_STATUS = 502,
        PROP_BO_POSITION = 503,
        PROP_BO_ERROR_CLEAR = 504,
        PROP_BO_TEST_COMMAND = 505,
        PROP_PROGRAM_SOURCE = 522
    }

    /// <summary>
    /// Application tag numbers
    /// </summary>
    public enum BACNET_APPLICATION_TAG
    {
        /// <summary>
        /// Tag numbers sit in the high nibble of an application tag octet, so the 0x10 test in
        /// DecodeReadAllProperties is BOOLEAN (1) shifted into that nibble.
        /// </summary>
        BACNET_APPLICATION_TAG_NULL = 0,
        BACNET_APPLICATION_TAG_BOOLEAN = 1,
        BACNET_APPLICATION_TAG_UNSIGNED_INT = 2,
        BACNET_APPLICATION_TAG_SIGNED_INT = 3,
        BACNET_APPLICATION_TAG_REAL = 4,
        BACNET_APPLICATION_TAG_OCTET_STRING = 6,
        /// <summary>
        /// DecodeReadAllProperties takes object name and description only when the value's tag
        /// equals this number.
        /// </summary>
        BACNET_APPLICATION_TAG_CHARACTER_STRING = 7,
        BACNET_APPLICATION_TAG_BIT_STRING = 8,
        BACNET_APPLICATION_TAG_ENUMERATED = 9,
        BACNET_APPLICATION_TAG_DATE = 10,
        BACNET_APPLICATION_TAG_TIME = 11
    }

    /// <summary>
    /// Property identifiers as the uint values that the encoders take
    /// </summary>
    public static class BACnetHelpers
    {
        /// <summary>
        /// const, so each is a compile-time uint usable where the enum member would need a cast,
        /// such as a case label in a switch over a uint.
        /// </summary>
        public const uint PROP_DEVICE_TYPE = (uint)BACNET_PROPERTY_ID.PROP_DEVICE_TYPE;
        public const uint PROP_EVENT_STATE = (uint)BACNET_PROPERTY_ID.PROP_EVENT_STATE;
        public const uint PROP_MAX_PRES_VALUE = (uint)BACNET_PROPERTY_ID.PROP_MAX_PRES_VALUE;
        public const uint PROP_MIN_PRES_VALUE = (uint)BACNET_PROPERTY_ID.PROP_MIN_PRES_VALUE;
        public const uint PROP_OUT_OF_SERVICE = (uint)BACNET_PROPERTY_ID.PROP_OUT_OF_SERVICE;
        public const uint PROP_PRESENT_VALUE = (uint)BACNET_PROPERTY_ID.PROP_PRESENT_VALUE;
        public const uint PROP_PRIORITY_ARRAY = (uint)BACNET_PROPERTY_ID.PROP_PRIORITY_ARRAY;
        public const uint PROP_RELIABILITY = (uint)BACNET_PROPERTY_ID.PROP_RELIABILITY;
        public const uint PROP_RELINQUISH_DEFAULT = (uint)BACNET_PROPERTY_ID.PROP_RELINQUISH_DEFAULT;
        public const uint PROP_RESOLUTION = (uint)BACNET_PROPERTY_ID.PROP_RESOLUTION;
        public const uint PROP_STATUS_FLAGS = (uint)BACNET_PROPERTY_ID.PROP_STATUS_FLAGS;
        public const uint PROP_UNITS = (uint)BACNET_PROPERTY_ID.PROP_UNITS;
        public const uint PROP_UPDATE_INTERVAL = (uint)BACNET_PROPERTY_ID.PROP_UPDATE_INTERVAL;
    }
}

/*
 * Holds lookup tables that turn numeric protocol codes into display text, plus one helper that
 * finds the symbol for an engineering-unit code. Almost every table is meant to be read by
 * position: the code is the index, so the order of entries is the mapping, and inserting or
 * removing an entry shifts every later code. Engineering units are the exception, because their
 * codes are not in list order. BACnetUnitId holds the code for each position of
 * BACNET_ENGINEERING_UNITS, and GetUnitText scans the two arrays together. All members are static
 * fields with no shared mutable logic, so no call order is required.
 */
namespace BACnet
{
    /// <summary>
    /// Has only static members and no instance state, so creating an instance gives nothing beyond
    /// what the static fields already provide. Every array is a public, non-readonly static field,
    /// so code anywhere in the program can replace an array or change one of its entries, and every
    /// other reader then sees the change.
    /// </summary>
    public class Name
    {
        /// <summary>
        /// Short labels for object types, indexed by object-type code. The list has 51 entries and
        /// runs parallel to BACNET_OBJECT_TYPE_SUPPORTED: the same position names the same type in
        /// both. For example, index 0 is "AI" here and "ANALOG_INPUT" there, index 8 is "DEV" and
        /// "DEVICE", and index 30 is "AD" and "ACCESS_DOOR". An index of 51 or above, or a negative
        /// one, throws IndexOutOfRangeException. Any entry added here needs a matching entry at the
        /// same position in the other list.
        /// </summary>
        public static string[] BACNET_OBJECT_TYPE = new string[]{"AI", "AO", "AV", "BI", "BO", 
                    "BV", "CAL", "COM", "DEV", "EE", 
                    "FILE", "GROUP", "LOOP", "MI", "MO", 
                    "NC", "PROG", "SCHED", "AVER", "MSV",
                    "TL", "LSP", "LSZ", "ACC", "PC",
                    "EL", "GG", "TLM", "LC", "SV",
                    "AD", "LO", "AC", "AP", "AR",
                    "AU", "AZ", "CDI", "NS", "BSV",
                    "CHV", "DPV", "DV", "DTPV", "DTV",
                    "IV", "LAV", "OSV", "PIV", "TPV",
                    "TV"};

        /// <summary>
        /// Returns the unit text for a unit code by a linear search of BACnetUnitId, then reads
        /// BACNET_ENGINEERING_UNITS at the position where the code was found. The two arrays are
        /// parallel but in different orders, so the code value cannot be used as an index directly.
        /// For example, GetUnitText(166) finds 166 at position 1 and returns "m / s2", and
        /// GetUnitText(0) finds 0 at position 3 and returns "m2". The search touches at most every
        /// entry of BACnetUnitId on each call and allocates nothing.
        /// </summary>
        public static string GetUnitText(ushort unit_id)
        {
            // The loop is bounded by BACnetUnitId.Length but reads BACNET_ENGINEERING_UNITS with
            // the same index. BACNET_ENGINEERING_UNITS must therefore be at least as long as
            // BACnetUnitId, or a match near the end would throw IndexOutOfRangeException. Keeping
            // the two arrays the same length keeps every position paired.
            for (int c = 0; c < BACnetUnitId.Length; c++)
            {
                // The ushort argument widens to int for this comparison, so it ranges from 0 to
                // 65535 and never equals -1. The -1 slots that sit beside the empty separator
                // strings can therefore never match. If a code appeared twice in BACnetUnitId, the
                // first position would win and the later one would be unreachable.
                if(BACnetUnitId[c] == unit_id)
                {
                    // Returns the text at the same position as the matched code, so the result is
                    // correct only while both arrays keep the same order. Moving an entry in one
                    // array without the other silently gives the wrong symbol rather than an
                    // error.
                    return BACNET_ENGINEERING_UNITS[c];
                }
            }
            // Any code not listed in BACnetUnitId gives an empty string instead of throwing, so
            // callers can pass unchecked input. This is the same text the separator entries hold,
            // so an empty result carries no further meaning.
            return "";
        }

        /// <summary>
        /// Text for the four status flags, at indexes 0 to 3. Each entry is a separate flag, so a
        /// caller showing several set flags has to look up each index on its own. This table does
        /// not combine them.
        /// </summary>
        public static string[] BACNET_STATUS_FLAGS = new string[]{"IN ALARM", "FAULT", "OVERRIDDEN", "OUT OF SERVICE"};
        /// <summary>
        /// Reliability text, indexed by reliability code from 0 ("OK") to 15 ("TRIPPED"); code 11 is
        /// unused and empty. Code 16 or higher throws IndexOutOfRangeException, so values outside
        /// this range must be checked before lookup. Entries are uppercase words separated by
        /// spaces, in the same style as the device-status and event-state tables.
        /// </summary>
        public static string[] BACNET_RELIABILITY = new string[]{
                    "OK", "NO SENSOR", "OVER RANGE","UNDER RANGE", "OPEN LOOP",
                    "SHORTED LOOP", "NO OUTPUT", "UNRELIABLE OTHER", "PROCESS ERROR", "MULTI STATE FAULT",
                    "CONFIGURATION ERROR", "", "COMMUNICATION FAILURE", "MEMBER FAULT", "MONITORED OBJECT FAULT", "TRIPPED"};

        /// <summary>
        /// Device-status text for codes 0 to 5, where index 0 is "OPERATIONAL" and index 5 is
        /// "BACKUP IN PROGRESS". Any other code is outside the array and throws on lookup.
        /// </summary>
        public static string[] BACNET_DEVICE_STATUS = new string[]{"OPERATIONAL", "OPERATIONAL READ ONLY", "DOWNLOAD REQUIRED",
                    "DOWNLOAD IN PROGRESS", "NON OPERATIONAL", "BACKUP IN PROGRESS"};
        /// <summary>
        /// Event-state text for codes 0 to 4. Index 2 is "OFFNORMAL", written as one word unlike
        /// the other multi-word entries. The list stops at "LOW LIMIT", so code 5 and above throw.
        /// </summary>
        public static string[] BACNET_EVENT_STATE = new string[]{"NORMAL", "FAULT", "OFFNORMAL", "HIGH LIMIT", "LOW LIMIT"};
        /// <summary>
        /// Abort-reason names, indexed by abort-reason code. Indexes 0 to 4 are reasons. The final
        /// entry, at index 5, is the MAX_BACNET_ABORT_REASON name, so a lookup of 5 returns that
        /// label instead of throwing. Index 6 and above throw IndexOutOfRangeException.
        /// </summary>
        public static string[] BACNET_ABORT_REASON = new string[]{"ABORT_REASON_OTHER"
                 ,"ABORT_REASON_BUFFER_OVERFLOW"
                 ,"ABORT_REASON_INVALID_APDU_IN_THIS_STATE"
                 ,"ABORT_REASON_PREEMPTED_BY_HIGHER_PRIORITY_TASK"
                 ,"ABORT_REASON_SEGMENTATION_NOT_SUPPORTED"
                 ,"MAX_BACNET_ABORT_REASON"};
        /// <summary>
        /// Reject-reason names for codes 0 to 9. The last entry, at index 10, is the
        /// MAX_BACNET_REJECT_REASON name rather than a real reason, and anything past it throws.
        /// The order here matches the REJECT_ entries later in BACNET_ERROR_CODE after the
        /// buffer-overflow reason.
        /// </summary>
        public static string[] BACNET_REJECT_REASON = new string[]{"REJECT_REASON_OTHER"
                 ,"REJECT_REASON_BUFFER_OVERFLOW"
                 ,"REJECT_REASON_INCONSISTENT_PARAMETERS"
                 ,"REJECT_REASON_INVALID_PARAMETER_DATA_TYPE"
                 ,"REJECT_REASON_INVALID_TAG"
                 ,"REJECT_REASON_MISSING_REQUIRED_PARAMETER"
                 ,"REJECT_REASON_PARAMETER_OUT_OF_RANGE"
                 ,"REJECT_REASON_TOO_MANY_ARGUMENTS"
                 ,"REJECT_REASON_UNDEFINED_ENUMERATION"
                 ,"REJECT_REASON_UNRECOGNIZED_SERVICE"
                 ,"MAX_BACNET_REJECT_REASON"};

        /// <summary>
        /// Error-class names for codes 0 to 7, from ERROR_CLASS_DEVICE to
        /// ERROR_CLASS_COMMUNICATION. Index 8 holds the MAX_BACNET_ERROR_CLASS name. The lookup is
        /// purely positional, so a class added to the list must go before that final entry to keep
        /// the count label last.
        /// </summary>
        public static string[] BACNET_ERROR_CLASS = new string[]{"ERROR_CLASS_DEVICE"
                 ,"ERROR_CLASS_OBJECT"
                 ,"ERROR_CLASS_PROPERTY"
                 ,"ERROR_CLASS_RESOURCES"
                 ,"ERROR_CLASS_SECURITY"
                 ,"ERROR_CLASS_SERVICES"
                 ,"ERROR_CLASS_VT"
                 ,"ERROR_CLASS_COMMUNICATION"
                 ,"MAX_BACNET_ERROR_CLASS"};

        /// <summary>
        /// Error-code names indexed by error code. ERROR_CODE_RESERVED1 holds a position with no
        /// real error so that every later name stays at its code. Removing it would shift every
        /// later entry down by one. The last entry is the MAX_BACNET_ERROR_CODE label. Several
        /// entries repeat abort and reject reasons as error codes, so the same text may appear in
        /// more than one table under different codes.
        /// </summary>
        public static string[] BACNET_ERROR_CODE = new string[]{"ERROR_CODE_OTHER"
                 ,"ERROR_CODE_AUTHENTICATION_FAILED"
                 ,"ERROR_CODE_CONFIGURATION_IN_PROGRESS"
                 ,"ERROR_CODE_DEVICE_BUSY"
                 ,"ERROR_CODE_DYNAMIC_CREATION_NOT_SUPPORTED"
                 ,"ERROR_CODE_FILE_ACCESS_DENIED"
                 ,"ERROR_CODE_INCOMPATIBLE_SECURITY_LEVELS"
                 ,"ERROR_CODE_INCONSISTENT_PARAMETERS"
                 ,"ERROR_CODE_INCONSISTENT_SELECTION_CRITERION"
                 ,"ERROR_CODE_INVALID_DATA_TYPE"
                 ,"ERROR_CODE_INVALID_FILE_ACCESS_METHOD"
                 ,"ERROR_CODE_ERROR_CODE_INVALID_FILE_START_POSITION"
                 ,"ERROR_CODE_INVALID_OPERATOR_NAME"
                 ,"ERROR_CODE_INVALID_PARAMETER_DATA_TYPE"
                 ,"ERROR_CODE_INVALID_TIME_STAMP"
                 ,"ERROR_CODE_KEY_GENERATION_ERROR"
                 ,"ERROR_CODE_MISSING_REQUIRED_PARAMETER"
                 ,"ERROR_CODE_NO_OBJECTS_OF_SPECIFIED_TYPE"
                 ,"ERROR_CODE_NO_SPACE_FOR_OBJECT"
                 ,"ERROR_CODE_NO_SPACE_TO_ADD_LIST_ELEMENT"
                 ,"ERROR_CODE_NO_SPACE_TO_WRITE_PROPERTY"
                 ,"ERROR_CODE_NO_VT_SESSIONS_AVAILABLE"
                 ,"ERROR_CODE_PROPERTY_IS_NOT_A_LIST"
                 ,"ERROR_CODE_OBJECT_DELETION_NOT_PERMITTED"
                 ,"ERROR_CODE_OBJECT_IDENTIFIER_ALREADY_EXISTS"
                 ,"ERROR_CODE_OPERATIONAL_PROBLEM"
                 ,"ERROR_CODE_PASSWORD_FAILURE"
                 ,"ERROR_CODE_READ_ACCESS_DENIED"
                 ,"ERROR_CODE_SECURITY_NOT_SUPPORTED"
                 ,"ERROR_CODE_SERVICE_REQUEST_DENIED"
                 ,"ERROR_CODE_TIMEOUT"
                 ,"ERROR_CODE_UNKNOWN_OBJECT"
                 ,"ERROR_CODE_UNKNOWN_PROPERTY"
                 ,"ERROR_CODE_RESERVED1"
                 ,"ERROR_CODE_UNKNOWN_VT_CLASS"
                 ,"ERROR_CODE_UNKNOWN_VT_SESSION"
                 ,"ERROR_CODE_UNSUPPORTED_OBJECT_TYPE"
                 ,"ERROR_CODE_VALUE_OUT_OF_RANGE"
                 ,"ERROR_CODE_VT_SESSION_ALREADY_CLOSED"
                 ,"ERROR_CODE_VT_SESSION_TERMINATION_FAILURE"
                 ,"ERROR_CODE_WRITE_ACCESS_DENIED"
                 ,"ERROR_CODE_CHARACTER_SET_NOT_SUPPORTED"
                 ,"ERROR_CODE_INVALID_ARRAY_INDEX"
                 ,"ERROR_CODE_COV_SUBSCRIPTION_FAILED"
                 ,"ERROR_CODE_NOT_COV_PROPERTY"
                 ,"ERROR_CODE_OPTIONAL_FUNCTIONALITY_NOT_SUPPORTED"
                 ,"ERROR_CODE_INVALID_CONFIGURATION_DATA"
                 ,"ERROR_CODE_DATATYPE_NOT_SUPPORTED"
                 ,"ERROR_CODE_DUPLICATE_NAME"
                 ,"ERROR_CODE_DUPLICATE_OBJECT_ID"
                 ,"ERROR_CODE_PROPERTY_IS_NOT_AN_ARRAY"
                 ,"ERROR_CODE_ABORT_BUFFER_OVERFLOW"
                 ,"ERROR_CODE_ABORT_INVALID_APDU_IN_THIS_STATE"
                 ,"ERROR_CODE_ABORT_PREEMPTED_BY_HIGHER_PRIORITY_TASK"
                 ,"ERROR_CODE_ABORT_SEGMENTATION_NOT_SUPPORTED"
                 ,"ERROR_CODE_ABORT_PROPRIETARY"
                 ,"ERROR_CODE_ABORT_OTHER"
                 ,"ERROR_CODE_INVALID_TAG"
                 ,"ERROR_CODE_NETWORK_DOWN"
                 ,"ERROR_CODE_REJECT_BUFFER_OVERFLOW"
                 ,"ERROR_CODE_REJECT_INCONSISTENT_PARAMETERS"
                 ,"ERROR_CODE_REJECT_INVALID_PARAMETER_DATA_TYPE"
                 ,"ERROR_CODE_REJECT_INVALID_TAG"
                 ,"ERROR_CODE_REJECT_MISSING_REQUIRED_PARAMETER"
                 ,"ERROR_CODE_REJECT_PARAMETER_OUT_OF_RANGE"
                 ,"ERROR_CODE_REJECT_TOO_MANY_ARGUMENTS"
                 ,"ERROR_CODE_REJECT_UNDEFINED_ENUMERATION"
                 ,"ERROR_CODE_REJECT_UNRECOGNIZED_SERVICE"
                 ,"ERROR_CODE_REJECT_PROPRIETARY"
                 ,"ERROR_CODE_REJECT_OTHER"
                 ,"ERROR_CODE_UNKNOWN_DEVICE"
                 ,"ERROR_CODE_UNKNOWN_ROUTE"
                 ,"ERROR_CODE_VALUE_NOT_INITIALIZED"
                 ,"ERROR_CODE_INVALID_EVENT_STATE"
                 ,"ERROR_CODE_NO_ALARM_CONFIGURED"
                 ,"ERROR_CODE_LOG_BUFFER_FULL"
                 ,"ERROR_CODE_LOGGED_VALUE_PURGED"
                 ,"ERROR_CODE_NO_PROPERTY_SPECIFIED"
                 ,"ERROR_CODE_NOT_CONFIGURED_FOR_TRIGGERED_LOGGING"
                 ,"ERROR_CODE_UNKNOWN_SUBSCRIPTION"
                 ,"ERROR_CODE_PARAMETER_OUT_OF_RANGE"
                 ,"ERROR_CODE_UNKNOWN_FILE_SIZE"
                 ,"ERROR_CODE_BUSY"
                 ,"ERROR_CODE_COMMUNICATION_DISABLED"
                 ,"MAX_BACNET_ERROR_CODE"};


        /// <summary>
        /// Unit symbols in the order of BACnetUnitId, not in code order. The empty strings divide
        /// the list into groups and line up with -1 in BACnetUnitId, as at positions 0, 2, 7 and
        /// 18. Symbols such as "Ω", "°" and "£" are stored as literal characters, so they depend on
        /// the source file being read with an encoding that keeps them. In entries like "\"2" and
        /// "\" water", the escaped double quote is part of the displayed text.
        /// </summary>
        public static string[] BACNET_ENGINEERING_UNITS = new string[]{
                    "",

                    "m / s2",
                    "",
                    "m2",
                    "cm2",
                    "ft2",
                    "\"2",

                    "",
                    "Currency1",
                    "Currency2",
                    "Currency3",
                    "Currency4",
                    "Currency5",
                    "Currency6",
                    "Currency7",
                    "Currency8",
                    "Currency9",
                    "Currency10",
                    "",

                    "mA",
                    "A",
                    "A / m",
                    "A / m2",
                    "A * m2",

                    "F",
                    "H",
                    "Ω",
                    "Ω * m",
                    "mΩ",
                    "kΩ",
                    "MΩ",

                    "S",
                    "S / m",

                    "T",

                    "V",
                    "mV",
                    "kV",
                    "MV",

                    "VA",
                    "kVA",
                    "MVA",
                    "var",
                    "kvar",
                    "Mvar",
                    "V / K",
                    "V / m",
                    "° phase",
                    "Fp",
                    "Wb",
                    "",

                    "J",
                    "kJ",
                    "kJ / kg",
                    "MJ",
                    "Wh",
                    "kWh",
                    "MWh",
                    "Btu",
                    "kBtu",
                    "MBtu",
                    "thm",
                    "t * h",
                    "",

                    "J / kg dry air",
                    "KJ / kg dry air",
                    "MJ / kg dry air",
                    "Btu / £ dry air",
                    "Btu / £",
                    "",

                    "J / °K",
                    "kJ / °K",
                    "MJ / °K",
                    "J / k°K",
                    "",

                    "N",
                    "",

                    "cycle / h",
                    "cycle / min",
                    "Hz",
                    "kHz",
                    "MHz",
                    "/ h",
                    "",

                    "g water / kg dry air",
                    "% relative",
                    "",
                    "mm",
                    "cm",
                    "m",
                    "\"",
                    "ft",
                    "",
                    "cd",
                    "cd / m2",

                    "W / ft2",
                    "W / m2",
                    "lm",
                    "lx",
                    "ft * C",
                    "",

                    "kg",
                    "£",
                    "t",
                    "",
                    "g / s",
                    "g / min",
                    "kg / s",
                    "kg / min",
                    "kg / h",
                    "£ / s",
                    "£ / min",
                    "£ / h",
                    "t / h",
                    "",

                    "mW",
                    "W",
                    "kW",
                    "MW",
                    "Btu / h",
                    "kBtu / h",
                    "HP",
                    "TR",
                    "",
                    "Pa",
                    "hPa",
                    "kPa",
                    "mBar",
                    "Bar",
                    "£ / \"2",
                    "cm water",
                    "\" water",
                    "mm * Hg",
                    "cm * Hg",
                    "\" * Hg",
                    "",

                    "°C",
                    "°K",
                    "°K / h",
                    "°K / min",
                    "°F",
                    "DD * C",
                    "DD * F",
                    "d°F",
                    "d°K",
                    "",

                    "years",
                    "months",
                    "weeks",
                    "days",
                    "h",
                    "min",
                    "sec",
                    "hsec",
                    "msec",
                    "",

                    "Nm",
                    "",
                    "mm / s",
                    "mm / min",
                    "m / s",
                    "m / min",
                    "m / h",
                    "km / h",
                    "ft / s",
                    "ft / min",
                    "mi / h",

                    "",
                    "ft3",
                    "m3",
                    "gal",
                    "l",
                    "US gal",
                    "",

                    "ft3 / s",
                    "ft3 / min",
                    "m3 / s",
                    "m3 / min",
                    "m3 / h",
                    "gal / min",
                    "l / s",
                    "l / min",
                    "l / h",
                    "US gal / min",
                    "",

                    "°",
                    "°C / h",
                    "°C / min",
                    "°F / h",
                    "°F / min",
                    "J * s",
                    "kg / m3",
                    "kWh / m2",
                    "kWh / ft2",
                    "MJ / m2",
                    "MJ / ft2",
                    "",
                    "N * s",
                    "N / m",

                    "ppm",
                    "ppb",

                    "%",
                    "Obs / ft",
                    "Obs / m",
                    "% / s",
                    "/ min",
                    "/ s",
                    "psi / °F",

                    "rad",
                    "rad / s",

                    "rpm",

                    "m2 / N",
                    "W / m / °K",
                    "W / m2 / °K"};

        /// <summary>
        /// Unit code for each position of BACNET_ENGINEERING_UNITS. -1 marks a separator slot with
        /// no code, and GetUnitText can never match it. Codes are not in ascending order and are
        /// not consecutive within the list. For example, positions 0 to 5 hold -1, 166, -1, 0, 116
        /// and 1, which map to "", "m / s2", "", "m2", "cm2" and "ft2". Adding a unit means
        /// inserting its code here at the same position as its symbol there.
        /// </summary>
        public static int[] BACnetUnitId = new int[]{ -1, 166, -1, 0, 116, 1, 115, -1, 105, 106, 107, 108, 109,
            110, 111, 112, 113, 114, -1, 2, 3, 167, 168, 169, 170, 171, 4, 172, 145, 122, 123,
            173, 174, 175, 5, 124, 6, 7, 8, 9, 10, 11, 12, 13, 176, 177, 14, 15, 178, -1, 16,
            17, 125, 126, 18, 19, 146, 20, 147, 148, 21, 22, -1, 23, 149, 150, 24, 117, -1, 127,
            151, 152, 128, -1, 153, -1, 25, 26, 27, 129, 130, 131, -1, 28, 29, -1, 30, 118,
            31, 32, 33, -1, 179, 180, 34, 35, 36, 37, 38, -1, 39, 40, 41, -1, 154, 155, 42,
            43, 44, 119, 45, 46, 156, -1, 132, 47, 48, 49, 50, 157, 51, 52, -1, 53, 133, 54,
            134, 55, 56, 57, 58, 59, 60, 61, -1, 62, 63, 181, 182, 64, 65, 66, 120, 121, -1,
            67, 68, 69, 70, 71, 72, 73, 158, 159, -1, 160, -1, 161, 162, 74, 163, 164, 75, 76,
            77, 78, -1, 79, 80, 81, 82, 83, -1, 142, 84, 85, 165, 135, 86, 87, 88, 136, 89, -1,
            90, 91, 92, 93, 94, 183, 186, 137, 138, 139, 140, 95, 187, 188, 96, 97, 98, 143,
            144, 99, 100, 101, 102, 103, 184, 104, 185, 189, 141 };


        // BACnet Features supported
        public static string[] BACNET_SERVICES_SUPPORTED = new string[]{
            "ACKNOWLEDGE_ALARM",
            "CONFIRMED_COV_NOTIFICATION",
            "CONFIRMED_EVENT_NOTIFICATION",
            "GET_ALARM_SUMMARY",
            "GET_ENROLLMENT_SUMMARY",
            "SUBSCRIBE_COV",
            "ATOMIC_READ_FILE",
            "ATOMIC_WRITE_FILE",
            "ADD_LIST_ELEMENT",
            "REMOVE_LIST_ELEMENT",
            "CREATE_OBJECT",
            "DELETE_OBJECT",
            "READ_PROPERTY",
            "READ_PROP_CONDITIONAL",
            "READ_PROP_MULTIPLE",
            "WRITE_PROPERTY",
            "WRITE_PROP_MULTIPLE",
            "DEVICE_COMMUNICATION_CONTROL",
            "PRIVATE_TRANSFER",
            "TEXT_MESSAGE",
            "REINITIALIZE_DEVICE",
            "VT_OPEN",
            "VT_CLOSE",
            "VT_DATA",
            "AUTHENTICATE",
            "REQUEST_KEY",
            "I_AM",
            "I_HAVE",
            "UNCONFIRMED_COV_NOTIFICATION",
            "UNCONFIRMED_EVENT_NOTIFICATION",
            "UNCONFIRMED_PRIVATE_TRANSFER",
            "UNCONFIRMED_TEXT_MESSAGE",
            "TIME_SYNCHRONIZATION",
            "WHO_HAS",
            "WHO_IS",
            "READ_RANGE",
            "UTC_TIME_SYNCHRONIZATION",
            "LIFE_SAFETY_OPERATION",
            "SUBSCRIBE_COV_PROPERTY",
            "GET_EVENT_INFORMATION"};

        /// <summary>
        /// Full upper-case object-type names, at the same positions as the short labels in
        /// BACNET_OBJECT_TYPE. Both lists hold 51 entries, ending with "TIME_VALUE" and "TV". The
        /// index is the object-type code, so a type's name and its abbreviation are found with the
        /// same index.
        /// </summary>
        public static string[] BACNET_OBJECT_TYPE_SUPPORTED = new string[]{
            "ANALOG_INPUT",
            "ANALOG_OUTPUT",
            "ANALOG_VALUE",
            "BINARY_INPUT",
            "BINARY_OUTPUT",
            "BINARY_VALUE",
            "CALENDAR",
            "COMMAND",
            "DEVICE",
            "EVENT_ENROLLMENT",
            "FILE",
            "GROUP",
            "LOOP",
            "MULTI_STATE_INPUT",
            "MULTI_STATE_OUTPUT",
            "NOTIFICATION_CLASS",
            "PROGRAM",
            "SCHEDULE",
            "AVERAGING",
            "MULTI_STATE_VALUE",
            "TRENDLOG",
            "LIFE_SAFETY_POINT",
            "LIFE_SAFETY_ZONE",
            "ACCUMULATOR",
            "PULSE_CONVERTER",
            "EVENT_LOG",
            "GLOBAL_GROUP",
            "TREND_LOG_MULTIPLE",
            "LOAD_CONTROL",
            "STRUCTURED_VIEW",
            "ACCESS_DOOR",
            "LIGHTING_OUTPUT",
            "ACCESS_CREDENTIAL",
            "ACCESS_POINT",
            "ACCESS_RIGHTS",
            "ACCESS_USER",
            "ACCESS_ZONE",
            "CREDENTIAL_DATA_INPUT",
            "NETWORK_SECURITY",
            "BITSTRING_VALUE",
              "CHARACTERSTRING_VALUE",
              "DATE_PATTERN_VALUE",
              "DATE_VALUE",
              "DATETIME_PATTERN_VALUE",
              "DATETIME_VALUE",
              "INTEGER_VALUE",
              "LARGE_ANALOG_VALUE",
              "OCTETSTRING_VALUE",
              "POSITIVE_INTEGER_VALUE",
              "TIME_PATTERN_VALUE",
              "TIME_VALUE"};

        /// <summary>
        /// State text for the property named PROP_DEV_ACU_STATE in BACNET_PROPERTY_ID. Index 0 is
        /// "NONE", 1 is "OK", 2 is "LOW POWER" and 3 is "FAIL". Any value above 3 throws on lookup.
        /// </summary>
        public static string[] DEV_ACU_STATE = new string[]{"NONE", "OK", "LOW POWER", "FAIL"};
        /// <summary>
        /// Receive text for the property named PROP_DEV_RING_RECEIVE. Index 1 is "RS1", 2 is "RS2"
        /// and 3 is "RS1 &amp; RS2", so index 3 reads as the two lower values together. Index 0 is
        /// "NONE", and values above 3 throw.
        /// </summary>
        public static string[] DEV_RING_RECEIVE = new string[] { "NONE", "RS1", "RS2", "RS1 & RS2" };


        /// <summary>
        /// Program-state text for codes 0 to 5, from "IDLE" to "UNLOADING". These are the states
        /// shown for the property named PROP_PROGRAM_STATE.
        /// </summary>
        public static string[] BACNET_PROGRAM_STATE = new string[]{"IDLE", "LOADING", "RUNNING", "WAITING", "HALTED", "UNLOADING"};

        /// <summary>
        /// Property names indexed by property code. PROP_BLANK_1 keeps its position so later names
        /// stay aligned. After PROP_IS_UTC, a long run of empty strings pads the list so the names
        /// that follow, from PROP_BI_PRESENT_RESISTANCE to PROP_DEV_RING_LOST, sit at higher codes.
        /// Inserting or deleting any entry, padding included, moves all of those later names to
        /// different codes. A code that lands in the padding returns an empty string, and a code
        /// past the final entry throws IndexOutOfRangeException.
        /// </summary>
        public static string[] BACNET_PROPERTY_ID = new string[]{"PROP_ACKED_TRANSITIONS",
              "PROP_ACK_REQUIRED",
              "PROP_ACTION",
              "PROP_ACTION_TEXT",
              "PROP_ACTIVE_TEXT",
              "PROP_ACTIVE_VT_SESSIONS",
              "PROP_ALARM_VALUE",
              "PROP_ALARM_VALUES",
              "PROP_ALL",
              "PROP_ALL_WRITES_SUCCESSFUL",
              "PROP_APDU_SEGMENT_TIMEOUT",
              "PROP_APDU_TIMEOUT",
              "PROP_APPLICATION_SOFTWARE_VERSION",
              "PROP_ARCHIVE",
              "PROP_BIAS",
              "PROP_CHANGE_OF_STATE_COUNT",
              "PROP_CHANGE_OF_STATE_TIME",
              "PROP_NOTIFICATION_CLASS",
              "PROP_BLANK_1",
              "PROP_CONTROLLED_VARIABLE_REFERENCE",
              "PROP_CONTROLLED_VARIABLE_UNITS",
              "PROP_CONTROLLED_VARIABLE_VALUE",
              "PROP_COV_INCREMENT",
              "PROP_DATE_LIST",
              "PROP_DAYLIGHT_SAVINGS_STATUS",
              "PROP_DEADBAND",
              "PROP_DERIVATIVE_CONSTANT",
              "PROP_DERIVATIVE_CONSTANT_UNITS",
              "PROP_DESCRIPTION",
              "PROP_DESCRIPTION_OF_HALT",
              "PROP_DEVICE_ADDRESS_BINDING",
              "PROP_DEVICE_TYPE",
              "PROP_EFFECTIVE_PERIOD",
              "PROP_ELAPSED_ACTIVE_TIME",
              "PROP_ERROR_LIMIT",
              "PROP_EVENT_ENABLE",
              "PROP_EVENT_STATE",
              "PROP_EVENT_TYPE",
              "PROP_EXCEPTION_SCHEDULE",
              "PROP_FAULT_VALUES",
              "PROP_FEEDBACK_VALUE",
              "PROP_FILE_ACCESS_METHOD",
              "PROP_FILE_SIZE",
              "PROP_FILE_TYPE",
              "PROP_FIRMWARE_REVISION",
              "PROP_HIGH_LIMIT",
              "PROP_INACTIVE_TEXT",
              "PROP_IN_PROCESS",
              "PROP_INSTANCE_OF",
              "PROP_INTEGRAL_CONSTANT",
              "PROP_INTEGRAL_CONSTANT_UNITS",
              "PROP_ISSUE_CONFIRMED_NOTIFICATIONS",
              "PROP_LIMIT_ENABLE",
              "PROP_LIST_OF_GROUP_MEMBERS",
              "PROP_LIST_OF_OBJECT_PROPERTY_REFERENCES",
              "PROP_LIST_OF_SESSION_KEYS",
              "PROP_LOCAL_DATE",
              "PROP_LOCAL_TIME",
              "PROP_LOCATION",
              "PROP_LOW_LIMIT",
              "PROP_MANIPULATED_VARIABLE_REFERENCE",
              "PROP_MAXIMUM_OUTPUT",
              "PROP_MAX_APDU_LENGTH_ACCEPTED",
              "PROP_MAX_INFO_FRAMES",
              "PROP_MAX_MASTER",
              "PROP_MAX_PRES_VALUE",
              "PROP_MINIMUM_OFF_TIME",
              "PROP_MINIMUM_ON_TIME",
              "PROP_MINIMUM_OUTPUT",
              "PROP_MIN_PRES_VALUE",
              "PROP_MODEL_NAME",
              "PROP_MODIFICATION_DATE",
              "PROP_NOTIFY_TYPE",
              "PROP_NUMBER_OF_APDU_RETRIES",
              "PROP_NUMBER_OF_STATES",
              "PROP_OBJECT_IDENTIFIER",
              "PROP_OBJECT_LIST",
              "PROP_OBJECT_NAME",
              "PROP_OBJECT_PROPERTY_REFERENCE",
              "PROP_OBJECT_TYPE",
              "PROP_OPTIONAL",
              "PROP_OUT_OF_SERVICE",
              "PROP_OUTPUT_UNITS",
              "PROP_EVENT_PARAMETERS",
              "PROP_POLARITY",
              "PROP_PRESENT_VALUE",
              "PROP_PRIORITY",
              "PROP_PRIORITY_ARRAY",
              "PROP_PRIORITY_FOR_WRITING",
              "PROP_PROCESS_IDENTIFIER",
              "PROP_PROGRAM_CHANGE",
              "PROP_PROGRAM_LOCATION",
              "PROP_PROGRAM_STATE",
              "PROP_PROPORTIONAL_CONSTANT",
              "PROP_PROPORTIONAL_CONSTANT_UNITS",
              "PROP_PROTOCOL_CONFORMANCE_CLASS",
              "PROP_PROTOCOL_OBJECT_TYPES_SUPPORTED",
              "PROP_PROTOCOL_SERVICES_SUPPORTED",
              "PROP_PROTOCOL_VERSION",
              "PROP_READ_ONLY",
              "PROP_REASON_FOR_HALT",
              "PROP_RECIPIENT",
              "PROP_RECIPIENT_LIST",
              "PROP_RELIABILITY",
              "PROP_RELINQUISH_DEFAULT",
              "PROP_REQUIRED",
              "PROP_RESOLUTION",
              "PROP_SEGMENTATION_SUPPORTED",
              "PROP_SETPOINT",
              "PROP_SETPOINT_REFERENCE",
              "PROP_STATE_TEXT",
              "PROP_STATUS_FLAGS",
              "PROP_SYSTEM_STATUS",
              "PROP_TIME_DELAY",
              "PROP_TIME_OF_ACTIVE_TIME_RESET",
              "PROP_TIME_OF_STATE_COUNT_RESET",
              "PROP_TIME_SYNCHRONIZATION_RECIPIENTS",
              "PROP_UNITS",
              "PROP_UPDATE_INTERVAL",
              "PROP_UTC_OFFSET",
              "PROP_VENDOR_IDENTIFIER",
              "PROP_VENDOR_NAME",
              "PROP_VT_CLASSES_SUPPORTED",
              "PROP_WEEKLY_SCHEDULE",
              "PROP_ATTEMPTED_SAMPLES",
              "PROP_AVERAGE_VALUE",
              "PROP_BUFFER_SIZE",
              "PROP_CLIENT_COV_INCREMENT",
              "PROP_COV_RESUBSCRIPTION_INTERVAL",
              "PROP_CURRENT_NOTIFY_TIME",
              "PROP_EVENT_TIME_STAMPS",
              "PROP_LOG_BUFFER",
              "PROP_LOG_DEVICE_OBJECT_PROPERTY",
              "PROP_ENABLE",
              "PROP_LOG_INTERVAL",
              "PROP_MAXIMUM_VALUE",
              "PROP_MINIMUM_VALUE",
              "PROP_NOTIFICATION_THRESHOLD",
              "PROP_PREVIOUS_NOTIFY_TIME",
              "PROP_PROTOCOL_REVISION",
              "PROP_RECORDS_SINCE_NOTIFICATION",
              "PROP_RECORD_COUNT",
              "PROP_START_TIME",
              "PROP_STOP_TIME",
              "PROP_STOP_WHEN_FULL",
              "PROP_TOTAL_RECORD_COUNT",
              "PROP_VALID_SAMPLES",
              "PROP_WINDOW_INTERVAL",
              "PROP_WINDOW_SAMPLES",
              "PROP_MAXIMUM_VALUE_TIMESTAMP",
              "PROP_MINIMUM_VALUE_TIMESTAMP",
              "PROP_VARIANCE_VALUE",
              "PROP_ACTIVE_COV_SUBSCRIPTIONS",
              "PROP_BACKUP_FAILURE_TIMEOUT",
              "PROP_CONFIGURATION_FILES",
              "PROP_DATABASE_REVISION",
              "PROP_DIRECT_READING",
              "PROP_LAST_RESTORE_TIME",
              "PROP_MAINTENANCE_REQUIRED",
              "PROP_MEMBER_OF",
              "PROP_MODE",
              "PROP_OPERATION_EXPECTED",
              "PROP_SETTING",
              "PROP_SILENCED",
              "PROP_TRACKING_VALUE",
              "PROP_ZONE_MEMBERS",
              "PROP_LIFE_SAFETY_ALARM_VALUES",
              "PROP_MAX_SEGMENTS_ACCEPTED",
              "PROP_PROFILE_NAME",
              "PROP_AUTO_SLAVE_DISCOVERY",
              "PROP_MANUAL_SLAVE_ADDRESS_BINDING",
              "PROP_SLAVE_ADDRESS_BINDING",
              "PROP_SLAVE_PROXY_ENABLE",
              "PROP_LAST_NOTIFY_RECORD",
              "PROP_SCHEDULE_DEFAULT",
              "PROP_ACCEPTED_MODES",
              "PROP_ADJUST_VALUE",
              "PROP_COUNT",
              "PROP_COUNT_BEFORE_CHANGE",
              "PROP_COUNT_CHANGE_TIME",
              "PROP_COV_PERIOD",
              "PROP_INPUT_REFERENCE",
              "PROP_LIMIT_MONITORING_INTERVAL",
              "PROP_LOGGING_DEVICE",
              "PROP_LOGGING_RECORD",
              "PROP_PRESCALE",
              "PROP_PULSE_RATE",
              "PROP_SCALE",
              "PROP_SCALE_FACTOR",
              "PROP_UPDATE_TIME",
              "PROP_VALUE_BEFORE_CHANGE",
              "PROP_VALUE_SET",
              "PROP_VALUE_CHANGE_TIME",
              "PROP_ALIGN_INTERVALS",
              "PROP_GROUP_MEMBER_NAMES",
              "PROP_INTERVAL_OFFSET",
              "PROP_LAST_RESTART_REASON",
              "PROP_LOGGING_TYPE",
              "PROP_MEMBER_STATUS_FLAGS",
              "PROP_NOTIFICATION_PERIOD",
              "PROP_PREVIOUS_NOTIFY_RECORD",
              "PROP_REQUESTED_UPDATE_INTERVAL",
              "PROP_RESTART_NOTIFICATION_RECIPIENTS",
              "PROP_TIME_OF_DEVICE_RESTART",
              "PROP_TIME_SYNCHRONIZATION_INTERVAL",
              "PROP_TRIGGER",
              "PROP_UTC_TIME_SYNCHRONIZATION_RECIPIENTS",
              "PROP_NODE_SUBTYPE",
              "PROP_NODE_TYPE",
              "PROP_STRUCTURED_OBJECT_LIST",
              "PROP_SUBORDINATE_ANNOTATIONS",
              "PROP_SUBORDINATE_LIST",
              "PROP_ACTUAL_SHED_LEVEL",
              "PROP_DUTY_WINDOW",
              "PROP_EXPECTED_SHED_LEVEL",
              "PROP_FULL_DUTY_BASELINE",
              "PROP_BLINK_PRIORITY_THRESHOLD",
              "PROP_BLINK_TIME",
              "PROP_REQUESTED_SHED_LEVEL" ,
              "PROP_SHED_DURATION" ,
              "PROP_SHED_LEVEL_DESCRIPTIONS" ,
              "PROP_SHED_LEVELS" ,
              "PROP_STATE_DESCRIPTION" ,
              "PROP_FADE_TIME" ,
              "PROP_LIGHTING_COMMAND" ,
              "PROP_LIGHTING_COMMAND_PRIORITY" ,
              "PROP_DOOR_ALARM_STATE" ,
              "PROP_DOOR_EXTENDED_PULSE_TIME" ,
              "PROP_DOOR_MEMBERS" ,
              "PROP_DOOR_OPEN_TOO_LONG_TIME" ,
              "PROP_DOOR_PULSE_TIME" ,
              "PROP_DOOR_STATUS" ,
              "PROP_DOOR_UNLOCK_DELAY_TIME" ,
              "PROP_LOCK_STATUS" ,
              "PROP_MASKED_ALARM_VALUES" ,
              "PROP_SECURED_STATUS" ,
              "PROP_OFF_DELAY" ,
              "PROP_ON_DELAY" ,
              "PROP_POWER" ,
              "PROP_POWER_ON_VALUE" ,
              "PROP_PROGRESS_VALUE" ,
              "PROP_RAMP_RATE" ,
              "PROP_STEP_INCREMENT" ,
              "PROP_SYSTEM_FAILURE_VALUE" ,
              "PROP_ABSENTEE_LIMIT" ,
              "PROP_ACCESS_ALARM_EVENTS" ,
              "PROP_ACCESS_DOORS" ,
              "PROP_ACCESS_EVENT" ,
              "PROP_ACCESS_EVENT_AUTHENTICATION_FACTOR" ,
              "PROP_ACCESS_EVENT_CREDENTIAL" ,
              "PROP_ACCESS_EVENT_TIME" ,
              "PROP_ACCESS_RULES" ,
              "PROP_ACCESS_RULES_ENABLE" ,
              "PROP_ACCESS_TRANSACTION_EVENTS" ,
              "PROP_ACCOMPANIED" ,
              "PROP_ACTIVATION_TIME" ,
              "PROP_ACTIVE_AUTHENTICATION_POLICY" ,
              "PROP_ASSIGNED_ACCESS_RIGHTS" ,
              "PROP_AUTHENTICATION_FACTOR_INPUT_LIST" ,
              "PROP_AUTHENTICATION_FACTORS" ,
              "PROP_AUTHENTICATION_POLICY_LIST" ,
              "PROP_AUTHENTICATION_POLICY_NAMES" ,
              "PROP_AUTHORIZATION_MODE" ,
              "PROP_BELONGS_TO" ,
              "PROP_CREDENTIAL_DISABLE" ,
              "PROP_CREDENTIAL_STATUS" ,
              "PROP_CREDENTIALS" ,
              "PROP_CREDENTIALS_IN_ZONE" ,
              "PROP_DAYS_REMAINING" ,
              "PROP_ENTRY_POINTS" ,
              "PROP_EXIT_POINTS" ,
              "PROP_EXPIRY_TIME" ,
              "PROP_EXTENDED_TIME_ENABLE" ,
              "PROP_FAILED_ATTEMPT_EVENTS" ,
              "PROP_FAILED_ATTEMPTS" ,
              "PROP_FAILED_ATTEMPTS_TIME" ,
              "PROP_FORMAT_CLASS_SUPPORTED" ,
              "PROP_FORMAT_TYPE" ,
              "PROP_LAST_ACCESS_EVENT" ,
              "PROP_LAST_ACCESS_POINT" ,
              "PROP_LAST_CREDENTIAL_ADDED" ,
              "PROP_LAST_CREDENTIAL_ADDED_TIME" ,
              "PROP_LAST_CREDENTIAL_REMOVED" ,
              "PROP_LAST_CREDENTIAL_REMOVED_TIME" ,
              "PROP_LAST_USE_TIME" ,
              "PROP_LOCKDOWN" ,
              "PROP_LOCKDOWN_RELINQUISH_TIME" ,
              "PROP_MASTER_EXEMPTION" ,
              "PROP_MAX_FAILED_ATTEMPTS" ,
              "PROP_MEMBERS" ,
              "PROP_MASTER_POINT" ,
              "PROP_NUMBER_OF_AUTHENTICATION_POLICIES" ,
              "PROP_OCCUPANCY_COUNT" ,
              "PROP_OCCUPANCY_COUNT_ENABLE" ,
              "PROP_OCCUPANCY_COUNT_EXEMPTION" ,
              "PROP_OCCUPANCY_LOWER_THRESHOLD" ,
              "PROP_OCCUPANCY_LOWER_THRESHOLD_ENFORCED" ,
              "PROP_OCCUPANCY_STATE" ,
              "PROP_OCCUPANCY_UPPER_LIMIT" ,
              "PROP_OCCUPANCY_UPPER_LIMIT_ENFORCED" ,
              "PROP_PASSBACK_EXEMPTION" ,
              "PROP_PASSBACK_MODE" ,
              "PROP_PASSBACK_TIMEOUT" ,
              "PROP_POSITIVE_ACCESS_RULES" ,
              "PROP_READ_STATUS" ,
              "PROP_REASON_FOR_DISABLE" ,
              "PROP_THREAT_AUTHORITY" ,
              "PROP_THREAT_LEVEL" ,
              "PROP_TRACE_FLAG" ,
              "PROP_TRANSACTION_NOTIFICATION_CLASS" ,
              "PROP_USER_EXTERNAL_IDENTIFIER" ,
              "PROP_CHARACTER_SET" ,
              "PROP_STRICT_CHARACTER_MODE" ,
              "PROP_BACKUP_AND_RESTORE_STATE" ,
              "PROP_BACKUP_PREPARATION_TIME" ,
              "PROP_RESTORE_PREPARATION_TIME" ,
              "PROP_USER_INFORMATION_REFERENCE" ,
              "PROP_USER_NAME" ,
              "PROP_USER_TYPE" ,
              "PROP_USES_REMAINING" ,
              "PROP_VENDOR_FORMAT_IDENTIFIER" ,
              "PROP_ZONE_FROM" ,
              "PROP_ZONE_TO" ,
              "PROP_BINARY_ACTIVE_VALUE" ,
              "PROP_BINARY_INACTIVE_VALUE" ,
              "PROP_BIT_MASK" ,
              "PROP_BIT_TEXT" ,
              "PROP_IS_UTC" ,
              "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",
            "",   
            
            "PROP_BI_PRESENT_RESISTANCE",
            "PROP_BI_VALUE_4_RANGE_BELOW_500",
            "PROP_BI_VALUE_4_RANGE_500_1500",
            "PROP_BI_VALUE_4_RANGE_1500_2500",
            "PROP_BI_VALUE_4_RANGE_2500_3500",
            "PROP_BI_VALUE_4_RANGE_ABOVE_3500",
            "PROP_BO_SERIAL_NUMBER",
            "PROP_BO_ERROR_STATUS",
            "PROP_BO_POSITION",
            "PROP_BO_ERROR_CLEAR",
            "PROP_BO_TEST_COMMAND",
            "PROP_DEV_SERVICE_MODE",
            "PROP_DEV_SERVICE_PASSWORD",
            "PROP_DEV_BACKUP_POWER",
            "PROP_DEV_ACU_ENABLE",
            "PROP_DEV_ACU_LOW_VOLTAGE",
            "PROP_DEV_ACU_STATE",
            "PROP_DEV_ACU_CURRENT",
            "PROP_DEV_ACU_VOLTAGE",
            "PROP_DEV_RING_FAIL",
            "PROP_DEV_RING_RECEIVE",
            "PROP_DEV_RESET_BUTTON",
            "PROP_DEV_LOCAL_ALARM",
            "PROP_DEV_REMOTE_ALARM",
            "PROP_DEV_LOCAL_FAIL",
            "PROP_DEV_REMOTE_FAIL",
            "PROP_DEV_FLAPS_LOCK",
            "PROP_PROGRAM_SOURCE" ,
            "PROP_PROGRAM_CODE" ,
            "PROP_PROGRAM_NET_OBJECTS",
            "PROP_DEV_RING_LOST"
        };
         

    }
}

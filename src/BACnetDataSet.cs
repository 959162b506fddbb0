/*
 * Defines typed ADO.NET tables and rows for object data: an Object table holding type, instance,
 * name and description, plus a table per object type. Table turns alternating name and default
 * arguments into columns whose type is the default's type. It also creates rows through a
 * delegate, so NewRow returns the typed row. TypeTable appends four status columns after each
 * type's own columns. Row properties read and write their column through Get and Set, which take
 * the column name from the calling property. Because of this, each property name must equal a
 * column name and each property type must be the column's exact type.
 */
using System;
using System.Data;
using System.Runtime.CompilerServices;

namespace BACnet
{
    /// <summary>
    /// The typed DataSet behind the object classes: the Object table, one table for each object
    /// type, and a typed row for each
    /// </summary>
    public class BACnetDataSet : DataSet
    {
        /// <summary>
        /// A typed table; its columns are given as name and default pairs, and a null default makes an object column
        /// </summary>
        public abstract class Table<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            /// <summary>
            /// Builds the typed row from the DataRowBuilder; NewRowFromBuilder calls it, which is
            /// how DataTable.NewRow ends up returning a TRow.
            /// </summary>
            private readonly Func<DataRowBuilder, TRow> create;

            /// <summary>
            /// columns alternate name and default value, so their count must be even.
            /// </summary>
            protected Table(string name, Func<DataRowBuilder, TRow> create, params object[] columns)
            {
                TableName = name;
                this.create = create;
                AddColumns(columns);
            }

            /// <summary>
            /// Walks the pairs: columns[i] is the name and columns[i+1] the default. An odd count
            /// makes columns[i + 1] throw IndexOutOfRangeException on the last name, and a repeated
            /// name makes Columns.Add throw DuplicateNameException.
            /// </summary>
            protected void AddColumns(params object[] columns)
            {
                for (int i = 0; i < columns.Length; i += 2)
                {
                    // The default's runtime type decides the column type: (byte)0 gives a Byte
                    // column, 0u a UInt32, "" a String and false a Boolean.
                    object def = columns[i + 1];
                    // A null default can give no type, so such a column holds object and takes any
                    // value.
                    DataColumn column = Columns.Add((string)columns[i], def == null ? typeof(object) : def.GetType());
                    // A null default leaves DefaultValue as DBNull, so new rows read DBNull.Value
                    // from that column until it is set.
                    if (def != null)
                        column.DefaultValue = def;
                }
            }

            /// <summary>
            /// DataTable uses the row type when it creates arrays of rows, so these come out as
            /// TRow[].
            /// </summary>
            protected override Type GetRowType()
            {
                return typeof(TRow);
            }

            /// <summary>
            /// Called by DataTable.NewRow; delegating to create lets one base class serve every row
            /// type.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return create(builder);
            }
        }

        /// <summary>
        /// The table of one object type: ParentObject and the status columns that every type has, then its own
        /// </summary>
        public abstract class TypeTable<TRow> : Table<TRow> where TRow : DataRow
        {
            /// <summary>
            /// The base constructor adds the type's own columns first, so the four common columns
            /// always come last. Their position therefore differs between types, and they must be
            /// reached by name.
            /// </summary>
            protected TypeTable(string name, Func<DataRowBuilder, TRow> create, params object[] columns)
                : base(name, create, columns)
            {
                // 0 gives ParentObject an Int32 column, the same type as the Object table's ID;
                // the other three common columns are Byte, Byte and Boolean.
                AddColumns("ParentObject", 0, "Status_Flags", (byte)0, "Reliability", (byte)0, "Out_Of_Service", false);
            }
        }

        /// <summary>
        /// A typed row: each property reads and writes the column of its own name
        /// </summary>
        public abstract class Row : DataRow
        {
            /// <summary>
            /// Rows are made only through a table's builder, which is passed on to DataRow.
            /// </summary>
            protected Row(DataRowBuilder rb) : base(rb) { }

            /// <summary>
            /// CallerMemberName fills column with the calling property's name, so Present_Value's
            /// getter reads the Present_Value column. The cast unboxes, so T must be the column's
            /// exact type. A DBNull value throws InvalidCastException for any T except object, and
            /// a name with no column makes the indexer throw ArgumentException.
            /// </summary>
            protected T Get<T>([CallerMemberName] string column = null)
            {
                return (T)this[column];
            }

            /// <summary>
            /// Follows the same name rule as Get; the DataRow indexer converts the value to the
            /// column type where it can and rejects a value it cannot convert.
            /// </summary>
            protected void Set(object value, [CallerMemberName] string column = null)
            {
                this[column] = value;
            }
        }

        /// <summary>
        /// Row base for every type table; its four properties map to the columns that TypeTable
        /// appends.
        /// </summary>
        public abstract class TypeRow : Row
        {
            protected TypeRow(DataRowBuilder rb) : base(rb) { }
            public int ParentObject { get { return Get<int>(); } set { Set(value); } }
            public byte Status_Flags { get { return Get<byte>(); } set { Set(value); } }
            public byte Reliability { get { return Get<byte>(); } set { Set(value); } }
            public bool Out_Of_Service { get { return Get<bool>(); } set { Set(value); } }
        }

        /// <summary>
        /// Holds one row per object: Type as UInt16, Instance as UInt32, and Name and Description
        /// as strings defaulting to empty.
        /// </summary>
        public class ObjectDataTable : Table<ObjectRow>
        {
            public ObjectDataTable()
                : base("Object", b => new ObjectRow(b), "Type", (ushort)0, "Instance", 0u, "Name", "", "Description", "")
            {
                // ID is added outside the pairs because it needs AutoIncrement and Unique. With
                // the default seed 0 and step 1 the first row gets ID 0 and the next gets 1, and a
                // row with a repeated ID is rejected by the unique constraint.
                Columns.Add(new DataColumn("ID", typeof(int)) { AutoIncrement = true, Unique = true });
            }
            /// <summary>
            /// NewRow goes through NewRowFromBuilder, which builds an ObjectRow, so the cast holds.
            /// </summary>
            public ObjectRow NewObjectRow() { return (ObjectRow)NewRow(); }
            /// <summary>
            /// The row joins the table only here; a row from NewObjectRow that is never added stays
            /// detached.
            /// </summary>
            public void AddObjectRow(ObjectRow row) { Rows.Add(row); }
        }

        public class ObjectRow : Row
        {
            /// <summary>
            /// internal: rows come from the table's builder, not from code outside the assembly.
            /// </summary>
            internal ObjectRow(DataRowBuilder rb) : base(rb) { }
            public int ID { get { return Get<int>(); } set { Set(value); } }
            /// <summary>
            /// ushort, to match the (ushort)0 default; BACnetObject casts the BACNET_OBJECT_TYPE
            /// value into it.
            /// </summary>
            public ushort Type { get { return Get<ushort>(); } set { Set(value); } }
            public uint Instance { get { return Get<uint>(); } set { Set(value); } }
            public string Name { get { return Get<string>(); } set { Set(value); } }
            public string Description { get { return Get<string>(); } set { Set(value); } }
        }

        /// <summary>
        /// Analog input columns, each typed by its default: for example, Units is UInt16,
        /// Update_Interval UInt32 and the value columns Single.
        /// </summary>
        public class AIDataTable : TypeTable<AIRow>
        {
            public AIDataTable()
                : base("AI", b => new AIRow(b), "Present_Value", 0f, "Device_Type", "", "Event_State", (byte)0,
                    "Update_Interval", 0u, "Units", (ushort)0, "Min_Pres_Value", 0f, "Max_Pres_Value", 0f, "Resolution", 0f) { }
            /// <summary>
            /// Creates a detached row and then adds it, in the same pattern as the Object table.
            /// </summary>
            public AIRow NewAIRow() { return (AIRow)NewRow(); }
            public void AddAIRow(AIRow row) { Rows.Add(row); }
        }

        /// <summary>
        /// Each property type repeats its column's default type, so Get's unboxing succeeds;
        /// changing one side alone breaks reads.
        /// </summary>
        public class AIRow : TypeRow
        {
            internal AIRow(DataRowBuilder rb) : base(rb) { }
            public float Present_Value { get { return Get<float>(); } set { Set(value); } }
            public string Device_Type { get { return Get<string>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public uint Update_Interval { get { return Get<uint>(); } set { Set(value); } }
            public ushort Units { get { return Get<ushort>(); } set { Set(value); } }
            public float Min_Pres_Value { get { return Get<float>(); } set { Set(value); } }
            public float Max_Pres_Value { get { return Get<float>(); } set { Set(value); } }
            public float Resolution { get { return Get<float>(); } set { Set(value); } }
        }

        /// <summary>
        /// Priority_Array has a null default and so an object column that can hold any value;
        /// reading it before it is set yields DBNull.Value.
        /// </summary>
        public class AODataTable : TypeTable<AORow>
        {
            public AODataTable()
                : base("AO", b => new AORow(b), "Present_Value", 0f, "Device_Type", "", "Event_State", (byte)0,
                    "Units", (ushort)0, "Min_Pres_Value", 0f, "Max_Pres_Value", 0f, "Resolution", 0f,
                    "Priority_Array", null, "Priority_Array_Null", (ushort)0, "Relinquish_Default", 0f) { }
            public AORow NewAORow() { return (AORow)NewRow(); }
            public void AddAORow(AORow row) { Rows.Add(row); }
        }

        public class AORow : TypeRow
        {
            internal AORow(DataRowBuilder rb) : base(rb) { }
            public float Present_Value { get { return Get<float>(); } set { Set(value); } }
            public string Device_Type { get { return Get<string>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public ushort Units { get { return Get<ushort>(); } set { Set(value); } }
            public float Min_Pres_Value { get { return Get<float>(); } set { Set(value); } }
            public float Max_Pres_Value { get { return Get<float>(); } set { Set(value); } }
            public float Resolution { get { return Get<float>(); } set { Set(value); } }
            /// <summary>
            /// Returns whatever was stored, or DBNull.Value while unset, because the column has no
            /// default.
            /// </summary>
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public float Relinquish_Default { get { return Get<float>(); } set { Set(value); } }
        }

        /// <summary>
        /// Shares AO's Priority_Array, Priority_Array_Null and Relinquish_Default columns, with
        /// Relinquish_Default a Single like Present_Value.
        /// </summary>
        public class AVDataTable : TypeTable<AVRow>
        {
            public AVDataTable()
                : base("AV", b => new AVRow(b), "Present_Value", 0f, "Event_State", (byte)0, "Units", (ushort)0,
                    "Priority_Array", null, "Priority_Array_Null", (ushort)0, "Relinquish_Default", 0f) { }
            public AVRow NewAVRow() { return (AVRow)NewRow(); }
            public void AddAVRow(AVRow row) { Rows.Add(row); }
        }

        public class AVRow : TypeRow
        {
            internal AVRow(DataRowBuilder rb) : base(rb) { }
            public float Present_Value { get { return Get<float>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public ushort Units { get { return Get<ushort>(); } set { Set(value); } }
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public float Relinquish_Default { get { return Get<float>(); } set { Set(value); } }
        }

        /// <summary>
        /// Present_Value and Polarity are Boolean columns, the five Value_4_Range columns are Byte,
        /// and Present_Resistance is UInt32.
        /// </summary>
        public class BIDataTable : TypeTable<BIRow>
        {
            public BIDataTable()
                : base("BI", b => new BIRow(b), "Present_Value", false, "Device_Type", "", "Event_State", (byte)0,
                    "Polarity", false, "Inactive_Text", "", "Active_Text", "", "Present_Resistance", 0u, "Extended_Type", (byte)0,
                    "Value_4_Range_Below_500", (byte)0, "Value_4_Range_500_1500", (byte)0, "Value_4_Range_1500_2500", (byte)0,
                    "Value_4_Range_2500_3500", (byte)0, "Value_4_Range_Above_3500", (byte)0) { }
            public BIRow NewBIRow() { return (BIRow)NewRow(); }
            public void AddBIRow(BIRow row) { Rows.Add(row); }
        }

        public class BIRow : TypeRow
        {
            internal BIRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Boolean: the column's false default makes it read false on a new row.
            /// </summary>
            public bool Present_Value { get { return Get<bool>(); } set { Set(value); } }
            public string Device_Type { get { return Get<string>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public bool Polarity { get { return Get<bool>(); } set { Set(value); } }
            public string Inactive_Text { get { return Get<string>(); } set { Set(value); } }
            public string Active_Text { get { return Get<string>(); } set { Set(value); } }
            public uint Present_Resistance { get { return Get<uint>(); } set { Set(value); } }
            public byte Extended_Type { get { return Get<byte>(); } set { Set(value); } }
            public byte Value_4_Range_Below_500 { get { return Get<byte>(); } set { Set(value); } }
            public byte Value_4_Range_500_1500 { get { return Get<byte>(); } set { Set(value); } }
            public byte Value_4_Range_1500_2500 { get { return Get<byte>(); } set { Set(value); } }
            public byte Value_4_Range_2500_3500 { get { return Get<byte>(); } set { Set(value); } }
            public byte Value_4_Range_Above_3500 { get { return Get<byte>(); } set { Set(value); } }
        }

        /// <summary>
        /// The widest table; Relinquish_Default here is Boolean, matching its Boolean
        /// Present_Value.
        /// </summary>
        public class BODataTable : TypeTable<BORow>
        {
            public BODataTable()
                : base("BO", b => new BORow(b), "Present_Value", false, "Device_Type", "", "Event_State", (byte)0,
                    "Polarity", false, "Inactive_Text", "", "Active_Text", "", "Priority_Array", null,
                    "Priority_Array_Null", (ushort)0, "Relinquish_Default", false, "Serial_Number", "", "Extended_Type", (byte)0,
                    "Error_Status", 0u, "Position", (byte)0, "Error_Clear", false, "Test_Command", (byte)0) { }
            public BORow NewBORow() { return (BORow)NewRow(); }
            public void AddBORow(BORow row) { Rows.Add(row); }
        }

        public class BORow : TypeRow
        {
            internal BORow(DataRowBuilder rb) : base(rb) { }
            public bool Present_Value { get { return Get<bool>(); } set { Set(value); } }
            public string Device_Type { get { return Get<string>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public bool Polarity { get { return Get<bool>(); } set { Set(value); } }
            public string Inactive_Text { get { return Get<string>(); } set { Set(value); } }
            public string Active_Text { get { return Get<string>(); } set { Set(value); } }
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public bool Relinquish_Default { get { return Get<bool>(); } set { Set(value); } }
            public string Serial_Number { get { return Get<string>(); } set { Set(value); } }
            public byte Extended_Type { get { return Get<byte>(); } set { Set(value); } }
            public uint Error_Status { get { return Get<uint>(); } set { Set(value); } }
            public byte Position { get { return Get<byte>(); } set { Set(value); } }
            public bool Error_Clear { get { return Get<bool>(); } set { Set(value); } }
            public byte Test_Command { get { return Get<byte>(); } set { Set(value); } }
        }

        /// <summary>
        /// Holds a subset of BO's columns, each with the same type as in BO.
        /// </summary>
        public class BVDataTable : TypeTable<BVRow>
        {
            public BVDataTable()
                : base("BV", b => new BVRow(b), "Present_Value", false, "Event_State", (byte)0, "Inactive_Text", "",
                    "Active_Text", "", "Priority_Array", null, "Priority_Array_Null", (ushort)0, "Relinquish_Default", false) { }
            public BVRow NewBVRow() { return (BVRow)NewRow(); }
            public void AddBVRow(BVRow row) { Rows.Add(row); }
        }

        public class BVRow : TypeRow
        {
            internal BVRow(DataRowBuilder rb) : base(rb) { }
            public bool Present_Value { get { return Get<bool>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public string Inactive_Text { get { return Get<string>(); } set { Set(value); } }
            public string Active_Text { get { return Get<string>(); } set { Set(value); } }
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public bool Relinquish_Default { get { return Get<bool>(); } set { Set(value); } }
        }

        /// <summary>
        /// Present_Value and Relinquish_Default default to DateTime.MinValue, which gives DateTime
        /// columns.
        /// </summary>
        public class DVDataTable : TypeTable<DVRow>
        {
            public DVDataTable()
                : base("DV", b => new DVRow(b), "Present_Value", DateTime.MinValue, "Event_State", (byte)0,
                    "Priority_Array", null, "Priority_Array_Null", (ushort)0, "Relinquish_Default", DateTime.MinValue) { }
            public DVRow NewDVRow() { return (DVRow)NewRow(); }
            public void AddDVRow(DVRow row) { Rows.Add(row); }
        }

        public class DVRow : TypeRow
        {
            internal DVRow(DataRowBuilder rb) : base(rb) { }
            /// <summary>
            /// Unboxes a DateTime; a new row reads DateTime.MinValue.
            /// </summary>
            public DateTime Present_Value { get { return Get<DateTime>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public DateTime Relinquish_Default { get { return Get<DateTime>(); } set { Set(value); } }
        }

        /// <summary>
        /// Same columns and types as DV, so the two row classes differ only in name.
        /// </summary>
        public class TVDataTable : TypeTable<TVRow>
        {
            public TVDataTable()
                : base("TV", b => new TVRow(b), "Present_Value", DateTime.MinValue, "Event_State", (byte)0,
                    "Priority_Array", null, "Priority_Array_Null", (ushort)0, "Relinquish_Default", DateTime.MinValue) { }
            public TVRow NewTVRow() { return (TVRow)NewRow(); }
            public void AddTVRow(TVRow row) { Rows.Add(row); }
        }

        public class TVRow : TypeRow
        {
            internal TVRow(DataRowBuilder rb) : base(rb) { }
            public DateTime Present_Value { get { return Get<DateTime>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public DateTime Relinquish_Default { get { return Get<DateTime>(); } set { Set(value); } }
        }

        /// <summary>
        /// The literal 0 is an int, so Present_Value and Relinquish_Default are Int32 columns and
        /// IVRow reads them as int.
        /// </summary>
        public class IVDataTable : TypeTable<IVRow>
        {
            public IVDataTable()
                : base("IV", b => new IVRow(b), "Present_Value", 0, "Event_State", (byte)0, "Units", (ushort)0,
                    "Priority_Array", null, "Priority_Array_Null", (ushort)0, "Relinquish_Default", 0) { }
            public IVRow NewIVRow() { return (IVRow)NewRow(); }
            public void AddIVRow(IVRow row) { Rows.Add(row); }
        }

        public class IVRow : TypeRow
        {
            internal IVRow(DataRowBuilder rb) : base(rb) { }
            public int Present_Value { get { return Get<int>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public ushort Units { get { return Get<ushort>(); } set { Set(value); } }
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public int Relinquish_Default { get { return Get<int>(); } set { Set(value); } }
        }

        /// <summary>
        /// Present_Value, Number_Of_States and Relinquish_Default are UInt32 from 0u; State_Text,
        /// like Priority_Array, is an object column with no default.
        /// </summary>
        public class MSVDataTable : TypeTable<MSVRow>
        {
            public MSVDataTable()
                : base("MSV", b => new MSVRow(b), "Present_Value", 0u, "Event_State", (byte)0, "Number_Of_States", 0u,
                    "State_Text", null, "Priority_Array", null, "Priority_Array_Null", (ushort)0, "Relinquish_Default", 0u) { }
            public MSVRow NewMSVRow() { return (MSVRow)NewRow(); }
            public void AddMSVRow(MSVRow row) { Rows.Add(row); }
        }

        public class MSVRow : TypeRow
        {
            internal MSVRow(DataRowBuilder rb) : base(rb) { }
            public uint Present_Value { get { return Get<uint>(); } set { Set(value); } }
            public byte Event_State { get { return Get<byte>(); } set { Set(value); } }
            public uint Number_Of_States { get { return Get<uint>(); } set { Set(value); } }
            /// <summary>
            /// Object typed, so any value can be stored; it reads DBNull.Value until set.
            /// </summary>
            public object State_Text { get { return Get<object>(); } set { Set(value); } }
            public object Priority_Array { get { return Get<object>(); } set { Set(value); } }
            public ushort Priority_Array_Null { get { return Get<ushort>(); } set { Set(value); } }
            public uint Relinquish_Default { get { return Get<uint>(); } set { Set(value); } }
        }

        /// <summary>
        /// Besides the common columns: two Byte state columns, Source as a string and Source_Len as
        /// UInt32.
        /// </summary>
        public class ProgramDataTable : TypeTable<ProgramRow>
        {
            public ProgramDataTable()
                : base("Program", b => new ProgramRow(b), "Program_State", (byte)0, "Program_Change", (byte)0,
                    "Source", "", "Source_Len", 0u) { }
            public ProgramRow NewProgramRow() { return (ProgramRow)NewRow(); }
            public void AddProgramRow(ProgramRow row) { Rows.Add(row); }
        }

        public class ProgramRow : TypeRow
        {
            internal ProgramRow(DataRowBuilder rb) : base(rb) { }
            public byte Program_State { get { return Get<byte>(); } set { Set(value); } }
            public byte Program_Change { get { return Get<byte>(); } set { Set(value); } }
            public string Source { get { return Get<string>(); } set { Set(value); } }
            public uint Source_Len { get { return Get<uint>(); } set { Set(value); } }
        }
    }
}

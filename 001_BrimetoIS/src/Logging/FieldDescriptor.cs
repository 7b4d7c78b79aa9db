using System;
using System.Data;
using System.Runtime.Serialization;

namespace Brimeto.IS.Logging
{
  /// <summary>
  /// Serialized as two bytes: the data type in byte 0, and flags in byte 1 (bit 0 = NotNull, bit 1
  /// = Index).
  /// </summary>
  [Serializable()]
  public class FieldType : ISerializable  
  {
    // public members
    public DALDataTypes Type  
    {
      get {return m_Type;}
      set {m_Type = value;}
    }

    public bool NotNull
    {
      get {return m_NotNull;}
      set {m_NotNull = value;}
    }

    public bool Index
    {
      get {return m_Index;}
      set {m_Index = value;}
    }

    // constructor
    public FieldType(DALDataTypes dataType, bool notNull) : this(dataType, notNull, false) {}
    public FieldType(DALDataTypes dataType) : this(dataType, true, false) {}

    private bool m_NotNull = true;
    public FieldType(DALDataTypes dataType, bool notNull, bool index) 
    {
      Type      = dataType;
      NotNull    = notNull;
      Index      = index;
    }

    // presets used by the log items
    public static FieldType VarCharField255NotNull { get { return new FieldType(DALDataTypes.StringMax255, true); } }
    public static FieldType VarCharField255Nullable { get { return new FieldType(DALDataTypes.StringMax255, false); } }
    public static FieldType Text { get { return new FieldType(DALDataTypes.StringUnlimited); } }
    public static FieldType ByteArray { get { return new FieldType(DALDataTypes.ByteArray); } }
    public static FieldType Int32 { get { return new FieldType(DALDataTypes.Int32); } }

    // private members
    private DALDataTypes m_Type;
    private bool m_Index;

    public void GetObjectData(SerializationInfo info, StreamingContext context) 
    {
      byte[] b = new byte[2];
      // The cast to byte assumes every DALDataTypes value fits in 0 to 255.
      b[0] = (byte)m_Type;
      if (m_NotNull) {b[1] |= 1;}
      if (m_Index) {b[1] |= 2;}
      info.AddValue("b", b);
    }

    public FieldType(SerializationInfo info, StreamingContext context) 
    {
      byte[] b = (byte[])info.GetValue("b", typeof(byte[]));
      m_Type    = (DALDataTypes)b[0];
      m_NotNull   = ((b[1] & 1) == 1);
      m_Index    = ((b[1] & 2) == 2);
    }
  }

  /// <summary>
  /// The FieldDescriptor class represents a single data entry for a LogItem.
  /// Besides the value it also stores information like the fields type (double, integer, string, 
  /// DateTime etc) and various options (is null allowed or not).
  /// </summary>
  public class FieldDescriptor
  {
    private object m_Value;
    private string m_FieldName;
    private FieldType m_FieldTypeDB;
    private Type m_Type;

    /// <summary>
    /// Infer typeof(double), typeof(int), etc from DALDataTypes.
    /// </summary>
    public static Type TypeForFieldType(FieldType fieldType)
    {
      switch (fieldType.Type)
      {
        case DALDataTypes.ByteArray:
          return typeof(byte[]);
        case DALDataTypes.DateTime:  
        case DALDataTypes.DATETIME:
        case DALDataTypes.SQLTime:
          return typeof(DateTime);
        case DALDataTypes.Double:    
        case DALDataTypes.DOUBLE:
        case DALDataTypes.Real:
          return typeof(double);
        case DALDataTypes.Int32:   
        case DALDataTypes.INTEGER:
        case DALDataTypes.Int:
        case DALDataTypes.SQLSmallint:
          return typeof(int);
        case DALDataTypes.Int64:
        case DALDataTypes.BigInt:
        case DALDataTypes.Long:
        case DALDataTypes.SQLInteger:
          return typeof(Int64);
        case DALDataTypes.StringMax20:
        case DALDataTypes.StringMax50:
        case DALDataTypes.StringMax255:
        case DALDataTypes.StringMax1023:
        case DALDataTypes.StringMax2047:
        case DALDataTypes.StringUnlimited:
        case DALDataTypes.CHAR:
        case DALDataTypes.FixedLengthString:
        case DALDataTypes.GeneralString:
        case DALDataTypes.Memo:
        case DALDataTypes.NVarChar:
        case DALDataTypes.SQLString:
        case DALDataTypes.SQLText:
        case DALDataTypes.STRING:
        case DALDataTypes.String:
        case DALDataTypes.Text:
        case DALDataTypes.vString:
          return typeof(string);    
        case DALDataTypes.UInt32:
          return typeof(UInt32);
        default:
          // Any database type not listed here makes descriptor construction throw.
          throw new ArgumentException("Unknown DALDataType: " + fieldType.Type, "dalType");
      }
    }

    /// <summary>
    /// Creates a descriptor for a data field. The data field has a name, a data type, and it 
    /// can contain some value of that data type.
    /// </summary>
    /// <param name="fieldName">The fields name.</param>
    /// <param name="value">A value matching the type of fieldTypeDB. If fieldTypeDB specifies NOT NULL
    /// then value must represent a valid value, not DBNull or DataValidity.Invalid.</param>
    /// <param name="fieldTypeDB">The type of the database representation.</param>
    public FieldDescriptor(string fieldName, object value, FieldType fieldTypeDB)
    {
      m_FieldName     = fieldName;
      // The initial value is stored without the type check that the Value setter applies.
      m_Value         = value;
      m_Type          = TypeForFieldType(fieldTypeDB);
      m_FieldTypeDB   = fieldTypeDB;
    }

    /// <summary>
    /// The name of the field as given to the constructor.
    /// </summary>
    public string Name {get {return m_FieldName;}}

    /// <summary>
    /// The .NET type of the intended value.
    /// </summary>
    public Type Type {get {return m_Type;}}

    /// <summary>
    /// The database type of the intended value. Used by DAL to create initial tables.
    /// </summary>
    public FieldType TypeDB {get {return m_FieldTypeDB;}}

    /// <summary>
    /// Read/Write access to the value of a FieldDescriptor.
    /// Values that do not fit the descriptors type are ignored.
    /// </summary>
    public object Value 
    { 
      get { return m_Value; } 
      set 
      {
        // On a NOT NULL field, null and DBNull are silently ignored and the old value is kept.
        if (value == null || value is DBNull) 
        {
          if (m_FieldTypeDB.NotNull) {return;}
        }

        // On a nullable field, DBNull is stored as null.
        if (value is DBNull) 
        {
          m_Value = null;        
          return;
        }
        
        // type safety check
        if (value != null && value.GetType() != m_Type) {return;} 
        m_Value = value;
      }
    }
  }
}

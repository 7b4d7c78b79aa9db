using System;

namespace Brimeto.IS.Logging
{
  /// <summary>
  /// A field and its type can be marked as filterable.
  /// A field descriptor for a filterable field will keep a list of all available filter instances.
  /// A filter instance in turn has a min and a max - or just a single valid value - to keep that list short.
  /// I.e. if some logitem has a filterble field with arbitrary value, we do not need a new instance of a
  /// FilterableField, but can utilize a global available instance. And we might utilize more powerful
  /// filtering techniques if the filtable fields have min and max attributes.
  /// </summary>
  [Serializable]
  public class FilterableField
  {
    /// <summary>
    /// The filterable field's name.
    /// </summary>
    public string FieldName;
    
    /// <summary>
    /// The .NET type of the filterable field.
    /// </summary>
    public Type FieldType;

    /// <summary>
    /// The facility's data type the filterable field will be based on.
    /// </summary>
    public DALDataTypes FieldTypeDb;

    /// <summary>
    /// The filterable fields boundaries, if not null.
    /// </summary>
    public object Min, Max;

    /// <summary>
    /// Instantiate a filterable field (descriptor).
    /// </summary>
    /// <param name="fieldName">Name of the field.</param>
    /// <param name="fieldType">.NET type of the filterable field.</param>
    /// <param name="fieldTypeDb">Facility data type the filterable field will be based on.</param>
    /// <param name="min">The filterable field's min value. Pass null if it has no intrinsically type.</param>
    /// <param name="max">The filterable field's max value. Pass null if it has no intrinsically type.</param>
    /// <exception cref="System.ArgumentException">If min or max type is not marked as serializable.
    /// This is required because doing so allows us to do dependency walks and find out what kind of filterable
    /// fields we have. This is of value to extract knowledge about what clients are requesting.</exception>
    public FilterableField(string fieldName, Type fieldType, DALDataTypes fieldTypeDb, object min, object max)
    {
      FieldName       = fieldName;
      FieldType       = fieldType;
      FieldTypeDb     = fieldTypeDb;

      if (min != null)
      {
        Type minType = min.GetType();
        // Checks the type's Serializable attribute flag; ISerializable alone does not pass.
        if ((minType.Attributes & System.Reflection.TypeAttributes.Serializable) == 0)
        { throw new ArgumentException("Minimum value (" + minType.ToString() + ") for FilterableField must be marked as Serializable."); }
      }
      Min = min;

      if (max != null)
      {
        Type maxType = max.GetType();
        if ((maxType.Attributes & System.Reflection.TypeAttributes.Serializable) == 0)
        { throw new ArgumentException("Maximum value (" + maxType.ToString() + ") for FilterableField must be marked as Serializable."); }
      }
      Max = max;

      if ((min != null) && (max != null))
      {
        Type minType = min.GetType();
        Type maxType = max.GetType();
        if (!minType.Equals(maxType))
        {
          throw new ArgumentException("Minimum and Maximum value for FilterableField do not have equal types.");
        }
      }
    }
  }

  /// <summary>
  /// A boolean filter tree. Each node is a dummy (no filtering), an atom (field, operator, value)
  /// or a compound (And, Or or Not over sub-expressions).
  /// </summary>
  [Serializable]
  public class FilterExpr
  {
    private bool m_IsDummyFilterExpr; //!< that filter expression may always allow to pass.

    // If not an atom, then these variables make sense.
    private FilterOperators m_FilterOperator;
    private FilterExpr m_Op1;
    private FilterExpr m_Op2;

    // If it is an atom, then these varibles make sense.
    private SqlOperators m_SqlOperator;
    private FilterableField m_FilterableField;
    private object m_FieldValue;
    
    // Access to the field data.
    /// <summary>
    /// True if this is a dummy filter expression to express an absence of restrictions.
    /// </summary>
    public bool IsNotFiltering   {get {return m_IsDummyFilterExpr;}}

    /// <summary>
    /// True if this is an atomic bool expression.
    /// </summary>
    public bool IsAtom  {get {return m_IsDummyFilterExpr || (m_FilterableField != null);}}

    /// <summary>
    /// Atom: the filterable field this filter expression will look at.
    /// </summary>
    public FilterableField Field    {get {return m_FilterableField;}}

    /// <summary>
    /// Atom: the value of the field for further comparison.
    /// </summary>
    public object Value {get {return m_FieldValue;}}

    /// <summary>
    /// Atom: the SQL operator that is used for comparison.
    /// </summary>
    public SqlOperators SqlOp     {get {return m_SqlOperator;}}

    /// <summary>
    /// Expression: left hand side operand.
    /// </summary>
    public FilterExpr Op1     {get {return m_Op1;}}

    /// <summary>
    /// Expression: right hand side operand.
    /// </summary>
    public FilterExpr Op2     {get {return m_Op2;}}

    /// <summary>
    /// Expression: combining operator.
    /// </summary>
    public FilterOperators FilterOperator     {get {return m_FilterOperator;}}

    /// <summary>
    /// The dummy has no field, yet IsAtom still reports it as an atom.
    /// </summary>
    private FilterExpr() {m_IsDummyFilterExpr = true;}

    /// <summary>
    /// The costant filter expression EVERYTHING. Such thing expresses, that the user wants to recv
    /// <i>all</i> objects provided by a fifo queue, i.e. no filtering shall be done on the server side.
    /// </summary>
    public static FilterExpr EVERYTHING {get {return new FilterExpr();}}

    /// <summary>
    /// Instantiate a FilterExpr; compound version.
    /// </summary>
    /// <param name="op1">Op1.</param>
    /// <param name="op2">Op2.</param>
    /// <param name="op">The compund operator.</param>
    private FilterExpr(FilterExpr op1, FilterExpr op2, FilterOperators op)
    {
      m_FilterOperator = op;
      m_Op1 = op1;
      m_Op2 = op2;
    }

    /// <summary>
    /// Instantiate a FilterExpr; unary operator overloading.
    /// </summary>
    /// <param name="op1">The unary operand.</param>
    /// <param name="op">The unary operator.</param>
    private FilterExpr(FilterExpr op1, FilterOperators op)
    {
      m_FilterOperator = op;
      m_Op1 = op1;
      m_Op2 = null;
    }

    /// <summary>
    /// Instantiate a FilterExpr - atom version.
    /// </summary>
    /// <param name="filterableField">The field to operate on.</param>
    /// <param name="fieldValue">The filterable fields value. Both must share the same .NET type.</param>
    /// <param name="op">The comparison operator between the two above operands.</param>
    public FilterExpr(FilterableField filterableField, object fieldValue, SqlOperators op)
    {
      // check types
      if (!filterableField.FieldType.Equals(fieldValue.GetType()))
        throw new ArgumentException("FilterExpr expects type " + filterableField.FieldType.ToString() + 
          " for field " + filterableField.FieldName + " instead of " + fieldValue.GetType().ToString() + ".");

      m_SqlOperator = op;
      m_FilterableField = filterableField;
      m_FieldValue = fieldValue;
    }

    public static FilterExpr operator&(FilterExpr op1, FilterExpr op2)
    {
      // EVERYTHING cannot be nested in a compound expression, so a dummy only ever appears as the
      // root.
      if (op1.IsNotFiltering || op2.IsNotFiltering)
      { throw new System.InvalidOperationException("Cannot combine FilterExpr.EVERYTHING with another filter expression."); }
      return new FilterExpr(op1, op2, FilterOperators.And);
    }

    public static FilterExpr operator|(FilterExpr op1, FilterExpr op2)
    {
      if (op1.IsNotFiltering || op2.IsNotFiltering)
      { throw new System.InvalidOperationException("Cannot combine FilterExpr.EVERYTHING with another filter expression."); }
      return new FilterExpr(op1, op2, FilterOperators.Or);
    }

    public static FilterExpr operator!(FilterExpr op1)
    {
      if (op1.IsNotFiltering)
      { throw new System.InvalidOperationException("Cannot negate FilterExpr.EVERYTHING."); }
      // Not uses only the first operand; the second operand stays null.
      return new FilterExpr(op1, FilterOperators.Not);
    }
  }
}

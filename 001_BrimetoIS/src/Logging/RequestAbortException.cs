using System;
using System.Runtime.Serialization;

namespace Brimeto.IS.Logging
{
  /// <summary>
  /// RequestAbortException.
  /// </summary>
  [Serializable]
  public class RequestAbortException : ApplicationException
  {
    private ValueType m_UserObject;

    /// <summary>
    /// Constructor for object passing
    /// </summary>
    protected RequestAbortException(SerializationInfo info, StreamingContext context) : base(info, context) { }

    /// <summary>
    /// Constructor.
    /// </summary>
    public RequestAbortException() : base(){}

    /// <summary>
    /// Read/Write property for a user defined object to pass to the catcher
    /// </summary>
    public ValueType UserObject
    {
      get
      {
        return m_UserObject;
      }
      set
      {
        m_UserObject = value;
      }
    }
  }
}

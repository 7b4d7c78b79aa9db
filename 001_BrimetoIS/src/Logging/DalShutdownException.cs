/*
 * Defines a serializable message-only exception with the protected constructor that
 * deserialization requires.
 */
using System;
using System.Runtime.Serialization;

namespace Brimeto.IS.Logging
{
  [Serializable]
  public class DalShutdownException : ApplicationException
  {
    public DalShutdownException(string message) : base(message)
    {}

    protected DalShutdownException(SerializationInfo info, StreamingContext context) : base(info, context) { }
  }
}

/*
 * Describes one tunable parameter of a reduction algorithm: a key plus a minimum and maximum of
 * one common runtime type. The constructor checks that both bounds are non-null, that the
 * minimum's type carries the serializable flag, and that both bounds share one type. That shared
 * type then drives Parse, which converts text for Int32 and TimeSpan and returns null for every
 * other type.
 */
#region Using_Directives

using System;
using Brimeto.IS.Base;

#endregion

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// Takes care, on creating a ReductionParam-object, that a min and max value is set. 
    /// </summary>
    [Serializable]
    public class ReductionParam
    {
        #region members
        private string m_Key;
        private object m_Min;
        private object m_Max;
        private Type m_DataType;
        #endregion

        #region ctor
        public ReductionParam(string key, object min, object max) {
            if ( min == null ) {
                throw new ArgumentException( "Minimum value of ReductionParam cannot be null.");
            }
            if ( max == null ) {
                throw new ArgumentException( "Maximum value of ReductionParam cannot be null.");
            }

            System.Type minType = min.GetType();
            // Reads the serializable flag from the runtime type's attributes. The maximum is not
            // tested separately, but the type-equality check below forces it to be the same type.
            if (( minType.Attributes & System.Reflection.TypeAttributes.Serializable ) == 0) {
                throw new ArgumentException( "Minimum value (" + 
                    minType.ToString() + ") for ReductionParam must be marked as Serializable.");
            }
            m_Min = min;

            System.Type maxType = max.GetType();
            m_Max = max;

            // Types must match exactly. For example, (2, 5L) throws, because Int32 and Int64 are
            // different types.
            if (minType.Equals(maxType)) {
                m_DataType = minType;
            } else { /* need to cast or turn it invalid */
                throw new ArgumentException( "Minimum and Maximum value for ReductionParam do not have equal types.");
            }

            m_Key = key;
        }
        #endregion ctor

        #region properties
        /// <summary>
        /// Gets the Type of the data.
        /// </summary>
        /// <value>The type of the data.</value>
        public System.Type DataType {
            get { 
				return m_DataType; 
			}
        }


        public object Min {
            get { 
				return m_Min; 
			}
        }


        public object Max {
            get { 
				return m_Max; 
			}
        }
        #endregion properties

        #region methods
        /// <summary>
        /// For Int32 parameters, "15" parses with invariant formatting to a boxed 15. For
        /// DateTime-typed parameters, such as those the RedMMM list declares, this returns null.
        /// </summary>
        public object Parse(string s) {
            if ( m_DataType.Equals(typeof(System.Int32))) {
                return Int32.Parse( s, System.Globalization.NumberFormatInfo.InvariantInfo );
            }
            else if ( m_DataType.Equals(typeof(System.TimeSpan))) {
                return TimeSpan.Parse(s);
            }
            else return null;
        }
        #endregion methods

        #region Key
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>The key.</value>
        public string Key {
            get { 
                return m_Key; 
            }
        }
        #endregion Key

    }
}

/*
 * Attribute holding per-field database column settings: a DALDataType chosen when the attribute is
 * constructed, plus NotNull, Index and Recursive flags that can be set as named arguments. It may
 * be placed only once on a field and is not inherited.
 */
using System;

namespace Brimeto.IS.Logging
{
    [
    AttributeUsage(AttributeTargets.Field | AttributeTargets.Field, AllowMultiple = false, Inherited = false)
    ]
    public class Property2DatabaseAttribute : System.Attribute
    {
        public Property2DatabaseAttribute(DALDataTypes dalDataType)
        {
            m_DALDataType = dalDataType;
        }

        private DALDataTypes m_DALDataType;
        public DALDataTypes DALDataType
        {
            get
            {
                return m_DALDataType;
            }
            set
            {
                m_DALDataType = value;
            }
        }
        /// <summary>
        /// NotNull starts true, so a field marked only with a data type counts as not-null; Index
        /// and Recursive start false.
        /// </summary>
        private bool m_NotNull = true;
        public bool NotNull
        {
            get 
            {
                return m_NotNull; 
            }
            set 
            {
                m_NotNull = value;               
            }
        }

        private bool m_Index;
        public bool Index
        {
            get 
            { 
                return m_Index; 
            }
            set 
            { 
                m_Index = value; 
            }
        }

        private bool m_Recursive;
        public bool Recursive
        {
            get
            {
                return m_Recursive;
            }
            set
            {
                m_Recursive = value;
            }
        }
        
    }
}

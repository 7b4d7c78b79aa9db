/*
 * Keeps a direction and a description built from it, both set once in the constructor and exposed
 * read-only. Equality and hash code go by the description alone.
 */
using System;

namespace Brimeto.IS.Base
{
    [Serializable]
    public class BinarySourceConfiguration
    {
        public string SourceDescription
        {
            get
            {
                return m_SourceDescription;
            }
        }

        public string Direction
        {
            get
            {
                return m_Direction;
            }
        }

        public BinarySourceConfiguration(string direction, string info )
        {
            m_Direction = direction;
            // For example, direction "In" with info "COM1" gives "In/COM1". A null part joins as
            // empty, so the description is never null.
            m_SourceDescription = direction + "/" + info;
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            // Equality is against a plain string holding the description, or against another
            // BinarySourceConfiguration with the same description. Equals is therefore not symmetric.
            if (obj is BinarySourceConfiguration)
                return ((BinarySourceConfiguration)obj).m_SourceDescription == m_SourceDescription;
            if (!(obj is string)) return false;

            return ((string)obj).Equals(m_SourceDescription);
        }

        public override int GetHashCode()
        {
            // The hash uses only the description, the same value the object branch of Equals
            // compares.
            return m_SourceDescription.GetHashCode();
        }

        private string m_SourceDescription;
        private string m_Direction;
    }
}

#region Using_Directives
using System;
#endregion

namespace Brimeto.IS.Logging
{
    /// <summary>
    /// This Class helps to give some information about the sorting:
    /// Which field should be sorted and Ascending/Descending
    /// </summary>
    [Serializable]
    public class Sorting
    {
        #region members
        private string m_FieldName;
        /// <summary>
        /// False means ascending; the reductions ask for ascending event time.
        /// </summary>
        private bool m_Descending;
        #endregion

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Sorting"/> class.
        /// </summary>
        /// <param name="fieldName">Name of the field.</param>
        /// <param name="descending">if set to <c>true</c> [descending].</param>
        public Sorting(string fieldName, bool descending) {
            m_FieldName = fieldName;
            m_Descending = descending;
        }
        #endregion ctor

        #region Properties

        /// <summary>
        /// Gets the name of the field.
        /// </summary>
        /// <value>The name of the field.</value>
        public string FieldName {
            get {
                return m_FieldName;
            }
        }


        /// <summary>
        /// Gets a value indicating whether descending.
        /// </summary>
        /// <value><c>true</c> if descending; otherwise, <c>false</c>.</value>
        public bool Descending {
            get {
                return m_Descending;
            }
        }
        #endregion Properties
    }
}

using System;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// A test message
    /// </summary>
    [Serializable]
    public class MTest : MBaseMessage
    {
        /// <summary>
        /// Each constructor sets only one of TestValue and TestCount, and the other keeps its
        /// default of null or 0.
        /// </summary>
        private String m_TestValue;
        private Int32 m_TestCount;

        /// <summary>
        /// Gets the test count
        /// </summary>
        public Int32 TestCount
        {
            get{ return m_TestCount;}
        }

        /// <summary>
        /// The test value
        /// </summary>
        public String TestValue
        {
            get{ return m_TestValue;}
            set{ m_TestValue = value;}
        }

        /// <summary>
        /// Constructs the message
        /// </summary>
        public MTest()
        {
        }

        /// <summary>
        /// Constructs the message with the specified test value
        /// </summary>
        /// <param name="testValue">The test value</param>
        public MTest(String testValue)
        {
            m_TestValue = testValue;
        }

        /// <summary>
        /// Constructs the message with the specified test count
        /// </summary>
        /// <param name="testCount">The test count</param>
        public MTest(Int32 testCount)
        {
            m_TestCount = testCount;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="testSource">The source from which the copy should be made.</param>
        public MTest(MTest testSource)
            : base(testSource)
        {
            // The string is immutable and the count is a value, so assignment gives a full copy.
            m_TestValue = testSource.TestValue;
            m_TestCount = testSource.TestCount;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MTest res = new MTest(this);
            return res;
        }
        #endregion
    }
}

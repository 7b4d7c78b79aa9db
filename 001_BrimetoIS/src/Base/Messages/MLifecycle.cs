using System;
using Brimeto.IS.Base;
using Brimeto.IS.Modules;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Initialize a module
    /// </summary>
    [Serializable]
    public class MInitializeModule : MBaseMessage
    {
        /// <summary>
        /// Stored as an opaque object with no copy made. Clone hands the same instance to the new
        /// message.
        /// </summary>
        private Object m_InternalState;

        /// <summary>
        /// Returns the internal state passed to the module.
        /// </summary>
        public Object InternalState
        {
            get { return m_InternalState; }
        }

        /// <summary>
        /// Initializes the module.
        /// </summary>
        /// <param name="internalState"></param>
        public MInitializeModule(Object internalState)
        {
            m_InternalState = internalState;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MInitializeModule res = new MInitializeModule(m_InternalState);
            return res;
        }

        #endregion
    }

    /// <summary>
    /// Destory a module
    /// </summary>
    [Serializable]
    public class MDestroyModule : MBaseMessage
    {
        /// <summary>
        /// Destroys the module.
        /// </summary>
        public MDestroyModule()
        {
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MDestroyModule res = new MDestroyModule();
            return res;
        }
        #endregion
    }

    /// <summary>
    /// Module Initialize Done
    /// </summary>
    [Serializable]
    public class MInitializeDone : MBaseMessage
    {
        /// <summary>
        /// Default Constructor
        /// </summary>
        public MInitializeDone()
        {
        }

        /// <summary>
        /// The copy constructor
        /// </summary>
        /// <param name="doneSource">The source from which the copy will be made</param>
        public MInitializeDone(MInitializeDone doneSource)
            : base(doneSource)
        {
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MInitializeDone res = new MInitializeDone(this);
            return res;
        }

        #endregion
    }
}

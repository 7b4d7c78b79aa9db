using System;

namespace Brimeto.IS.Base.Messages
{
    /// <summary>
    /// Passed to notify that another module was created
    /// </summary>
    [Serializable]
    public class TModuleCreated : MBaseMessage
    {
        /// <summary>
        /// Identity of the new module. It must be non-null because the copy constructor clones it
        /// without a check.
        /// </summary>
        private Identity m_Identity;
        /// <summary>
        /// May be null when the new module replaces nothing, and the copy constructor handles that
        /// case.
        /// </summary>
        private Identity m_PreviousIdentity;
        /// <summary>
        /// Limited to value types, so copying the reference gives a boxed value that is never
        /// altered in place.
        /// </summary>
        private System.ValueType m_UserParam;

        /// <summary>
        /// The identity of the module that has been created
        /// </summary>
        public Identity Identity
        {
            get { return m_Identity; }
            set { m_Identity = value; }
        }

        /// <summary>
        /// The identity of the module to which the new module is replacing.
        /// </summary>
        public Identity PreviousIdentity
        {
            get { return m_PreviousIdentity; }
            set { m_PreviousIdentity = value; }
        }

        /// <summary>
        /// The value of the user param passed to the new module.
        /// </summary>
        public ValueType UserParam
        {
            get { return m_UserParam; }
            set { m_UserParam = value; }
        }

        /// <summary>
        /// Constructs a new message indicating that a module has been created
        /// and is available to clients.
        /// </summary>
        /// <param name="identity">Identity of the new module</param>
        /// <param name="previousIdentity">The identity of the module that this new module is replacing</param>
        /// <param name="userParam">The user param passed to the new module.</param>
        public TModuleCreated(Identity identity, Identity previousIdentity, ValueType userParam)
        {
            m_Identity = identity;
            m_PreviousIdentity = previousIdentity;
            m_UserParam = userParam;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="createdSource">The source from which the copy should be made.</param>
        public TModuleCreated(TModuleCreated createdSource)
            : base(createdSource)
        {
            // Identity is cloned unconditionally, so a message built with a null identity cannot
            // be cloned. PreviousIdentity is checked for null first and stays null when absent.
            m_Identity = createdSource.Identity.Clone();
            if (createdSource.PreviousIdentity != null)
            {
                m_PreviousIdentity = createdSource.PreviousIdentity.Clone();
            }
            // Boxed value types are immutable through this reference, so sharing them is enough
            // for a deep copy.
            m_UserParam = createdSource.UserParam;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            TModuleCreated res = new TModuleCreated(this);
            return res;
        }
        #endregion
    }

    /// <summary>
    /// Passed to notify that a module has been destroyed.
    /// </summary>
    [Serializable]
    public class TModuleDestroyed : MBaseMessage
    {
        private Identity m_Identity;

        /// <summary>
        /// The identity of the module that has been destroyed
        /// </summary>
        public Identity Identity
        {
            get { return m_Identity; }
            set { m_Identity = value; }
        }

        /// <summary>
        /// Constructs a new message indicating that a module has been destroyed.
        /// </summary>
        /// <param name="identity">The identity of the module.</param>
        public TModuleDestroyed(Identity identity)
        {
            // Goes through the public setter. The copy constructor clones this value, so it must
            // not be null.
            this.Identity = identity;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="destroyedSource">The source from which the copy should be made.</param>
        public TModuleDestroyed(TModuleDestroyed destroyedSource)
            : base(destroyedSource)
        {
            // Throws when the source Identity is null.
            this.Identity = destroyedSource.Identity.Clone();
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            TModuleDestroyed res = new TModuleDestroyed(this);
            return res;
        }
        #endregion
    }

    /// <summary> Designates that a module has been found.</summary>
    [Serializable]
    public class TModuleFound : MBaseMessage 
    {
        private Identity m_Identity;

        /// <summary>
        /// The identity of the module that has been found
        /// </summary>
        public Identity Identity
        {
            get { return m_Identity; }
            set { m_Identity = value; }
        }

        /// <summary>
        /// Constructs a new message indicating that a module is found.
        /// </summary>
        /// <param name="identity">The identity of the module.</param>
        public TModuleFound(Identity identity)
        {
            // Goes through the public setter. The copy constructor clones this value, so it must
            // not be null.
            this.Identity = identity;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="foundSource">The source from which the copy should be made.</param>
        public TModuleFound(TModuleFound foundSource)
            : base(foundSource)
        {
            // Throws when the source Identity is null.
            this.Identity = foundSource.Identity.Clone();
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            TModuleFound res = new TModuleFound(this);
            return res;
        }
        #endregion
    }

    /// <summary> Designates that a module has been lost.</summary>
    [Serializable]
    public class TModuleLost : MBaseMessage
    {
        /// <summary>
        /// Has no setter, so the identity is fixed once the message is built.
        /// </summary>
        private Identity m_Identity;

        /// <summary>
        /// The identity of the module that was lost.
        /// </summary>
        public Identity Identity
        {
            get { return m_Identity; }
        }

        /// <summary>
        /// Constructs a new message indicating that a module is no longer present.
        /// </summary>
        /// <param name="identity">The identity of the module.</param>
        public TModuleLost(Identity identity)
        {
            m_Identity = identity;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="lostSource">The source from which the copy should be made.</param>
        public TModuleLost(TModuleLost lostSource)
            : base(lostSource)
        {
            // Throws when the source Identity is null.
            m_Identity = lostSource.Identity.Clone();
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            TModuleLost res = new TModuleLost(this);
            return res;
        }
        #endregion
    }

    /// <summary> Designates that a module current health state has changed.</summary>
    [Serializable]
    public class MHealthChanged : MBaseMessage
    {
        private Identity m_ModuleIdentity;
        private ModuleHealth m_CurrentHealth;

        /// <summary>
        /// The identity of the module that sent this health message.
        /// </summary>
        public Identity ModuleIdentity
        {
            get { return m_ModuleIdentity; }
        }

        /// <summary>
        /// The current health of the module
        /// </summary>
        public ModuleHealth CurrentHealth
        {
            get { return m_CurrentHealth; }
        }

        /// <summary>
        /// Constructs a new message indicating that a module's current health has changed.
        /// </summary>
        /// <param name="moduleIdent">The identity of the module.</param>
        /// <param name="currentHealth">The current health of the module.</param>
        public MHealthChanged(Identity moduleIdent, ModuleHealth currentHealth)
        {
            m_ModuleIdentity = moduleIdent;
            m_CurrentHealth = currentHealth;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MHealthChanged(MHealthChanged source)
            : base(source)
        {
            // The identity is shared here while the health object is cloned, so only CurrentHealth
            // is independent in the copy. CurrentHealth must be non-null.
            m_ModuleIdentity = source.ModuleIdentity;
            m_CurrentHealth = source.CurrentHealth.Clone();
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MHealthChanged res = new MHealthChanged(this);
            return res;
        }
        #endregion
    }

    /// <summary> Designates that a module current state has changed to either started or stopped.</summary>
    [Serializable]
    public class MModuleStateChanged : MBaseMessage
    {
        private Identity m_ModuleIdentity;

        /// <summary>
        /// The identity of the module that sent this message.
        /// </summary>
        public Identity ModuleIdentity
        {
            get { return m_ModuleIdentity; }
        }

        /// <summary>
        /// Constructs a new message indicating that a module's current state has changed.
        /// </summary>
        /// <param name="moduleIdent">The identity of the module.</param>
        public MModuleStateChanged(Identity moduleIdent)
        {
            m_ModuleIdentity = moduleIdent;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MModuleStateChanged(MModuleStateChanged source)
            : base(source)
        {
            // The identity is shared with the source and not cloned, unlike the module created,
            // destroyed, found and lost messages.
            m_ModuleIdentity = source.ModuleIdentity;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MModuleStateChanged res = new MModuleStateChanged(this);
            return res;
        }
        #endregion
    }

    /// <summary> Designates that a module's properties have been changed by the user</summary>
    [Serializable]
    public class MPropertiesChanged : MBaseMessage
    {
        private Identity m_ModuleIdentity;

        /// <summary>
        /// The identity of the module that sent this message.
        /// </summary>
        public Identity ModuleIdentity
        {
            get { return m_ModuleIdentity; }
        }

        /// <summary>
        /// Use this constructor if the module doesn't have any properties.
        /// </summary>
        /// <param name="moduleIdent"></param>
        public MPropertiesChanged(Identity moduleIdent)
        {
            m_ModuleIdentity = moduleIdent;
        }

        /// <summary>
        /// Copy constructor.
        /// </summary>
        /// <param name="source">The source from which the copy should be made.</param>
        public MPropertiesChanged(MPropertiesChanged source)
            : base(source)
        {
            // The identity is shared with the source and not cloned.
            m_ModuleIdentity = source.ModuleIdentity;
        }

        #region ICloneable Members

        /// <summary>
        /// Clones this object, all of its members, and all of its member objects.
        /// </summary>
        /// <returns>The cloned object.</returns>
        public override object Clone()
        {
            MPropertiesChanged res = new MPropertiesChanged(this);
            return res;
        }
        #endregion
    }
}

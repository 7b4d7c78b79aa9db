using System;
using System.ComponentModel;

using Brimeto.IS.Logging;

namespace Brimeto.IS.Base.Properties
{
    /// <summary>
    /// Base implementation of the <see cref="IProperties"/> interface.
    /// </summary>
    [Serializable]
    public abstract class PropertiesBase : IProperties, ICloneable
    {
        #region Fields protected

        /// <summary>
        /// The name of the property source.
        /// </summary>
        [Property2Database(DALDataTypes.StringMax255, NotNull = true, Index = false)]
        protected string m_Name;

        #endregion

        #region Fields private

        private bool m_Modified;
        private bool m_ReadOnly;

        #endregion

        #region Properties public

        /// <summary>
        /// Hidden from property grids because these are bookkeeping fields, not user settings.
        /// </summary>
        [Browsable(false)]
        public virtual bool Modified
        {
            get { return m_Modified; }
            set { m_Modified = value; }
        }
        [Browsable(false)]
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value; }
        }
        [Browsable(false)]
        public bool ReadOnly
        {
            get { return m_ReadOnly; }
            set { m_ReadOnly = value; }
        }

        /// <summary>
        /// Defaults to true; derived settings override this to say whether a copy may keep its
        /// values unchanged.
        /// </summary>
        [Browsable(false)]
        public virtual bool HasToBeChangedOnCopy
        {
            get { return true; }
        }

        /// <summary>
        /// The container holding the group of <see cref="IProperties"/>.
        /// </summary>
        protected IPropertiesContainer m_Container;
        
        public IPropertiesContainer Container
        {
            get { return this.m_Container; }
        }
        #endregion

        #region Constructor public

        /// <summary>
        /// Creates a new <see cref="PropertiesBase"/> instance with a name.
        /// </summary>
        public PropertiesBase(string propName)
        {
            this.m_Name = propName;
        }

        /// <summary>
        /// Creates a new <see cref="PropertiesBase"/> instance from an
        /// <see cref="IProperties"/> object.
        /// </summary>
        /// <param name="source">
        /// Source of the to-be-copied object values.
        /// </param>
        public PropertiesBase(IProperties source)
        {
            // Copies only the base values; the container is not taken over, so the copy is not
            // registered anywhere.
            this.m_Modified = source.Modified;
            this.m_Name = source.Name;
            this.m_ReadOnly = source.ReadOnly;
        }
        #endregion

        #region Body
        /// <summary>
        /// Sets this <see cref="IProperties"/> object
        /// flagged as modified.
        /// </summary>
        public virtual void SetModified()
        {
            // The flag is set through the virtual property so an override sees the change before
            // the container is told.
            this.Modified = true;
            if (null != this.m_Container)
                this.m_Container.ContentUpdated(this);
        }

        public virtual void OnContentChanged(IProperties property)
        {
            // Per default this is simply a pass through...
        }

        /// <summary>
        /// Placeholder text for types that do not provide a list line.
        /// </summary>
        public virtual string ToListString()
        {
            return "Not implemented";
        }

        /// <summary>
        /// Writes this <see cref="IProperties"/> object into
        /// an <see cref="IPropertyKey"/>.
        /// </summary>
        public virtual void Write(IPropertyKey key)
        {
            if (null == key)
                return;

            // Only the name is stored here; derived classes write their own values and should call
            // this to keep the name.
            key.Write("Name", this.m_Name);
        }

        /// <summary>
        /// Reads this <see cref="IProperties"/> object from an
        /// <see cref="IPropertyKey"/>
        /// </summary>
        /// <param name="key"></param>
        public virtual void Read(IPropertyKey key)
        {
            if (null == key)
                return;

            // The current name is the default, so a key without "Name" leaves it unchanged.
            this.m_Name = (string)key.Read("Name", this.m_Name);
        }

        /// <summary>
        /// Registers an <see cref="IPropertiesContainer"/> object.
        /// </summary>
        /// <param name="container">
        /// Container object to be registered.
        /// </param>
        public virtual void Register(IPropertiesContainer container)
        {
            // Calling this twice with the same container adds the handler twice, and a former
            // container keeps its handler.
            this.m_Container = container;
            this.m_Container.eventContentChanged += new EventContentChanged(OnContentChanged);
        }

        /// <summary>
        /// Copies all values from an <see cref="IProperties"/> object into
        /// this one.
        /// </summary>
        /// <param name="source">
        /// Source of the copy.
        /// </param>
        public virtual void CopyFrom(IProperties source)
        {
            // Container and registration stay as they are; only the stored values follow the
            // source.
            this.m_Modified = source.Modified;
            this.m_Name = source.Name;
            this.m_ReadOnly = source.ReadOnly;
        }

        public virtual bool AllMandatoryValuesSet(out string errorMessage)
        {
            errorMessage = null;
            return true;
        }
        #endregion

        #region IProperties Member

        public abstract object Clone();

        #endregion

        #region Object Member

        /// <summary>
        /// Equality rests on the name alone, so two settings with the same name but different
        /// values are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            PropertiesBase obp = obj as PropertiesBase;
            if (null == obp)
                return false;

            return (obp.m_Name == m_Name);
        }

        public override int GetHashCode()
        {
            // Hashes the name, matching Equals, so equal objects hash alike in a dictionary or set.
            return (null == m_Name) ? 0 : m_Name.GetHashCode();
        }
        #endregion
    }
}

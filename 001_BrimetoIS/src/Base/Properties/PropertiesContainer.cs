using System;
using System.Collections;
using Gis.Global.Exceptions;
using gen=Brimeto.IS.GlobalStringTables.GlobalGenerated;
using Brimeto.Geodetic.Antenna;
using Brimeto.Geodetic.Exceptions;
using System.Runtime.Serialization;
using ICSharpCode.SharpZipLib.Zip;

namespace Brimeto.IS.Base.Properties
{
    /// ***********************************************************************
    /// PropertiesContainer
    ///
    /// <summary>
    /// Properties container for a whole module (program part). A container
    /// bundles together a number of inidividual logical blocks of properties.
    /// Usually a container is defined by a number of IProperties derivates combined
    /// in a container. When the container is created it should already include all
    /// the blocks of properties (the derivates of IProperties) that are to become
    /// part of the final set of properties for a given module. A block of properties
    /// should also present its defaults when constructed
    /// </summary>
    /// ***********************************************************************
    [Serializable]
    public class PropertiesContainer : IPropertiesContainer, System.ICloneable, IEnumerable
    {        
        /// <summary>
        /// Ordered list of property blocks. Indices are positions in this list, and block names are
        /// unique within it.
        /// </summary>
        private ArrayList m_PropList;
        private string m_ModuleName;
        /// <summary>
        /// Name of the configuration subkey used by Read and Write; both overwrite it with their
        /// argument.
        /// </summary>
        private string m_Configuration = "Default";
        
        #region Events
        /// <summary>
        /// Content-changed handlers. Add and remove lock on the instance so concurrent subscribers
        /// do not lose each other's handlers.
        /// </summary>
        EventContentChanged m;

        public event EventContentChanged eventContentChanged {
            add {
                lock (this) { m += value; }
            }
            remove {
                lock (this) { m -= value; }
            }
        }
        #endregion Events

        #region Construction/Destruction
        // Default constructor needed for VB
        public PropertiesContainer()
        {
            m_PropList = new ArrayList();
        }
    
        // Parameterised Constructor
        public PropertiesContainer(string moduleName)
        {
            m_PropList = new ArrayList();
            m_ModuleName = moduleName;
        }

        // Parameterised Constructor
        public PropertiesContainer(IProperties[] props)
        {
            // Null entries in props are skipped by Add, and a duplicate name throws partway
            // through the loop.
            m_PropList = new ArrayList();
            foreach (IProperties prop in props )
            {
                Add(prop);
            }
        }
        #endregion //Construction/Destruction

        #region IProperties Membres

        public string ModuleName
        {
            get { return m_ModuleName; }
        }
        public int Count
        {
            get { return m_PropList.Count; }
        }
        public string Configuration
        {
            get { return m_Configuration; }
            set { m_Configuration = value; }
        }

        public object Clone()
        {
            PropertiesContainer other = new PropertiesContainer(m_ModuleName);
            other.Configuration = m_Configuration;
            // The clone starts with no subscribers, so handlers of the source are not carried
            // over.
            other.m = null; // if somebody comlains about inconsistency it is time for another approach

            for (int i = 0; i < m_PropList.Count; i++)
            {
                IProperties prop = (IProperties)m_PropList[i];
                // Each block is cloned and registered with the new container; the new container
                // raises no event, since it has no handlers.
                other.Add((IProperties)prop.Clone());
            }

            return other;
        }
        /// <summary>
        /// Copies block by block by position. It assumes the source has at least as many blocks,
        /// and skips a block only when the types differ at the same index.
        /// </summary>
        public void CopyFrom(IPropertiesContainer source)
        {
            m_Configuration = source.Configuration;
            for (int i = 0; i < Count; i++)
            {
                if (GetById(i).GetType() == source.GetById(i).GetType())
                {
                    GetById(i).CopyFrom(source.GetById(i));
                }
            }
        }
        public void Add(IProperties component)
        {
            if (component == null)
            {
                return;
            }
            // The component is registered before the duplicate check, so a rejected duplicate
            // still holds a reference to this container.
            component.Register(this);
            foreach (IProperties prop in m_PropList)
            {
                string name = prop.Name;
                if (name.Equals(component.Name))
                {
                    throw new System.SystemException("The name already exists in the PropertiesContainer");
                }
            }
            // The event fires after the block has been added.
            m_PropList.Add(component);
            ContentUpdated(component);

        }
        /// <summary>
        /// Uses the block's Equals, removes the first match only, and raises no event. It breaks
        /// right after Remove because changing the list ends the enumeration.
        /// </summary>
        public void Remove(IProperties component)
        {
            foreach (IProperties prop in m_PropList)
            {
                if (component.Equals(prop))
                {
                    m_PropList.Remove(prop);
                    break;
                }
            }
        }
        /// <summary>
        /// Names are compared case-sensitively. Returns null when no block has the name.
        /// </summary>
        public IProperties GetByName(string name)
        {
            foreach (IProperties prop in m_PropList)
            {
                string propName = prop.Name;
                if (propName.Equals(name))
                {
                    return prop;
                }
            }
            return null;
        }
        public IProperties GetById(int index)
        {
            return this[index];
        }

        /// <summary>
        /// index operator
        /// </summary>
        public IProperties this[int index] {
            get { return (IProperties)m_PropList[index]; }
            // Replaces the entry directly, with no registration, no duplicate-name check and no
            // event.
            set { m_PropList[index] = value; }
        }

        public void Set(IProperties newProps, int index)
        {
            m_PropList[index] = newProps;
        }

        public int GetIndex(IProperties property)
        {
            for (int i = 0; i < m_PropList.Count; i++)
            {
                IProperties test = (IProperties)m_PropList[i];
                // Matches by name, not by reference; returns -1 when no block has the name.
                if( property.Name == test.Name ) {
                    return i;
                }
            }
            return -1;  // Not found
        }

        public void Write(IPropertyKey key, string containerConfig)
        {
            m_Configuration = containerConfig;
            // Writes each block under configuration/blockName, and closes each subkey before the
            // next opens.
            IPropertyKey cKey = key.Open( m_Configuration );
            foreach (IProperties prop in m_PropList)
            {
                IPropertyKey pKey = cKey.Open(prop.Name);
                prop.Write(pKey);
                pKey.Close();
            }
            cKey.Close();            
        }

        /// ------------------------------------------------------------------
        /// Read
        ///
        /// <summary>
        /// Reads the given configuration below the key into the contained
        /// properties. Returns false instead of throwing when the
        /// configuration does not exist.
        /// </summary>
        /// <param name="key">the key holding the configurations</param>
        /// <param name="containerConfig">the name of the configuration</param>
        /// ------------------------------------------------------------------
        public bool Read(IPropertyKey key, string containerConfig)
        {
            m_Configuration = containerConfig;
            // A missing configuration leaves every block at its current values, and the method
            // returns false.
            bool bConfigurationExists = key.KeyExists( m_Configuration );
            if (bConfigurationExists)
            {
                IPropertyKey cKey = key.Open( m_Configuration );
                foreach (IProperties prop in m_PropList)
                {
                    IPropertyKey pKey = cKey.Open(prop.Name);
                    prop.Read(pKey);
                    pKey.Close();
                }
                cKey.Close();            
            }

            return bConfigurationExists;
        }

        /// ------------------------------------------------------------------
        /// ReadTDE
        ///
        /// <summary>
        /// Read the given moduleconfiguration from the tde-workstation
        /// regitry-hive and complete this PropertiesContainer with the
        /// values
        /// </summary>
        /// ------------------------------------------------------------------
        public bool ReadTDE(string moduleConfig)
        {
            // The key is closed after reading whether or not the configuration existed, but not if
            // Read throws.
            IPropertyKey key = PropertyAdmin.OpenTDE(m_ModuleName);
            bool bConfigurationExists = Read(key,  moduleConfig);
            key.Close();    

            return bConfigurationExists;
        }

        /// ------------------------------------------------------------------
        /// ReadApplication
        ///
        /// <summary>
        /// Read the given moduleconfiguration from the application
        /// regitry-hive and complete this PropertiesContainer with the
        /// values
        /// </summary>
        /// ------------------------------------------------------------------
        public bool ReadApp(string moduleConfig)
        {
            IPropertyKey key = PropertyAdmin.OpenApp(m_ModuleName);
            bool bConfigurationExists = Read(key, moduleConfig);
            key.Close();    

            return bConfigurationExists;
        }

        public void ContentUpdated(IProperties property)
        {
            // Copied from nothing: a handler removed on another thread between the check and the
            // call can still run, or make m null here.
            if (m != null)
                m(property);
        }
        #endregion IProperties Membres

        #region IEnumerable Members

        public IEnumerator GetEnumerator()
        {
            return m_PropList.GetEnumerator();
        }

        #endregion

        #region the object itself
        /// <summary>
        /// always override Equals and GetHashCode if you define a class that
        /// is to be used as meber of an hashtable.
        /// Further the values of the class have to be mutable. If yot trey
        /// to change the key afterwards no other object will be found
        /// in the table under this key. (but not because of the Hashcode but because
        /// of the Equals)
        /// </summary>
        /// <param name="other">the object to compare with</param>
        /// <returns>true if both containers hold equal content</returns>
        public override bool Equals( Object other)
        {
            if (other == this)
            {
                return true;
            }

            if (!(other is PropertiesContainer))
            {
                return false;
            }

            PropertiesContainer otherProperty = (PropertiesContainer)other;
            // Configuration, module name, block count and each block by position must match; the
            // order of blocks counts.
            if( otherProperty.Configuration != m_Configuration
                || otherProperty.m_ModuleName != m_ModuleName
                || otherProperty.Count != Count)
            {
                return false;
            }

            for (int i = 0; i < Count; i++)
            {
                if (!otherProperty[i].Equals(m_PropList[i]))
                {
                    return false;
                }
            }

            return true;
        }
        public override int GetHashCode()
        {
            // Built from the same configuration, module name and block count that Equals compares,
            // so equal containers have equal hash codes.
            int hash = Count;
            if (m_Configuration != null) hash = hash * 31 + m_Configuration.GetHashCode();
            if (m_ModuleName != null) hash = hash * 31 + m_ModuleName.GetHashCode();
            return hash;
        }
        #endregion
    }

    /// ***********************************************************************
    /// ModuleAlreadyExistsException
    ///
    /// <summary>
    /// This exception is thrown when a module should be created that already exists.
    /// </summary>
    /// ***********************************************************************
    [Serializable()]
    public class ModuleAlreadyExistsException : ApplicationException
    {
        private string m_ModuleName;

        /// <summary>
        /// Name of the already existing module. (read-only)
        /// </summary>
        public string ModuleName
        {
            get
            {
                return m_ModuleName;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="moduleName">name of the already existing module</param>
        /// <param name="message">the exception message</param>
        public ModuleAlreadyExistsException(string moduleName, string message) : base(message)
        {
            m_ModuleName = moduleName;
        }

        #region Serialization

        protected ModuleAlreadyExistsException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The field name is the serialization key and must match the one written in
            // GetObjectData.
            m_ModuleName = info.GetString("m_ModuleName");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("m_ModuleName", m_ModuleName);
        }

        #endregion
    }

    /// ***********************************************************************
    /// ModuleCouldNotBeLoadedException
    ///
    /// <summary>
    /// This exception is thrown when a module could not be loaded.
    /// </summary>
    /// ***********************************************************************
    [Serializable()]
    public class ModuleCouldNotBeLoadedException : ApplicationException
    {
        private string m_Configuration;
        private string m_ReasonForFailure;

        /// <summary>
        /// last configuration that was tried to load, no longer than 256 characters (read-only)
        /// </summary>
        public string Configuration
        {
            get
            {
                return m_Configuration;
            }
        }

        /// <summary>
        /// information why the loading of the module failed, no longer than 256 characters (read-only)
        /// </summary>
        public string ReasonForFailure
        {
            get
            {
                return m_ReasonForFailure;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="config">the configuration that was tried to load</param>
        /// <param name="reason">why the loading failed</param>
        /// <param name="message">the exception message</param>
        public ModuleCouldNotBeLoadedException(string config, string reason, string message) : base(message)
        {
            m_Configuration = config;
            m_ReasonForFailure = reason;
        }

        #region Serialization

        protected ModuleCouldNotBeLoadedException(SerializationInfo info, StreamingContext context) :
            base(info, context)
        {
            // The keys must match those in GetObjectData, or deserialization throws.
            m_Configuration = info.GetString("m_Configuration");
            m_ReasonForFailure = info.GetString("m_ReasonForFailure");
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);

            info.AddValue("m_Configuration", m_Configuration);
            info.AddValue("m_ReasonForFailure", m_ReasonForFailure);
        }

        #endregion
    }


    /// ***********************************************************************
    /// ModuleCreationCanceledException
    ///
    /// <summary>
    /// This Exception is thrown when a module has shutdown but has not been able
    /// to communicate that to the container
    /// </summary>
    /// ***********************************************************************
    [Serializable()]
    public class ModuleCreationCanceledException : ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModuleCreationCanceledException() {}
    }

    /// ***********************************************************************
    /// ModuleCreationParentCommunicationException
    ///
    /// <summary>
    /// This exception is thrown when an asured communication to the parent module
    /// does not work
    /// </summary>
    /// ***********************************************************************
    [Serializable()]
    public class ModuleCreationParentCommunicationException : ApplicationException
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ModuleCreationParentCommunicationException(string message) : base(message) {}
    }

    /// <summary>
    /// Has no serialization constructor and no GetObjectData, so its two values are not carried
    /// when it is serialized.
    /// </summary>
    [Serializable()]
    public class ContainerOutOfMemoryException : ApplicationException
    {
        private double m_CurrentMBytes;
        /// <summary>
        /// Memory Space in MBytes that is currently used (by the process).
        /// Space used by external code (i.e. Windows DLLs) isn't counted.
        /// </summary>
        public double CurrentMBytes
        {
            get
            {
                return m_CurrentMBytes;
            }
        }

        private double m_AllowedMBytes;
        /// <summary>
        /// Memory Space in MBytes that could be used by default.
        /// This is usually one half of the computers total memory else half of the pagefile.
        /// Space used by external code (i.e. Windows DLLs) isn't counted.
        /// </summary>
        public double AllowedMBytes
        {
            get
            {
                return m_AllowedMBytes;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="currentMBytes">memory currently used in MBytes</param>
        /// <param name="allowedMBytes">memory allowed by default in MBytes</param>
        public ContainerOutOfMemoryException(double currentMBytes, double allowedMBytes)
        {
            m_CurrentMBytes = currentMBytes;
            m_AllowedMBytes = allowedMBytes;
        }
    }

    /// <summary>
    /// Has no serialization constructor and no GetObjectData, so the controller identity is not
    /// carried when it is serialized.
    /// </summary>
    [Serializable()]
    public class ControllerNotRegisteredException : ApplicationException
    {
        private Identity m_ControllerIdent;
        /// <summary>
        /// The Identity of the Controller that was tried to invoke.
        /// </summary>
        public Identity ControllerIdent
        {
            get
            {
                return m_ControllerIdent;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="controllerIdent">the Identity of the Controller</param>
        public ControllerNotRegisteredException(Identity controllerIdent)
        {
            m_ControllerIdent = controllerIdent;
        }
    }
}

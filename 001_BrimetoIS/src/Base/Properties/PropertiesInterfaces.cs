using System;
using System.Collections;
using Brimeto.IS.Base.Notifier;
using Brimeto.IS.Base.StationInfo;

namespace Brimeto.IS.Base.Properties
{
	/// <summary>
	/// Represents the method that handles a change of the content of a property.
	/// </summary>
	public delegate void EventContentChanged(IProperties property);

	/// <summary>
	/// Represents the method that handles a change of the visibility of a property.
	/// </summary>
	public delegate void EventVisibilityChanged(IProperties property);

	/// <summary>
	/// Represents a set of configuration properties.
	/// </summary>
	public interface IProperties : ICloneable
	{
		/// <summary>
		/// Name identifies the set; IPropertiesContainer.GetByName looks sets up by it.
		/// </summary>
		string Name { get; }
		bool Modified { get; set; }
		bool ReadOnly { get; set; }
		bool HasToBeChangedOnCopy { get; }
		void Write(IPropertyKey key);
		void Read(IPropertyKey key);
		void Register(IPropertiesContainer container);
		void CopyFrom(IProperties source);
		/// <summary>
		/// Returns false and gives an error message when a required value is missing.
		/// </summary>
		bool AllMandatoryValuesSet(out string errormessage);
	}

	/// <summary>
	/// Represents the properties of a product.
	/// </summary>
	public interface IProductProperties : IProperties, ICloneable, ISynchronize
	{
		void DoUpdateActions(INotifyServer nfSrv, IProperties toCmp, IPropertyKey key, DateTime modifiedTime);
		void SendToDatabase();
	}

	/// <summary>
	/// Provides the station data of a product.
	/// </summary>
	public interface IProductStationDataProvider
	{
		StationData GetProductStationData(int uniqueStationID);
		StationData GetProductStationDataByStationID(int id);
		void AddNewProductStationData(IProductStationDataProvider productStationDataToAdd);
		bool IsPointAvailable(string ownerConfiNameAndPointName);
		PointData GetPointDataByOwnerStationName(string ownerStationname);
	}

	/// <summary>
	/// Represents a container of property sets.
	/// </summary>
	public interface IPropertiesContainer : ICloneable, IEnumerable
	{
		int Count { get; }
		string Configuration { get; set; }
		event EventContentChanged eventContentChanged;
		string ModuleName { get; }
		void Add(IProperties component);
		void Remove(IProperties component);
		IProperties GetByName(string propName);
		IProperties GetById(int index);
		IProperties this[int index] { get; set; }
		void Set(IProperties newProps, int index);
		int GetIndex(IProperties property);
		void Write(IPropertyKey key, string containerConfig);
		bool Read(IPropertyKey key, string containerConfig);
		bool ReadTDE(string moduleConfig);
		bool ReadApp(string moduleConfig);
		void ContentUpdated(IProperties property);
		void CopyFrom(IPropertiesContainer source);
	}

	/// <summary>
	/// Represents a key of the property storage.
	/// </summary>
	public interface IPropertyKey : IDisposable
	{
		IPropertyKey Open(string keyName);
		bool Delete(string keyName);
		void DeleteValue(string valueName);
		void Close();
		bool Write(string keyName, object obj);
		bool WriteEncrypted(string keyName, object obj);
		bool Write(string keyName, bool obj);
		/// <summary>
		/// The default is returned when the key has no value.
		/// </summary>
		object Read(string keyName, object defaultValue);
		object ReadEncrypted(string keyName, object defaultValue);
		bool Read(string keyName, bool defaultValue);
		void Flush();
		ArrayList GetIdent();
		bool KeyExists(string keyName);
		string Path { get; }
		string[] GetValueNames();
		string[] GetSubKeyNames();
	}
}

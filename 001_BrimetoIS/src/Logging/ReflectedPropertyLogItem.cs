/*
 * Builds a log item whose columns come from reflection over a PropertiesBase-derived object: every
 * instance field marked with Property2DatabaseAttribute becomes one FieldDescriptor keyed by its
 * field name, and the fields of members marked Recursive are flattened into the same dictionary. A
 * Config column is the sole primary key, and the table name comes from the container's ModuleName
 * or from the source row's table. Items are built from a live properties object, from a DataRow or
 * by deserialization, and FillProperties writes the stored values back into a properties object by
 * the same walk.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Runtime.Serialization;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.GlobalStringTables;
using Brimeto.IS.Base.Tools;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// This LogItem creates its table structure and field definitions from properties derived from PropertiesBase;
	/// </summary>
	[
		Serializable
	]
	public class ReflectedPropertyLogItem<T> : BaseLogItem
		where T : PropertiesBase
	{
		/// <summary>
		/// Both are NonSerialized because GetObjectData writes the table name and config
		/// explicitly; on deserialization the table name is restored, but the config value only
		/// goes into the Config entry of Fields, not into m_Config.
		/// </summary>
		[NonSerialized]
		private string m_TableName;
		[NonSerialized]
		private string m_Config;

		/// <summary>
		/// Key of the Config entry in Fields, which is also the only column of PrimaryKey.
		/// </summary>
		public static readonly string KEY_CONFIG = "Config";

		public string Config
		{
			get { return m_Config; }
		}

		#region Serialization and Construction
		#region Class SerializableFieldDescr
		/// <summary>
		/// Serializable snapshot of one FieldDescriptor that holds its value and column type but
		/// not its name, since the name is the key it is stored under in SerializationInfo.
		/// </summary>
		[
			Serializable
		]
		private class SerializableFieldDescr
		{
			public object Value;
			public bool Index;
			public bool NotNull;
			public DALDataTypes DALDataType;

			public SerializableFieldDescr(FieldDescriptor orig)
			{
				this.Value = orig.Value;
				this.Index = orig.TypeDB.Index;
				this.NotNull = orig.TypeDB.NotNull;
				this.DALDataType = orig.TypeDB.Type;
			}

			public FieldDescriptor CreateFieldDescriptor(string fieldName)
			{
				return new FieldDescriptor(fieldName, Value, new FieldType(DALDataType, NotNull, Index));
			}
		}
		#endregion

		/// <summary>
		/// Expects the base constructor to have added the log-time entry already, because the
		/// dictionary indexer throws if the key is missing.
		/// </summary>
		public ReflectedPropertyLogItem(SerializationInfo info, StreamingContext context)
			: base()
		{
			Fields[KEY_LOGTIME].Value = info.GetDateTime(KEY_LOGTIME);
			m_TableName = info.GetString("LogItemTableName");
			CreateTable(info);
		}

		public ReflectedPropertyLogItem(T properties)
			: base()
		{
			// The container supplies both table name and config, so properties without one are
			// rejected before any field is read.
			if (properties.Container == null)
				throw new InvalidOperationException("Cannot create TestReflectionLogItem from properties that do not have a container.");

			this.m_TableName = properties.Container.ModuleName;
			this.m_Config = properties.Container.Configuration;
			CreateTable(properties);
		}

		public ReflectedPropertyLogItem(DataRow dataRow)
			: base()
		{
			if (dataRow.Table != null)
				this.m_TableName = dataRow.Table.TableName;

			// With no instance to read, the columns come from the declared type T with null
			// values; m_Config is not set, so Config returns null, and the table name stays null
			// when the row has no table.
			Type t = typeof(T);
			CreateTable(t);
			FillItemFromRowStrictly(this, dataRow);
		}

		public ReflectedPropertyLogItem()
			: base()
		{
			// m_Config is still null here, so the Config entry starts empty and no property
			// columns are added.
			Fields.Add(KEY_CONFIG, new FieldDescriptor(KEY_CONFIG, m_Config, new FieldType(DALDataTypes.vString, true, false)));
		}

		private void CreateTable(SerializationInfo info)
		{
			SerializationInfoEnumerator sie = info.GetEnumerator();
			Dictionary<string, FieldDescriptor> dbFields = this.Fields;

			// Config is read by key first, and the loop below skips that key so it is not added
			// twice.
			dbFields.Add(KEY_CONFIG, new FieldDescriptor(KEY_CONFIG, info.GetString(KEY_CONFIG), new FieldType(DALDataTypes.vString, true, false)));

			while (sie.MoveNext())
			{
				string key = sie.Name;
				if (key == KEY_LOGTIME 
					|| key == "LogItemTableName"
					|| key == KEY_CONFIG)
					continue;

				// Every entry other than the three skipped keys must be a SerializableFieldDescr,
				// as GetObjectData writes them, or this cast throws.
				SerializableFieldDescr dbFieldDescr = (SerializableFieldDescr)sie.Value;
				FieldDescriptor fd = dbFieldDescr.CreateFieldDescriptor(key);
				dbFields.Add(key, fd);
			}
		}

		/// <summary>
		/// Uses the runtime type of props rather than T, so marked fields declared on a subclass of
		/// T are included. Dictionary.Add throws if two marked fields, nested ones included, share
		/// a name or one is named Config. Example: a marked field Gain plus a Recursive field whose
		/// type declares marked fields Min and Max gives entries Config, Gain, Min and Max, with no
		/// prefix from the nested member.
		/// </summary>
		private void CreateTable(T props)
		{
			// Primary key:
			Dictionary<string, FieldDescriptor> dbFields = this.Fields;
			dbFields.Add(KEY_CONFIG, new FieldDescriptor(KEY_CONFIG, m_Config, new FieldType(DALDataTypes.vString, true, false)));

			// All other fields.
			FieldInfo[] fis = props.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo fi in fis)
			{
				if (fi.IsDefined(typeof(Property2DatabaseAttribute), true))
				{
					Property2DatabaseAttribute p2d = (Property2DatabaseAttribute)fi.GetCustomAttributes(typeof(Property2DatabaseAttribute), true)[0];

					if (p2d.Recursive)
					{
						// The field is a struct which implements PropertiesBase itself. Pass the value of this field on to be recursed into.
						DescendRecursively(fi.FieldType, fi.GetValue(props), dbFields);
					}
					else
					{
						string dbName = fi.Name;
						FieldType dbType = new FieldType(p2d.DALDataType, p2d.NotNull, p2d.Index);
						object value = fi.GetValue(props);
						FieldDescriptor fd = new FieldDescriptor(dbName, value, dbType);
						dbFields.Add(dbName, fd);
					}
				}
			}
		}

		/// <summary>
		/// Walks the fields of type t on instance o and adds marked fields under their bare names;
		/// o is null when only the column layout is wanted, and then every value, including those
		/// at deeper levels, is null.
		/// </summary>
		private void DescendRecursively(Type t, object o, Dictionary<string, FieldDescriptor> dbFields)
		{
			FieldInfo[] fis = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo fi in fis)
			{
				if (fi.IsDefined(typeof(Property2DatabaseAttribute), true))
				{
					Property2DatabaseAttribute p2d = (Property2DatabaseAttribute)fi.GetCustomAttributes(typeof(Property2DatabaseAttribute), true)[0];

					if (p2d.Recursive)
					{
						// The field is a struct which implements PropertiesBase itself. Pass the value of this field on to be recursed into.
						object newParam = null;
						if (o != null)  // o is null when sending in the property type, like in CreateTable(Type t).
							newParam = fi.GetValue(o);
						DescendRecursively(fi.FieldType, newParam, dbFields);
					}
					else
					{
						string dbName = fi.Name;
						FieldType dbType = new FieldType(p2d.DALDataType, p2d.NotNull, p2d.Index);
						object value = null;
						if (o != null)  // Null passed when called from CreateTable(Type t).
							value = fi.GetValue(o);
						FieldDescriptor fd = new FieldDescriptor(dbName, value, dbType);
						dbFields.Add(dbName, fd);
					}
				}
			}
		}

		/// <summary>
		/// Same walk as CreateTable(T) but over the type alone, so every descriptor, Config
		/// included, gets a null value.
		/// </summary>
		private void CreateTable(Type t)
		{
			// Primary key:
			Dictionary<string, FieldDescriptor> dbFields = this.Fields;
			dbFields.Add(KEY_CONFIG, new FieldDescriptor(KEY_CONFIG, null, new FieldType(DALDataTypes.vString, true, false)));

			// All other fields.
			FieldInfo[] fis = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo fi in fis)
			{
				if (fi.IsDefined(typeof(Property2DatabaseAttribute), true))
				{
					Property2DatabaseAttribute p2d = (Property2DatabaseAttribute)fi.GetCustomAttributes(typeof(Property2DatabaseAttribute), true)[0];

					if (p2d.Recursive)
					{
						// The field is a struct which implements PropertiesBase itself. Pass the value of this field on to be recursed into.
						DescendRecursively(fi.FieldType, null, dbFields);  // This sends null as the parameter to this recursed function call: that value is from an instance of the struct.
					}
					else
					{
						string dbName = fi.Name;
						FieldType dbType = new FieldType(p2d.DALDataType, p2d.NotNull, p2d.Index);
						FieldDescriptor fd = new FieldDescriptor(dbName, null, dbType);
						dbFields.Add(dbName, fd);
					}
				}
			}
		}

		/// <summary>
		/// Table name, log time and config are written as plain values under fixed keys, which the
		/// deserializing constructor reads directly and skips while enumerating; every other field
		/// goes in as a SerializableFieldDescr under its name.
		/// </summary>
		public override void GetObjectData(SerializationInfo info, StreamingContext context)
		{
			info.AddValue("LogItemTableName", m_TableName);

			Dictionary<string, FieldDescriptor> dbFields = this.Fields;
			info.AddValue(KEY_LOGTIME, dbFields[KEY_LOGTIME].Value);
			info.AddValue(KEY_CONFIG, dbFields[KEY_CONFIG].Value);

			foreach (KeyValuePair<string, FieldDescriptor> kvp in this.Fields)
			{
				FieldDescriptor fd = kvp.Value;
				if (kvp.Key == KEY_LOGTIME) // This is already set up before calling this function.
					continue;
				if (kvp.Key == KEY_CONFIG)	// This is already set up before calling this function.
					continue;

				info.AddValue(kvp.Key, new SerializableFieldDescr(fd));
			}
		}						
		#endregion

		#region Overrides
		public override string TableName
		{
			get { return m_TableName; }
		}

		public override int DeletePercentage
		{
			get { return 0; }
		}

		public override int DefaultLifetime
		{
			get { return -1; }
		}

		public override string ShortDescription
		{
			get { return m_TableName + " Properties"; }
		}

		public override string LongDescription
		{
			get { return ShortDescription; }
		}

		/// <summary>
		/// Config is the only key column, so rows are told apart by configuration value alone.
		/// </summary>
		public override PrimaryKey PrimaryKey
		{
			get
			{
				FieldDescriptor[] key = new FieldDescriptor[1] { Fields[KEY_CONFIG] };
				return new PrimaryKey(key);
			}
		}

		public override void FillDataRow(DataRow row)
		{
			FillRowFromItemStrictly(row, this);
		}

		/// <summary>
		/// Reverse of CreateTable(T): walks the same marked fields and assigns each the value
		/// stored under its name, throwing KeyNotFoundException if this item has no entry of that
		/// name and ArgumentException if a Recursive member holds null.
		/// </summary>
		public void FillProperties(T props)
		{
			Dictionary<string, FieldDescriptor> dbFields = this.Fields;

			FieldInfo[] fis = props.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo fi in fis)
			{
				if (fi.IsDefined(typeof(Property2DatabaseAttribute), true))
				{
					Property2DatabaseAttribute p2d = (Property2DatabaseAttribute)fi.GetCustomAttributes(typeof(Property2DatabaseAttribute), true)[0];

					if (p2d.Recursive)
					{
						// The field is a struct which implements PropertiesBase itself. Pass the value of this field on to be recursed into.
						object fiValue = fi.GetValue(props);
						if (fiValue == null)
							throw new ArgumentException("The field " + fi.Name + " is not initialized and therefore cannot be set by FillProperties.");
						FillPropsRecursive(fi.FieldType, fiValue, dbFields);
						// For a struct field GetValue returns a boxed copy; the recursive call
						// changes that box, so it must be written back here or the changes are
						// lost.
						fi.SetValue(props, fiValue);
					}
					else
					{
						FieldDescriptor fd = dbFields[fi.Name];
						object value = fd.Value;
						fi.SetValue(props, value);
					}
				}
			}
		}

		private void FillPropsRecursive(Type t, object o, Dictionary<string, FieldDescriptor> dbFields)
		{
			FieldInfo[] fis = t.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
			foreach (FieldInfo fi in fis)
			{
				if (fi.IsDefined(typeof(Property2DatabaseAttribute), true))
				{
					Property2DatabaseAttribute p2d = (Property2DatabaseAttribute)fi.GetCustomAttributes(typeof(Property2DatabaseAttribute), true)[0];

					if (p2d.Recursive)
					{
						// The field is a struct which implements PropertiesBase itself. Pass the value of this field on to be recursed into.
						object fiValue = fi.GetValue(o);
						if (fiValue == null)
							throw new ArgumentException("The field " + fi.Name + " is not initialized and therefore cannot be set by FillProperties.");
						FillPropsRecursive(fi.FieldType, fiValue, dbFields);
						// Writes the filled nested value back into o, which matters when the
						// nested member is a boxed struct copy.
						fi.SetValue(o, fiValue);
					}
					else
					{
						FieldDescriptor fd = dbFields[fi.Name];
						object value = fd.Value;
						fi.SetValue(o, value);
					}
				}
			}
		}

		#endregion
	}

}

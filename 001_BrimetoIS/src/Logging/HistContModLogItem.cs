/*
 * Defines the shared field set for container and module history log entries. The constructor
 * registers ten string fields in the inherited Fields collection, and every accessor reads or
 * writes one of them by its key. Values go in only through write-only setters, which replace null
 * with an empty string and, for six of the fields, cut input longer than 255 characters. Separate
 * getter properties cast each stored value back to string. Subclasses supply Clone and the
 * event-specific factories, while this class fixes the table name, lifetime and row filling that
 * both share.
 */
using System;
using System.Data;

using Brimeto.IS.Base;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// This object contains the history of a container or module.
	/// </summary>
	[Serializable]
		public abstract class HistContModLogItem : EventLogItem
		{
			/// <summary>
			/// Subclasses store these values in the Source type, Created or Lost fields to describe
			/// what happened.
			/// </summary>
			public static readonly string CONTAINERTYPE = "Container";
			public static readonly string CREATED = "created";
			public static readonly string DESTROYED = "destroyed";
			/// <summary>
			/// Indexed by a health state's integer value, so position matters: value 0 gives
			/// "Healthy" and value 2 gives "Unhealthy".
			/// </summary>
			public static readonly string[] HEALTH = { "Healthy", "Infected", "Unhealthy" };
			public static readonly string LOST = "lost";
			public static readonly string FOUND = "found";


			/// <summary>
			/// Each key names both the entry in Fields and the FieldDescriptor that the constructor
			/// registers under it.
			/// </summary>
			public const string KEY_SOURCENAME = "SourceName";
			public const string KEY_SOURCETYPE = "SourceType";
			public const string KEY_SOURCEGROUP = "SourceGroup";
			public const string KEY_CREATEDSTATE = "CreatedState";
			public const string KEY_LOSTSTATE = "LostState";
			public const string KEY_HEALTHSTATE = "HealthState";
			public const string KEY_REPORTTEXT = "ReportText";
			public const string KEY_DEBUGTEXT = "DebugText";
			public const string KEY_CONTAINERURI = "ContainerURI";
			public const string KEY_CONTROLLERURI = "ControllerURI";

			#region properties

			/// <summary>
			/// Each subclass rebuilds itself through its own constructor, so the copy receives
			/// fresh field descriptors.
			/// </summary>
			public abstract object Clone();

			/// <summary>
			/// Casts the stored object to string. The constructor seeds each field with
			/// string.Empty, and the setters never store null.
			/// </summary>
			public string SourceName { get { return (string)(Fields[KEY_SOURCENAME].Value); } }
			public string SourceType { get { return (string)(Fields[KEY_SOURCETYPE].Value); } }
			public string SourceGroup { get { return (string)(Fields[KEY_SOURCEGROUP].Value); } }
			public string CreatedState { get { return (string)(Fields[KEY_CREATEDSTATE].Value); } }
			public string LostState { get { return (string)(Fields[KEY_LOSTSTATE].Value); } }
			public string HealthState { get { return (string)(Fields[KEY_HEALTHSTATE].Value); } }
			public string ReportText { get { return (string)(Fields[KEY_REPORTTEXT].Value); } }
			public string DebugText { get { return (string)(Fields[KEY_DEBUGTEXT].Value); } }
			public string ContainerUri { get { return (string)(Fields[KEY_CONTAINERURI].Value); } }
			public string ControllerUri { get { return (string)(Fields[KEY_CONTROLLERURI].Value); } }
			

			/// <summary>
			/// A 300-character name is cut to its first 255 characters, matching the
			/// VarCharField255 type registered for this field.
			/// </summary>
			public string Source
			{
				set
				{
					if(value == null) value = string.Empty;
					if(value.Length > 255)
						value = value.Substring(0, 255);
					Fields[KEY_SOURCENAME].Value = value;
				}
			}

			public string Type
			{
				set
				{
					if(value == null) value = string.Empty;
					if(value.Length > 255)
						value = value.Substring(0, 255);
					Fields[KEY_SOURCETYPE].Value = value;
				}
			}

			public string Group
			{
				set
				{
					if(value == null) value = string.Empty;
					if(value.Length > 255)
						value = value.Substring(0, 255);
					Fields[KEY_SOURCEGROUP].Value = value;
				}
			}

			public string Created
			{
				set
				{
					if(value == null) value = string.Empty;
					if(value.Length > 255)
						value = value.Substring(0, 255);
					Fields[KEY_CREATEDSTATE].Value = value;
				}
			}

			public string Lost
			{
				set
				{
					if(value == null) value = string.Empty;
					if(value.Length > 255)
						value = value.Substring(0, 255);
					Fields[KEY_LOSTSTATE].Value = value;
				}
			}

			public string Health
			{
				set
				{
					if(value == null) value = string.Empty;
					if(value.Length > 255)
						value = value.Substring(0, 255);
					Fields[KEY_HEALTHSTATE].Value = value;
				}
			}

			/// <summary>
			/// This setter does not truncate, because the report text field is registered with
			/// FieldType.Text.
			/// </summary>
			public string Text
			{
				set
				{
					if(value == null) value = string.Empty;
					Fields[KEY_REPORTTEXT].Value = value;
				}
			}

			public string DebugComment
			{
				set
				{
					if(value == null) value = string.Empty;
					Fields[KEY_DEBUGTEXT].Value = value;
				}
			}

			public string Container
			{
				set
				{
					if(value == null) value = string.Empty;
					Fields[KEY_CONTAINERURI].Value = value;
				}
			}

			public string Controller
			{
				set
				{
					if(value == null) value = string.Empty;
					Fields[KEY_CONTROLLERURI].Value = value;
				}
			}
			#endregion properties

			#region constructors

			/// <summary>
			/// Default constructor
			/// </summary>
			protected HistContModLogItem()
				{
				// general
				this.Fields.Add(KEY_SOURCENAME, new FieldDescriptor(KEY_SOURCENAME, string.Empty, 
					FieldType.VarCharField255NotNull));
				// Registration must happen before any setter runs, because every setter indexes
				// Fields by one of these keys.
				this.Fields.Add(KEY_SOURCETYPE, new FieldDescriptor(KEY_SOURCETYPE, string.Empty,
					FieldType.VarCharField255NotNull));
				// The nullable and not-null column types differ, but the setters turn null into an
				// empty string, so every column receives a string.
				this.Fields.Add(KEY_SOURCEGROUP, new FieldDescriptor(KEY_SOURCEGROUP, string.Empty,
					FieldType.VarCharField255Nullable));
				this.Fields.Add(KEY_CREATEDSTATE, new FieldDescriptor(KEY_CREATEDSTATE, string.Empty,
					FieldType.VarCharField255Nullable));
				this.Fields.Add(KEY_LOSTSTATE, new FieldDescriptor(KEY_LOSTSTATE, string.Empty,
					FieldType.VarCharField255Nullable));
				this.Fields.Add(KEY_HEALTHSTATE, new FieldDescriptor(KEY_HEALTHSTATE, string.Empty,
					FieldType.VarCharField255Nullable));
				this.Fields.Add(KEY_REPORTTEXT, new FieldDescriptor(KEY_REPORTTEXT, string.Empty, FieldType.Text));
				this.Fields.Add(KEY_DEBUGTEXT, new FieldDescriptor(KEY_DEBUGTEXT, string.Empty, FieldType.Text));
				this.Fields.Add(KEY_CONTAINERURI, new FieldDescriptor(KEY_CONTAINERURI, string.Empty,
					FieldType.VarCharField255Nullable));
				this.Fields.Add(KEY_CONTROLLERURI, new FieldDescriptor(KEY_CONTROLLERURI, string.Empty,
					FieldType.VarCharField255NotNull));
			}

			/// <summary>
			/// Constructor using a datarow
			/// </summary>
			protected HistContModLogItem(DataRow dataRow)
				:this()
				{
				// Chaining to this() first registers the ten fields, so the row fill has
				// descriptors to write into.
				BaseLogItem.FillItemFromRowStrictly(this,dataRow);
				}
			
			/// <summary>
			/// Constructor using all the fields
			/// </summary>
			protected HistContModLogItem(DateTime eventTime, string source,
				string type, string group, string created, string lost,
				string health, string text, string debug, string container,
				string controller) : this()
				{
				// Each argument passes through its setter, so null becomes empty and the six short
				// fields are cut to 255 characters.
				this.EventTime = eventTime;
				this.Source = source;
				this.Type = type;
				this.Group = group;
				this.Created = created;
				this.Lost = lost;
				this.Health = health;
				this.Text = text;
				this.DebugComment = debug;
				this.Container = container;
				this.Controller = controller;
				}
			
			/// <summary>
			/// Copies EventTime and the ten history fields into an existing item through its
			/// setters, so the copied values are normalized again. Fields that a subclass adds are
			/// not copied.
			/// </summary>
			public void CopyTo(HistContModLogItem other)
				{
				other.EventTime = EventTime;
				other.Source = SourceName;
				other.Type = SourceType;
				other.Group = SourceGroup;
				other.Created = CreatedState;
				other.Lost = LostState;
				other.Health = HealthState;
				other.Text = ReportText;
				other.DebugComment = DebugText;
				other.Container = ContainerUri;
				other.Controller = ControllerUri;
				}

			#endregion constructors
			
			#region implementation of BaseLogItem interface

			/// <summary>
			/// Returns no primary key for this table.
			/// </summary>
			public override PrimaryKey PrimaryKey { get { return null; } }
			/// <summary>
			/// Neither history subclass overrides this, so container and module entries share this
			/// single table.
			/// </summary>
			public override string TableName { get { return "HistoryContMod"; } }
			/// <summary>
			/// Containers/Modules history information is kept for a week.
			/// </summary>
			public override int DefaultLifetime { get { return 168; } } // 7 days in hours

			/// <summary>
			/// Delegates to the strict row fill, which writes the registered fields into the row.
			/// </summary>
			public override void FillDataRow( DataRow row) { BaseLogItem.FillRowFromItemStrictly(row, this); }

		#endregion implementation of BaseLogItem interface
		}
	}

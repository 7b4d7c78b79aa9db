/*
 * Builds module history log entries through static factories, each of which fills the base class's
 * fields for one kind of event: health change, found, lost, destroyed or created. Every factory
 * calls the private all-fields constructor, which forwards to the base constructor's setters. The
 * setters turn the nulls passed for unused fields into empty strings and truncate the short
 * fields. Clone and the deserialization constructor reuse that same construction path, and
 * LongDescription lists every field for display.
 */
using System;
using System.Data;
using System.Runtime.Serialization;

using Brimeto.IS.Base;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Logging
	{
	/// <summary>
	/// This object contains the history of a module.
	/// </summary>
	[Serializable]
		public class HistoryModuleLogItem : HistContModLogItem, ILogItem
		{
			
			#region constructors

			/// <summary>
			/// Default constructor
			/// </summary>
			public HistoryModuleLogItem()
				{
				}
			
			/// <summary>
			/// Constructor using a datarow
			/// </summary>
			public HistoryModuleLogItem(DataRow dataRow)
				: base(dataRow)
				{
				}
			
			/// <summary>
			/// Forwards all eleven values unchanged, so the base setters do all normalizing and
			/// truncation.
			/// </summary>
			private HistoryModuleLogItem(DateTime time, string source, string type, string group, string created, string lost,
				string health, string text, string debug, string container, string controller)
				: base(time, source, type, group, created, lost, health, text, debug, container, controller)
				{
				}

			/// <summary>
			/// Constructor used for deserialization
			/// </summary>
			public HistoryModuleLogItem(SerializationInfo info, StreamingContext context)
				: this()
				{
				// Runs after this(), so the base fields are already registered when the serialized
				// values are applied.
				SetObjectData(info, context);
				}
			#endregion constructors
			#region create methods

			/// <summary>
			/// Creates a module history item for a health change
			/// </summary>
			public static HistoryModuleLogItem ModuleHealthChanged(DateTime healthChangeTime, string moduleName,
				string moduleType, string moduleGroup, ModuleHealth.State health, string reportComment,
                string debugComment, string container, string controller)
				{
				// The state's integer value picks the health string; a state equal to 1 becomes
				// "Infected". A value outside 0 to 2 throws IndexOutOfRangeException. The created
				// and lost fields are null here and are stored as empty strings.
				return new HistoryModuleLogItem(healthChangeTime, moduleName, moduleType, moduleGroup,
					null, null, HEALTH[(int)health], reportComment, debugComment, container, controller);
				}

			/// <summary>
			/// Creates a module history item for a module being found
			/// </summary>
            public static HistoryModuleLogItem ModuleFound(DateTime findTime, string moduleName,
                string moduleType, string moduleGroup, string reportComment,
                string debugComment, string container, string controller)
				{
				// A found event goes into the Lost field as "found", so a found event and a lost
				// event are both read from LostState.
				return new HistoryModuleLogItem(findTime, moduleName, moduleType, moduleGroup,
					null, FOUND, null, reportComment, debugComment, container, controller);
				}
			
			/// <summary>
			/// Creates a module history item for a module being lost
			/// </summary>
            public static HistoryModuleLogItem ModuleLost(DateTime loseTime,
                string moduleName, string moduleType, string moduleGroup,
                string reportComment, string debugComment, string container, string controller)
				{
				return new HistoryModuleLogItem(loseTime, moduleName, moduleType, moduleGroup,
					null, LOST, null, reportComment, debugComment, container, controller);
				}
			
			/// <summary>
			/// Creates a module history item for a module being destroyed
			/// </summary>
            public static HistoryModuleLogItem ModuleDestroyed(DateTime destroyTime,
                string moduleName, string moduleType, string moduleGroup,
                string reportComment, string debugComment, string container, string controller)
				{
				// A destroyed event goes into the Created field as "destroyed", which pairs it
				// with created events in CreatedState.
				return new HistoryModuleLogItem(destroyTime, moduleName, moduleType, moduleGroup,
					DESTROYED, null, null, reportComment, debugComment, container, controller);
				}

			/// <summary>
			/// Creates a module history item for a module being created
			/// </summary>
            public static HistoryModuleLogItem ModuleCreated(DateTime createTime,
                string moduleName, string moduleType, string moduleGroup,
                string reportComment, string debugComment, string container, string controller)
				{
				return new HistoryModuleLogItem(createTime, moduleName, moduleType, moduleGroup,
					CREATED, null, null, reportComment, debugComment, container, controller);
				}

			#endregion create methods

		#region ILogItem Members

		public override object Clone()
		{
			// Passes every current value back through the private constructor, so the clone has
			// its own field set with the same contents.
			HistoryModuleLogItem hmli = new HistoryModuleLogItem(this.EventTime, this.SourceName, this.SourceType, this.SourceGroup, this.CreatedState, this.LostState, this.HealthState, this.ReportText, this.DebugText, this.ContainerUri, this.ControllerUri);
			return hmli;
		}

		public override int DeletePercentage
		{
			get
			{
				return 0;
			}
		}

		public override string ShortDescription
		{
			get { return "Module History Log Item"; }
		}

		public override string LongDescription
		{
			get
			{
				// The time format puts hyphens between hours, minutes and seconds as well as
				// between the date parts. Empty fields show as nothing after their labels.
				return ShortDescription + ": " +
					"\n\tTime: " + this.EventTime.ToString("yyyy-MM-dd HH-mm-ss") +
					"\n\tSource: " + this.SourceName +
					"\n\tType: " + this.SourceType +
					"\n\tGroup: " + this.SourceGroup +
					"\n\tCreated: " + this.CreatedState +
					"\n\tLost: " + this.LostState +
					"\n\tHealth: " + this.HealthState +
					"\n\tText: " + this.ReportText +
                    "\n\tDebug: " + this.DebugText +
					"\n\tContainer: " + this.ContainerUri +
					"\n\tController: " + this.ControllerUri +
					"\n";
			}
		}

		#endregion
	}
}

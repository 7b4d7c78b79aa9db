using System;
using System.Data;
using System.Runtime.Serialization;

using Brimeto.IS.Base;
using Brimeto.IS.Logging;

namespace Brimeto.IS.Logging
	{
	/// <summary>
	/// This object contains the history of a container.
	/// </summary>
	[Serializable]
		public class HistoryContainerLogItem : HistContModLogItem, ILogItem
		{	
			#region constructors

			/// <summary>
			/// Default constructor
			/// </summary>
			public HistoryContainerLogItem()
				{
				}
			
			/// <summary>
			/// Constructor using a datarow
			/// </summary>
			public HistoryContainerLogItem(DataRow dataRow)
				: base(dataRow)
				{
				}
			
			/// <summary>
			/// Fixes the type to CONTAINERTYPE and stores empty group, health and container; only
			/// the values passed here vary between container items.
			/// </summary>
			private HistoryContainerLogItem(DateTime time, string source,
				string created, string lost, string text, string debug, string controller)
				: base(time, source, CONTAINERTYPE, string.Empty, created, lost, string.Empty,
				text, debug, string.Empty, controller )
				{
				}

			/// <summary>
			/// Constructor used for deserialization
			/// </summary>
			public HistoryContainerLogItem(SerializationInfo info, StreamingContext context)
				: this()
				{
				// this() runs first so the fields exist before the serialized values are applied.
				SetObjectData(info, context);
				}
			#endregion constructors
			#region create methods

			/// <summary>
			/// Creates a container history item for a container being found
			/// </summary>
            public static HistoryContainerLogItem ContainerFound(DateTime findTime, string containerName,
                string reportComment, string debugComment, string controller)
				{
				// Found and lost go in the lost state; the created state is passed as null and the
				// setter stores it as empty.
				return new HistoryContainerLogItem(findTime, containerName,
					null, FOUND, reportComment, debugComment, controller);
				}
			
			/// <summary>
			/// Creates a container history item for a container being lost
			/// </summary>
            public static HistoryContainerLogItem ContainerLost(DateTime loseTime,
                string containerName, string reportComment, string debugComment, string controller)
				{
				return new HistoryContainerLogItem(loseTime, containerName,
                    null, LOST, reportComment, debugComment, controller);
				}
			
			/// <summary>
			/// Creates a container history item for a container being destroyed
			/// </summary>
            public static HistoryContainerLogItem ContainerDestroyed(DateTime destroyTime,
                string containerName, string reportComment, string debugComment, string controller)
				{
				// Created and destroyed go in the created state; the lost state is passed as null
				// and stored as empty.
				return new HistoryContainerLogItem(destroyTime, containerName,
                    DESTROYED, null, reportComment, debugComment, controller);
				}

			/// <summary>
			/// Creates a container history item for a container being created
			/// </summary>
            public static HistoryContainerLogItem ContainerCreated(DateTime createTime,
                string containerName, string reportComment, string debugComment, string controller)
				{
				return new HistoryContainerLogItem(createTime, containerName,
                    CREATED, null, reportComment, debugComment, controller);
				}

			#endregion create methods

		#region implementation of BaseLogItem interface
			public override object Clone()
			{
				// Rebuilt through the private constructor, so type, group, health and container
				// get their fixed values rather than being copied from this item.
				HistoryContainerLogItem hmli = new HistoryContainerLogItem(this.EventTime, this.SourceName, this.CreatedState, this.LostState, this.ReportText, this.DebugText, this.ControllerUri);
				return hmli;
			}

		#endregion implementation of BaseLogItem interface
		#region ILogItem Members

		public override int DeletePercentage
		{
			get
			{
				return 0;
			}
		}

		public override string ShortDescription
		{
			get { return "Container History Log Item"; }
		}

		public override string LongDescription
		{
			get
			{
				// The time uses hyphens between hours, minutes and seconds, as HH-mm-ss.
				return ShortDescription + ": " +
					"\n\tTime: " + this.EventTime.ToString("yyyy-MM-dd HH-mm-ss") +
					"\n\tSource: " + this.SourceName +
					"\n\tType: " + this.SourceType +
					"\n\tCreated: " + this.CreatedState +
					"\n\tLost: " + this.LostState +
					"\n\tText: " + this.ReportText +
                    "\n\tDebug: " + this.DebugText +
					"\n\tController: " + this.ControllerUri +
					"\n";
			}
		}

		#endregion
	}
}

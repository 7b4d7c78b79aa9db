/*
 * Tests the logging layer. This covers log items as database rows and across binary serialization,
 * the mapping of database types to CLR types, keys, filter expressions, and reductions that thin
 * out event series. It also covers the ThroughputQueue, which hands batches to a handler, and the
 * process-wide LogSpooler2, which sends queued entries to the database service. RecordingDal is a
 * RealProxy that implements IDAL in this process: tests register it through
 * DALActivator.SetInstance, poll its WaitFor until the spooler has delivered, and reset the
 * activator in finally.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Threading;
using Brimeto.IS.Base;
using Brimeto.IS.Base.Properties;
using Brimeto.IS.Logging;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// A database service (IDAL) in this process: records what reaches AddOrChangeOrDelete and answers
	/// RetrieveAll with a given table. Calls can be made to fail as if the service were unreachable.
	/// </summary>
	internal class RecordingDal : RealProxy
	{
		/// <summary>
		/// Collects every array passed to AddOrChangeOrDelete in arrival order; it is also the lock
		/// shared with WaitFor, since the spooler calls in on its own thread.
		/// </summary>
		public readonly List<QueueEntry2> Entries = new List<QueueEntry2>();
		/// <summary>
		/// Returned as-is by every RetrieveAll call, whatever its arguments; null makes the
		/// administrators table look absent.
		/// </summary>
		public DataTable AdminTable;
		/// <summary>
		/// Counts down: each AddOrChangeOrDelete made while it is above zero fails and records
		/// nothing.
		/// </summary>
		public int FailingCalls;

		public RecordingDal() : base(typeof(IDAL)) { }

		/// <summary>
		/// Every call on the transparent proxy arrives at Invoke as a message.
		/// </summary>
		public IDAL Dal { get { return (IDAL)GetTransparentProxy(); } }

		public override IMessage Invoke(IMessage msg)
		{
			IMethodCallMessage call = (IMethodCallMessage)msg;
			object ret = null;
			// Calls are dispatched by method name, and property reads arrive as get_ methods.
			switch (call.MethodName)
			{
				case "AddOrChangeOrDelete":
					lock (Entries)
					{
						if (FailingCalls > 0)
						{
							FailingCalls--;
							// A ReturnMessage that carries an exception makes the caller's call
							// throw that RemotingException.
							return new ReturnMessage(new RemotingException("service not reachable"), call);
						}
						Entries.AddRange((QueueEntry2[])call.Args[0]);
					}
					break;
				case "RetrieveAll":
					ret = AdminTable;
					break;
				case "get_ConnectionString":
					ret = "test";
					break;
				default:
					// Any other IDAL member throws NotSupportedException, so a test that uses an
					// unexpected member fails loudly.
					return new ReturnMessage(new NotSupportedException(call.MethodName), call);
			}
			// Void methods get a null return value, and no out arguments are passed back.
			return new ReturnMessage(ret, null, 0, call.LogicalCallContext, call);
		}

		/// <summary>Waits until at least count entries have arrived (the spooler sends about once a second).</summary>
		public List<QueueEntry2> WaitFor(int count)
		{
			// Gives up after 10 s and returns whatever has arrived, so callers assert on the count
			// instead of catching a timeout.
			DateTime end = DateTime.UtcNow.AddSeconds(10);
			while (DateTime.UtcNow < end)
			{
				lock (Entries)
				{
					if (Entries.Count >= count)
						return new List<QueueEntry2>(Entries);
				}
				Thread.Sleep(50);
			}
			lock (Entries)
			{
				return new List<QueueEntry2>(Entries);
			}
		}
	}

	/// <summary>The process's log spooler is one per process: these tests hand it their own IDAL.</summary>
	[CollectionDefinition("LogSpooler", DisableParallelization = true)]
	public class LogSpoolerCollection { }

	public class LogItemRowTests
	{
		/// <summary>
		/// Lists the log item types for the theories; each must have a parameterless constructor
		/// and one that takes a DataRow.
		/// </summary>
		public static IEnumerable<object[]> LogItemTypes()
		{
			Type[] types = {
				typeof(BpsLogItem), typeof(DataOutageLogItem), typeof(DetermineMasterLogItem), typeof(EphemerisDownloadLogItem),
				typeof(HistoryContainerLogItem), typeof(HistoryModuleLogItem), typeof(ImageLogItem), typeof(LoginItem),
				typeof(PositionLogItem), typeof(PropLogItem), typeof(RConnectionLogItem), typeof(RTCMSessionChangeLogItem),
				typeof(RTCMSessionLogItem), typeof(RawMeasurementLogItem), typeof(StorageGapLogItem), typeof(StorageLogItem),
				typeof(TextLogItem), typeof(TotalStationLogItem) };
			return types.Select(t => new object[] { t });
		}

		/// <summary>
		/// Gives a value that differs per field index for each supported column type; any other
		/// type throws, so a new field type must be added here.
		/// </summary>
		private static object SampleValue(Type t, int i)
		{
			if (t == typeof(string)) return "v" + i;
			if (t == typeof(int)) return 100 + i;
			if (t == typeof(long)) return 1000000000000L + i;
			if (t == typeof(uint)) return (uint)(200 + i);
			if (t == typeof(double)) return 0.5 + i;
			if (t == typeof(DateTime)) return new DateTime(2020, 1, 2, 3, 4, 5).AddMinutes(i);
			if (t == typeof(byte[])) return new byte[] { 1, 2, (byte)i };
			throw new ArgumentException(t.ToString());
		}

		/// <summary>
		/// Each log item's fields go into a data row of a table built from its descriptors and come back
		/// through the item's DataRow constructor unchanged; its keys name its own fields.
		/// </summary>
		[Theory]
		[MemberData(nameof(LogItemTypes))]
		public void LogItemRoundTripsThroughDataRow(Type itemType)
		{
			// A default-constructed item, whose fields the loop below fills.
			ILogItem item = (ILogItem)Activator.CreateInstance(itemType);
			// Items logged per module configuration get their table from it.
			if (item is IMultiTableItem)
				((IMultiTableItem)item).TableName = "Module.Config";
			Assert.False(string.IsNullOrEmpty(item.TableName));

			DataTable table = new DataTable(item.TableName);
			int i = 0;
			// Columns are added in Fields order with each descriptor's type, so the table has
			// exactly the item's shape, as the strict DataRow constructor requires.
			foreach (FieldDescriptor fd in item.Fields.Values)
			{
				table.Columns.Add(fd.Name, fd.Type);
				fd.Value = SampleValue(fd.Type, i++);
			}
			DataRow row = table.NewRow();
			item.FillDataRow(row);
			// Activator passes the row to the item's DataRow constructor.
			ILogItem back = (ILogItem)Activator.CreateInstance(itemType, row);

			Assert.Equal(item.Fields.Keys, back.Fields.Keys);
			foreach (string key in item.Fields.Keys)
			{
				// NotNull catches a round trip that drops every value, which Equal alone would
				// pass if both sides were null.
				Assert.NotNull(back.Fields[key].Value);
				Assert.Equal(item.Fields[key].Value, back.Fields[key].Value);
			}

			if (item.PrimaryKey != null)
			{
				foreach (FieldDescriptor keyColumn in item.PrimaryKey.KeyColumns)
					Assert.Same(item.Fields[keyColumn.Name], keyColumn);
			}
		}

		public static IEnumerable<object[]> SerializableLogItemTypes()
		{
			// Only types that declare the serialization constructor of ISerializable are included.
			return LogItemTypes().Where(t => ((Type)t[0]).GetConstructor(new[] { typeof(System.Runtime.Serialization.SerializationInfo),
				typeof(System.Runtime.Serialization.StreamingContext) }) != null);
		}

		/// <summary>Log items cross remoting (to the database service) with their fields.</summary>
		[Theory]
		[MemberData(nameof(SerializableLogItemTypes))]
		public void LogItemCrossesRemotingIntact(Type itemType)
		{
			ILogItem item = (ILogItem)Activator.CreateInstance(itemType);
			if (item is IMultiTableItem)
				((IMultiTableItem)item).TableName = "Module.Config";
			int i = 0;
			foreach (FieldDescriptor fd in item.Fields.Values)
				fd.Value = SampleValue(fd.Type, i++);

			// Copy serializes and deserializes in memory, as remoting does with these items.
			ILogItem back = (ILogItem)Copy(item);

			Assert.Equal(item.TableName, back.TableName);
			Assert.Equal(item.Fields.Keys, back.Fields.Keys);
			foreach (string key in item.Fields.Keys)
				Assert.Equal(item.Fields[key].Value, back.Fields[key].Value);
		}

		/// <summary>
		/// Deep-copies any serializable object through BinaryFormatter; Position is reset to 0 so
		/// that the bytes just written are read back.
		/// </summary>
		internal static object Copy(object o)
		{
			System.Runtime.Serialization.Formatters.Binary.BinaryFormatter f = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
			using (MemoryStream m = new MemoryStream())
			{
				f.Serialize(m, o);
				m.Position = 0;
				return f.Deserialize(m);
			}
		}

		/// <summary>Every database type maps to the CLR type of its values (else a descriptor cannot be made); the
		/// SQL type names stand for the types the log items keep in them.</summary>
		[Fact]
		public void DatabaseTypesMapToTheirValueTypes()
		{
			foreach (DALDataTypes dbType in Enum.GetValues(typeof(DALDataTypes)))
				Assert.NotNull(FieldDescriptor.TypeForFieldType(new FieldType(dbType)));
			var expected = new Dictionary<DALDataTypes, Type> {
				{ DALDataTypes.BigInt, typeof(long) },
				{ DALDataTypes.Long, typeof(long) },
				{ DALDataTypes.SQLInteger, typeof(long) },
				{ DALDataTypes.INTEGER, typeof(int) },
				{ DALDataTypes.Int, typeof(int) },
				{ DALDataTypes.SQLSmallint, typeof(int) },
				{ DALDataTypes.DOUBLE, typeof(double) },
				{ DALDataTypes.Real, typeof(double) },
				{ DALDataTypes.DATETIME, typeof(DateTime) },
				{ DALDataTypes.SQLTime, typeof(DateTime) },
				{ DALDataTypes.CHAR, typeof(string) },
				{ DALDataTypes.FixedLengthString, typeof(string) },
				{ DALDataTypes.GeneralString, typeof(string) },
				{ DALDataTypes.Memo, typeof(string) },
				{ DALDataTypes.NVarChar, typeof(string) },
				{ DALDataTypes.SQLString, typeof(string) },
				{ DALDataTypes.SQLText, typeof(string) },
				{ DALDataTypes.STRING, typeof(string) },
				{ DALDataTypes.String, typeof(string) },
				{ DALDataTypes.Text, typeof(string) },
				{ DALDataTypes.vString, typeof(string) },
			};
			foreach (KeyValuePair<DALDataTypes, Type> e in expected)
				Assert.Equal(e.Value, FieldDescriptor.TypeForFieldType(new FieldType(e.Key)));
		}

		[Fact]
		public void ForeignKeyOfOutagesReferencesThePrimaryKeyOfConnections()
		{
			DataOutageLogItem outage = new DataOutageLogItem();
			RConnectionLogItem connection = new RConnectionLogItem();
			// Assert.Single returns the only foreign key and fails if there are none or several.
			ForeignKey fk = Assert.Single(outage.ForeignKeys);

			Assert.Equal(connection.TableName, fk.ReferencedTable);
			Assert.Equal(typeof(RConnectionLogItem), fk.ReferencedLogItemType);
			// ReferencedField is the connection's key column names joined by commas.
			Assert.Equal(string.Join(",", connection.PrimaryKey.KeyColumns.Select(c => c.Name)), fk.ReferencedField);
			Assert.All(fk.DependentField.Split(','), f => Assert.Contains(f, outage.Fields.Keys));
			// The outage key is the outage's own StartTime followed by the connection key, in
			// which the connection's StartTime appears as ConnectionStart.
			Assert.Equal("PRIMARY KEY (StartTime,ConnectionStart,ModuleName,ConnectionId)", outage.PrimaryKey.GetSqlCommand(DBTypes.MSEE));
			// The foreign key cascades deletes and updates from connections to their outages.
			Assert.Equal("FOREIGN KEY (ConnectionStart,ModuleName,ConnectionId) REFERENCES " + connection.TableName
				+ " (StartTime,ModuleName,ConnectionId) ON DELETE CASCADE ON UPDATE CASCADE", fk.GetSqlCommand(DBTypes.MYSQL));
		}

		[Fact]
		public void StrictFillRejectsARowOfAnotherShape()
		{
			DataTable table = new DataTable();
			table.Columns.Add(BaseLogItem.KEY_LOGTIME, typeof(DateTime));
			// A row with only the log-time column lacks LoginItem's other fields, so the strict
			// constructor throws ArgumentException.
			Assert.Throws<ArgumentException>(() => new LoginItem(table.NewRow()));

			// The lenient fill takes what is there and leaves the rest.
			LoginItem item = new LoginItem("u", "p", 2);
			DataRow row = table.NewRow();
			row[0] = new DateTime(2021, 5, 6);
			// The lenient fill copies only the columns present in the row, so UserName keeps "u".
			BaseLogItem.FillItemFromRowLessStrictly(item, row);
			Assert.Equal(new DateTime(2021, 5, 6), item.LogTime);
			Assert.Equal("u", item.UserName);
		}

		[Fact]
		public void FieldValuesOfAnotherTypeOrNullOnNotNullFieldsAreIgnored()
		{
			TextLogItem item = new TextLogItem("src", "grp", DateTime.UtcNow, null, "res", Severity.Warning, "a,b", "c");
			FieldDescriptor text = item.Fields[TextLogItem.KEY_TEXTFIELD];
			text.Value = 5;
			text.Value = null;
			// Both assignments were ignored, so the text field keeps the empty string it held
			// before them.
			Assert.Equal(string.Empty, text.Value);
			FieldDescriptor week = item.Fields[TextLogItem.KEY_GPSWEEK];
			week.Value = 7;
			week.Value = DBNull.Value;
			// The GPS week field accepts no value: DBNull.Value is read back as null.
			Assert.Null(week.Value);
			// Parameters are kept whole even when they contain a comma, and an empty last
			// parameter still counts, giving "a" and "".
			Assert.Equal(new[] { "a,b", "c" }, item.ParamList);
			Assert.Equal(new[] { "a", "" }, new TextLogItem("src", "grp", DateTime.UtcNow, null, "res", Severity.Warning, "a", "").ParamList);
		}

		/// <summary>A raw measurement's NaN readings are stored as no value and read back as NaN, from the item and from its row.</summary>
		[Fact]
		public void RawMeasurementReadsMissingReadingsBackAsNaN()
		{
			GPSTime time = new GPSTime(2100, 1000.0);
			RawMeasurementData data = new RawMeasurementData(time, "Tachy [A.B]", time, time);
			data.EDMDistance = 88.25;
			data.Temperature = 12.5;
			data.TargetHeight = 1.2;
			data.PrismConstant = double.NaN;
			data.Pressure = double.NaN;
			data.DistancePPM = double.NaN;
			RawMeasurementLogItem item = new RawMeasurementLogItem(data, "Tachy [A.B]", 48);

			DataTable table = new DataTable(item.TableName);
			foreach (FieldDescriptor fd in item.Fields.Values)
				table.Columns.Add(fd.Name, fd.Type);
			DataRow row = table.NewRow();
			item.FillDataRow(row);
			// Both the item and one rebuilt from its row are checked, so the NaN mapping works
			// when storing and when reading.
			foreach (RawMeasurementLogItem read in new[] { item, new RawMeasurementLogItem(row) })
			{
				RawMeasurementData back = read.RawMeasurement;
				Assert.Equal(88.25, back.EDMDistance);
				Assert.Equal(12.5, back.Temperature);
				Assert.True(double.IsNaN(back.PrismConstant));
				Assert.True(double.IsNaN(back.Pressure));
				Assert.True(double.IsNaN(back.DistancePPM));
				// SlopeDistance was never set and also reads back as NaN.
				Assert.True(double.IsNaN(back.SlopeDistance));
			}
		}
	}

	public class ReflectedPropertyLogItemTests
	{
		/// <summary>
		/// Only fields with Property2Database become columns; NotStored has none and is left out.
		/// </summary>
		public class StationProps : PropertiesBase
		{
			[Property2Database(DALDataTypes.StringMax50)]
			public string Code;
			[Property2Database(DALDataTypes.Int32)]
			public int Number;
			[Property2Database(DALDataTypes.Double, NotNull = false)]
			public double Height;
			public string NotStored;

			public StationProps(string name) : base(name) { }

			public override object Clone() { return MemberwiseClone(); }
		}

		[Fact]
		public void PropertiesGoToARowAndBack()
		{
			PropertiesContainer container = new PropertiesContainer("Stations");
			// The container's Configuration becomes the item's Config and its primary key; the
			// container's name becomes the table name.
			container.Configuration = "cfg1";
			StationProps props = new StationProps("P1") { Code = "ABCD", Number = 42, Height = 123.5, NotStored = "x" };
			container.Add(props);

			ReflectedPropertyLogItem<StationProps> item = new ReflectedPropertyLogItem<StationProps>(props);
			Assert.Equal("Stations", item.TableName);
			Assert.Equal("cfg1", item.Config);
			// The fields are the log time, Config, the three attributed fields and m_Name; sorting
			// both sides makes the order irrelevant.
			Assert.Equal(new[] { BaseLogItem.KEY_LOGTIME, "Config", "Code", "Number", "Height", "m_Name" }.OrderBy(s => s), item.Fields.Keys.OrderBy(s => s));
			Assert.Equal("Config", Assert.Single(item.PrimaryKey.KeyColumns).Name);

			DataTable table = new DataTable("Stations");
			foreach (FieldDescriptor fd in item.Fields.Values)
				table.Columns.Add(fd.Name, fd.Type);
			DataRow row = table.NewRow();
			item.FillDataRow(row);
			table.Rows.Add(row);

			ReflectedPropertyLogItem<StationProps> back = new ReflectedPropertyLogItem<StationProps>(row);
			Assert.Equal("Stations", back.TableName);
			StationProps restored = new StationProps("");
			// FillProperties writes the stored values and the name into an existing object;
			// NotStored stays null, since nothing fills it.
			back.FillProperties(restored);
			Assert.Equal("P1", restored.Name);
			Assert.Equal("ABCD", restored.Code);
			Assert.Equal(42, restored.Number);
			Assert.Equal(123.5, restored.Height);
			Assert.Null(restored.NotStored);

			// The same item sent over remoting.
			ReflectedPropertyLogItem<StationProps> sent = (ReflectedPropertyLogItem<StationProps>)LogItemRowTests.Copy(item);
			Assert.Equal("Stations", sent.TableName);
			Assert.Equal("cfg1", sent.Fields["Config"].Value);
			restored = new StationProps("");
			sent.FillProperties(restored);
			Assert.Equal("ABCD", restored.Code);
			Assert.Equal(42, restored.Number);
		}

		[Fact]
		public void PropertiesWithoutContainerAreRejected()
		{
			// Properties must belong to a PropertiesContainer before an item can be made from
			// them.
			Assert.Throws<InvalidOperationException>(() => new ReflectedPropertyLogItem<StationProps>(new StationProps("P2")));
		}
	}

	public class FilterExprTests
	{
		/// <summary>
		/// StationID filter field of BpsLogItem; it takes int values, as the 3L rejection below
		/// shows.
		/// </summary>
		private static readonly FilterableField Station = BpsLogItem.FilterField_StationID;

		/// <summary>Filters combine into a tree of And/Or/Not over typed atoms.</summary>
		[Fact]
		public void FiltersCombineIntoATree()
		{
			FilterExpr low = new FilterExpr(Station, 3, SqlOperators.GreaterOrEqual);
			FilterExpr high = new FilterExpr(Station, 9, SqlOperators.LessThan);
			// The event time is filtered by its ticks, a long, matching the field's SQLInteger
			// database type.
			FilterExpr time = new FilterExpr(EventLogItem.FilterField_EventTime, DateTime.MinValue.Ticks, SqlOperators.GreaterThan);

			// The &, | and ! operators build the tree: this is Or(And(low, high), Not(time)).
			FilterExpr f = (low & high) | !time;

			Assert.False(f.IsAtom);
			Assert.Equal(FilterOperators.Or, f.FilterOperator);
			Assert.Equal(FilterOperators.And, f.Op1.FilterOperator);
			Assert.Same(low, f.Op1.Op1);
			Assert.Same(high, f.Op1.Op2);
			Assert.Equal(FilterOperators.Not, f.Op2.FilterOperator);
			Assert.Same(time, f.Op2.Op1);
			// Not has a single operand, so Op2 is null.
			Assert.Null(f.Op2.Op2);
			Assert.True(low.IsAtom);
			Assert.Equal(9, high.Value);
			Assert.Equal(SqlOperators.LessThan, high.SqlOp);
			Assert.Equal(DALDataTypes.SQLInteger, time.Field.FieldTypeDb);
			// EVERYTHING is the filter that selects all rows.
			Assert.True(FilterExpr.EVERYTHING.IsNotFiltering);
		}

		[Fact]
		public void WrongValueTypeAndEverythingInACombinationAreRejected()
		{
			// 3L is a long for an int field; values must have the field's type.
			Assert.Throws<ArgumentException>(() => new FilterExpr(Station, 3L, SqlOperators.Equals));
			FilterExpr atom = new FilterExpr(Station, 3, SqlOperators.Equals);
			// EVERYTHING cannot be combined with another filter or negated; it is used only on its
			// own.
			Assert.Throws<InvalidOperationException>(() => atom & FilterExpr.EVERYTHING);
			Assert.Throws<InvalidOperationException>(() => FilterExpr.EVERYTHING | atom);
			Assert.Throws<InvalidOperationException>(() => !FilterExpr.EVERYTHING);
			// Trailing arguments of mixed types, an int 1 and a long 2L, are rejected.
			Assert.Throws<ArgumentException>(() => new FilterableField("x", typeof(int), DALDataTypes.Int32, 1, 2L));
		}
	}

	public class ReductionTests
	{
		private static readonly DateTime T0 = new DateTime(2020, 3, 1, 0, 0, 0, DateTimeKind.Utc);

		/// <summary>Bps items every second from T0+1 s, Sent = index.</summary>
		private static EventLogItem[] Series(int count)
		{
			EventLogItem[] items = new EventLogItem[count];
			for (int i = 0; i < count; i++)
				items[i] = new BpsLogItem("src", "grp", "res", T0.AddSeconds(i + 1), 1, i, 2 * i);
			return items;
		}

		private static ArrayList MMMParams(int seconds, int points)
		{
			// The list holds, in order, T0, a one-second span, T0 + seconds, the number of result
			// points, and T0 + seconds again.
			return new ArrayList { T0, TimeSpan.FromSeconds(1), T0.AddSeconds(seconds), points, T0.AddSeconds(seconds) };
		}

		/// <summary>ReductionProvider picks the reduction for a log item type and RedMMM reduces a series to mean points.</summary>
		[Fact]
		public void ReductionProviderReducesABpsSeriesToMeans()
		{
			Assert.Equal(new[] { ReductionTypes.RedMMM, ReductionTypes.RedMinDist, ReductionTypes.RedNone },
				ReductionProvider.GetApplicableReductionTypes(typeof(BpsLogItem)));
			IReduction reduction = ReductionProvider.GetReductionObject(ReductionTypes.RedMMM, MMMParams(60, 6));
			Assert.IsType<RedMMM>(reduction);

			EventLogItemCollection result = reduction.Reduce(Series(60));

			// 60 items reduced to 6 points gives 10 items per mean.
			Assert.Equal(6, result.Count);
			for (int k = 0; k < 6; k++)
			{
				BpsLogItem mean = Assert.IsType<BpsLogItem>(result[k]);
				Assert.Equal(10, mean.NumDataSets);
				// Point k covers Sent values 10k to 10k + 9, whose mean is 10k + 4.5; for example,
				// k = 2 covers 20 to 29 with mean 24.5.
				Assert.Equal(10 * k + 4.5, mean.MeanSent, 6);
				Assert.Equal(2 * (10 * k + 4.5), mean.MeanReceived, 6);
				Assert.Equal(10 * k, mean.MinSent);
				Assert.Equal(10 * k + 9, mean.MaxSent);
				Assert.Equal(T0.AddSeconds(10 * k + 1), mean.MinTime);
				Assert.Equal(T0.AddSeconds(10 * k + 10), mean.MaxTime);
				// The event time is the middle of the span: items at 10k + 1 s to 10k + 10 s give
				// 10k + 5.5 s.
				Assert.InRange((mean.EventTime - T0.AddSeconds(10 * k + 5.5)).Duration(), TimeSpan.Zero, TimeSpan.FromMilliseconds(1));
				Assert.False(mean.IsRemainder);
			}
			// Two means merged give the deviation of all their values, 0 to 19; a mean made from one item has its fields.
			BpsLogItem merged = new BpsLogItem((BpsLogItem)result[0], (BpsLogItem)result[1]);
			// Sample deviation of 0 to 19: the squared deviations from 9.5 sum to 665, and 665 /
			// 19 = 35.
			Assert.Equal(Math.Sqrt(35.0), merged.DevSent, 6);
			Assert.Equal(0, new BpsLogItem(merged).Sent);
		}

		[Fact]
		public void RedMMMFillsTimeWithoutDataWithPlaceholders()
		{
			// 30 items fill only the first three of the six 10-second spans; the other three come
			// back as NullEventLogItem.
			EventLogItemCollection result = ReductionProvider.GetReductionObject(ReductionTypes.RedMMM, MMMParams(60, 6)).Reduce(Series(30));

			Assert.Equal(6, result.Count);
			for (int k = 0; k < 3; k++)
				Assert.IsType<BpsLogItem>(result[k]);
			for (int k = 3; k < 6; k++)
			{
				NullEventLogItem gap = Assert.IsType<NullEventLogItem>(result[k]);
				// Empty spans keep the time bounds they would have had: k = 3 spans T0 + 31 s to
				// T0 + 40 s.
				Assert.Equal(T0.AddSeconds(10 * k + 1), gap.MinTime);
				Assert.Equal(T0.AddSeconds(10 * k + 10), gap.MaxTime);
				// Placeholders keep their times through serialization too.
				NullEventLogItem sent = (NullEventLogItem)LogItemRowTests.Copy(gap);
				Assert.Equal(gap.MinTime, sent.MinTime);
				Assert.Equal(gap.EventTime, sent.EventTime);
			}
		}

		[Fact]
		public void ASingleResultIsARemainder()
		{
			// A single point over all 10 items is flagged IsRemainder, unlike the six points
			// above.
			EventLogItemCollection result = ReductionProvider.GetReductionObject(ReductionTypes.RedMMM, MMMParams(10, 1)).Reduce(Series(10));
			BpsLogItem mean = Assert.IsType<BpsLogItem>(Assert.Single(result.Cast<EventLogItem>()));
			Assert.True(mean.IsRemainder);
			Assert.Equal(4.5, mean.MeanSent, 6);
		}

		[Fact]
		public void RedMMMStopsWhenCancelled()
		{
			// The event is created already set, so the reduction sees the cancellation at once and
			// throws RequestAbortException.
			using (ManualResetEvent cancel = new ManualResetEvent(true))
			{
				IReduction reduction = ReductionProvider.GetReductionObject(ReductionTypes.RedMMM, MMMParams(60, 6), cancel);
				Assert.Throws<RequestAbortException>(() => reduction.Reduce(Series(60)));
			}
		}

		[Fact]
		public void RedMinDistKeepsItemsFartherApartThanTheMinimumAndTheLast()
		{
			EventLogItem[] series = Series(10);
			ArrayList p = new ArrayList { 2, TimeSpan.FromSeconds(2.5) };
			EventLogItemCollection result = ReductionProvider.GetReductionObject(ReductionTypes.RedMinDist, p).Reduce(series);
			// Items are 1 s apart, so the kept ones are 0, then 3 as the first at least 2.5 s
			// later, then 6, and then 9 because the last is always kept.
			Assert.Equal(new[] { series[0], series[3], series[6], series[9] }, result.Cast<EventLogItem>());

			// Below the threshold everything is returned; without valid parameters the defaults apply.
			p = new ArrayList { 11, TimeSpan.FromSeconds(2.5) };
			// 11 is more than the 10 items, so nothing is thinned out.
			Assert.Equal(10, ReductionProvider.GetReductionObject(ReductionTypes.RedMinDist, p).Reduce(series).Count);
			// A long 2L and a zero distance are not accepted, and the defaults that take over keep
			// all 10 items of this series.
			Assert.Equal(10, ReductionProvider.GetReductionObject(ReductionTypes.RedMinDist, new ArrayList { 2L, TimeSpan.Zero }).Reduce(series).Count);
			Assert.Equal(10, ReductionProvider.GetReductionObject(ReductionTypes.RedNone, null).Reduce(series).Count);
		}

		[Fact]
		public void ApplicableReductionsFollowTheLogItemType()
		{
			Assert.Equal(new[] { ReductionTypes.RedNone, ReductionTypes.RedMinDist }, ReductionProvider.GetApplicableReductionTypes(typeof(TextLogItem)));
			Assert.Equal(new[] { ReductionTypes.RedNone }, ReductionProvider.GetApplicableReductionTypes(typeof(LoginItem)));
			// A type that is not a log item throws ArgumentException.
			Assert.Throws<ArgumentException>(() => ReductionProvider.GetApplicableReductionTypes(typeof(string)));
		}
	}

	public class ThroughputQueueTests
	{
		/// <summary>
		/// The minimal QInfoProvider the queue takes as its owner.
		/// </summary>
		private class Parent : QInfoProvider
		{
			public string QueueInformation { get { return "test"; } }
			public string ProcessIdentifier { get { return "ThroughputQueueTests"; } }
		}

		/// <summary>Queued items reach the trigger in batches and leave the queue once written.</summary>
		[Fact]
		public void BatchesReachTheTrigger()
		{
			List<int> received = new List<int>();
			// Only the seventh argument differs from the discard test below, where it is true.
			using (ThroughputQueue<int> q = new ThroughputQueue<int>(1, "int", false, 1000, 500, new Parent(), false, false, -1))
			{
				// The handler runs on the queue's worker with a batch; returning true with written
				// equal to the batch length removes the whole batch.
				q.Trigger = (int[] items, out int pause, int size, out int written, string typeName, out DALError? error) =>
				{
					lock (received) received.AddRange(items);
					pause = -1;
					written = items.Length;
					error = null;
					return true;
				};
				for (int i = 0; i < 5; i++)
					q.Enqueue(i);
				DateTime end = DateTime.UtcNow.AddSeconds(5);
				// Polls for up to 5 s until the worker has drained the queue.
				while (q.Length > 0 && DateTime.UtcNow < end)
					Thread.Sleep(20);
				Assert.Equal(0, q.Length);
				lock (received) Assert.Equal(new[] { 0, 1, 2, 3, 4 }, received);
			}
		}

		[Fact]
		public void ItemsAreDiscardedWhileASendIsStuck()
		{
			ManualResetEvent entered = new ManualResetEvent(false);
			ManualResetEvent release = new ManualResetEvent(false);
			int calls = 0;
			using (ThroughputQueue<int> q = new ThroughputQueue<int>(1, "int", false, 1000, 500, new Parent(), true, false, -1))
			{
				// The discard threshold is private; reflection shortens it to 300 ms so the test
				// can reach it quickly.
				typeof(ThroughputQueue<int>).GetField("m_DiscardThreshold", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
					.SetValue(q, TimeSpan.FromMilliseconds(300));
				// The first send hangs until released and writes its item; later sends fail and keep theirs.
				q.Trigger = (int[] items, out int pause, int size, out int written, string typeName, out DALError? error) =>
				{
					pause = -1;
					error = null;
					// Interlocked is used because the handler runs on the worker thread while the
					// test reads calls.
					if (Interlocked.Increment(ref calls) == 1)
					{
						entered.Set();
						release.WaitOne();
						written = items.Length;
						return true;
					}
					written = 0;
					return false;
				};
				q.Enqueue(0);
				// Waits until the worker is inside the handler with item 0, so items 1 to 11 queue
				// behind a hung send.
				Assert.True(entered.WaitOne(5000));
				for (int i = 1; i <= 11; i++)
					q.Enqueue(i);
				// Discard stays off because the send has hung for less than 300 ms.
				Assert.False(q.Discard);
				Thread.Sleep(400);
				q.Enqueue(99);
				Assert.True(q.Discard);
				// 12 is items 0 to 11, with 0 still counted while its send hangs; 99 was dropped.
				Assert.Equal(12, q.Length);

				release.Set();
				DateTime end = DateTime.UtcNow.AddSeconds(5);
				// Waits for the second handler call, which fails and keeps its batch.
				while (Thread.VolatileRead(ref calls) < 2 && DateTime.UtcNow < end)
					Thread.Sleep(20);
				q.Enqueue(100);
				Assert.False(q.Discard);
				// Discard is off again once the hung send has finished: 0 has left, the failed
				// send kept 1 to 11, and 100 was kept, making 12 again.
				Assert.Equal(12, q.Length);
			}
		}

		[Fact]
		public void AHandlerThatFailsPartlyKeepsTheRestForTheNextRound()
		{
			List<int[]> batches = new List<int[]>();
			using (ThroughputQueue<int> q = new ThroughputQueue<int>(1, "int", false, 1000, 500, new Parent(), false, false, -1))
			{
				// Queued before the handler is attached (the queue keeps items while it has none), so the worker
				// cannot take a first batch before all three are in.
				for (int i = 0; i < 3; i++)
					q.Enqueue(i);
				// The first call reports only one of its items written; the rest must come back in
				// the next batch.
				q.Trigger = (int[] items, out int pause, int size, out int written, string typeName, out DALError? error) =>
				{
					bool first;
					lock (batches) { first = batches.Count == 0; batches.Add(items); }
					pause = 1;
					written = first ? 1 : items.Length;
					error = null;
					return true;
				};
				DateTime end = DateTime.UtcNow.AddSeconds(15);
				while (q.Length > 0 && DateTime.UtcNow < end)
					Thread.Sleep(20);
				lock (batches)
				{
					Assert.Equal(new[] { 0, 1, 2 }, batches[0]);
					// With written = 1, the second batch starts at item 1.
					Assert.Equal(new[] { 1, 2 }, batches[1]);
				}
				// Enqueue after Dispose throws InvalidOperationException, and the second Dispose
				// made by the using block must not throw.
				Assert.Throws<InvalidOperationException>(() => { q.Dispose(); q.Enqueue(5); });
			}
		}
	}

	/// <summary>
	/// Joins the LogSpooler collection, so these tests run one after another against the single
	/// spooler of the process.
	/// </summary>
	[Collection("LogSpooler")]
	public class LogSpoolerTests
	{
		/// <summary>Items added, changed and deleted through the process's spooler reach IDAL.AddOrChangeOrDelete.</summary>
		[Fact]
		public void SpooledItemsReachTheDatabaseService()
		{
			RecordingDal dal = new RecordingDal();
			// SetInstance makes DALActivator hand this proxy to the spooler; finally resets it to
			// null so later tests do not get it.
			DALActivator.SetInstance(dal.Dal);
			try
			{
				// GetInstance returns the process's one spooler, which counts as connected once an
				// IDAL is set.
				LogSpooler2 spooler = LogSpooler2.GetInstance();
				Assert.NotNull(spooler);
				Assert.True(spooler.Connected);
				LoginItem added = new LoginItem("a", "b", 1);
				LoginItem changed = new LoginItem("c", "d", 2);
				spooler.Add(added);
				spooler.Change(changed);
				// Queues a delete of all administrators rows; the type names the kind of log item
				// the command concerns.
				spooler.Delete("administrators", FilterExpr.EVERYTHING, typeof(LoginItem));

				List<QueueEntry2> entries = dal.WaitFor(3);
				Assert.Equal(3, entries.Count);
				// Sent entries leave the queue: the next rounds send nothing again.
				Thread.Sleep(1500);
				Assert.Equal(3, dal.WaitFor(3).Count);
				Assert.Same(added, entries[0].ILogItemInstance);
				Assert.False(entries[0].ChangeFlag);
				Assert.Same(changed, entries[1].ILogItemInstance);
				Assert.True(entries[1].ChangeFlag);
				Assert.True(entries[2].IsDeleteCommand);
				Assert.Equal("administrators", entries[2].TableName);
				Assert.True(entries[2].Condition.IsNotFiltering);
				Assert.IsType<LoginItem>(entries[2].ILogItemInstance);
			}
			finally
			{
				DALActivator.SetInstance(null);
			}
		}

		[Fact]
		public void EntriesStayQueuedWhileTheServiceIsUnreachable()
		{
			// The first send fails as if the service were down; the entry must stay queued and
			// arrive on a later round.
			RecordingDal dal = new RecordingDal { FailingCalls = 1 };
			DALActivator.SetInstance(dal.Dal);
			try
			{
				TextLogItem item = new TextLogItem("src", Groups.Group_Framework, DateTime.UtcNow, null, "LogSpooler_TestConnection", Severity.Information);
				LogSpooler2.GetInstance().Add(item);
				List<QueueEntry2> entries = dal.WaitFor(1);
				Assert.Same(item, Assert.Single(entries).ILogItemInstance);
				// 0 shows that the failing call did happen, so the single entry came from a retry.
				Assert.Equal(0, dal.FailingCalls);
			}
			finally
			{
				DALActivator.SetInstance(null);
			}
		}

		/// <summary>EventLoggerDatabase puts each event as a TextLogItem into the spooler and ends the chain while connected.</summary>
		[Fact]
		public void EventLoggerDatabaseLogsThroughTheSpooler()
		{
			RecordingDal dal = new RecordingDal();
			DALActivator.SetInstance(dal.Dal);
			// Put at the front of the chain so the database logger takes the event first; it is
			// removed in finally.
			EventLogger.AddLoggerFirst(EventLogger.CreateEventLoggerDatabase());
			try
			{
				DateTime now = new DateTime(2022, 2, 3, 4, 5, 6, DateTimeKind.Utc);
				Assert.True(EventLogger.Log(new[] { "p1" }, Severity.Warning, "LoggingTests", Groups.Group_Framework, "LogSpooler_NoDalFound", now));

				TextLogItem item = null;
				DateTime end = DateTime.UtcNow.AddSeconds(10);
				// Other entries may arrive first, so the loop polls until a TextLogItem shows up.
				while (item == null && DateTime.UtcNow < end)
					item = dal.WaitFor(1).Select(e => e.ILogItemInstance).OfType<TextLogItem>().FirstOrDefault();
				Assert.NotNull(item);
				Assert.Equal("LoggingTests", item.Source);
				Assert.Equal("LogSpooler_NoDalFound", item.Resource);
				Assert.Equal(Severity.Warning, item.Level);
				// The item keeps the event time given to Log, not the time it was spooled.
				Assert.Equal(now, item.EventTime);
				Assert.Equal(new[] { "p1" }, item.ParamList);
			}
			finally
			{
				EventLogger.RemoveLoggerFirst();
				DALActivator.SetInstance(null);
			}
		}

		/// <summary>The point list is written to the database through the spooler: its table is emptied, then each point is written.</summary>
		[Fact]
		public void PointListGoesToTheDatabaseThroughTheSpooler()
		{
			RecordingDal dal = new RecordingDal();
			DALActivator.SetInstance(dal.Dal);
			try
			{
				Brimeto.IS.Base.StationInfo.PointDataList list = new Brimeto.IS.Base.StationInfo.PointDataList();
				list.Add(new Brimeto.IS.Base.StationInfo.PointData());
				list.Add(new Brimeto.IS.Base.StationInfo.PointData());
				// Queues one delete of the whole point table, then one change entry per point.
				list.SendToDatabase();

				List<QueueEntry2> entries = dal.WaitFor(3);
				Assert.Equal(3, entries.Count);
				Assert.True(entries[0].IsDeleteCommand);
				Assert.True(entries[0].Condition.IsNotFiltering);
				// Each point arrives as a ReflectedPropertyLogItem of StationData, with Config "1"
				// and "2" for the two points in list order.
				var points = entries.Skip(1).Select(e => (ReflectedPropertyLogItem<Brimeto.IS.Base.StationInfo.StationData>)e.ILogItemInstance).ToList();
				Assert.All(entries.Skip(1), e => Assert.True(e.ChangeFlag));
				Assert.All(points, p => Assert.Equal(entries[0].TableName, p.TableName));
				Assert.Equal(new[] { "1", "2" }, points.Select(p => p.Config));
			}
			finally
			{
				DALActivator.SetInstance(null);
			}
		}

		/// <summary>
		/// Builds an administrators table with LoginItem's columns and one row per login, filled by
		/// FillDataRow.
		/// </summary>
		private static DataTable AdminTable(params LoginItem[] logins)
		{
			DataTable table = new DataTable("administrators");
			foreach (FieldDescriptor fd in new LoginItem().Fields.Values)
				table.Columns.Add(fd.Name, fd.Type);
			foreach (LoginItem login in logins)
			{
				DataRow row = table.NewRow();
				login.FillDataRow(row);
				table.Rows.Add(row);
			}
			return table;
		}

		/// <summary>LoginManager checks logins against the administrators table of the database.</summary>
		[Fact]
		public void LoginManagerChecksTheAdministratorsTable()
		{
			RecordingDal dal = new RecordingDal { AdminTable = AdminTable(new LoginItem("op", "secret", (int)LogAccess.LogAccessUser)) };
			// This manager gets the proxy directly, not through DALActivator.
			using (LoginManager manager = new LoginManager(dal.Dal, 0))
			{
				int level = 0;
				bool dbMissing = false;
				Assert.True(manager.CheckLogin("op", "secret", ref level, ref dbMissing));
				// A user-level login maps to the operator access level.
				Assert.Equal(LoginAspects.AL_Operator, level);
				// A wrong password and an unknown user both fail; dbMissing stays false because
				// the table was found.
				Assert.False(manager.CheckLogin("op", "wrong", ref level, ref dbMissing));
				Assert.False(manager.CheckLogin("nobody", "secret", ref level, ref dbMissing));
				Assert.False(dbMissing);

				manager.AuthenticationDisabled = true;
				// With authentication disabled, any name with an empty password passes as
				// administrator.
				Assert.True(manager.CheckLogin("nobody", "", ref level, ref dbMissing));
				Assert.Equal(LoginAspects.AL_Administrator, level);
			}
		}

		[Fact]
		public void WithoutAdministratorsTableTheDefaultLoginsAreSpooledAndOnlyEmergencyAccessPasses()
		{
			// With a null table from RetrieveAll, the administrators table looks missing.
			RecordingDal dal = new RecordingDal { AdminTable = null };
			DALActivator.SetInstance(dal.Dal);
			try
			{
				using (LoginManager manager = new LoginManager(dal.Dal, 0))
				{
					List<QueueEntry2> entries = dal.WaitFor(3);
					// With no table found, the manager queues three default logins: Guest, User
					// and Admin, with access levels 1 to 3.
					Assert.Equal(new[] { "Guest:1", "User:2", "Admin:3" },
						entries.Select(e => (LoginItem)e.ILogItemInstance).Select(l => l.UserName + ":" + l.AccessLevel));

					int level = 0;
					bool dbMissing = false;
					// The default logins cannot be used while the table is missing, and dbMissing
					// reports this.
					Assert.False(manager.CheckLogin("Admin", "", ref level, ref dbMissing));
					Assert.True(dbMissing);

					// The emergency credentials come from the application's property store, so the
					// test reads them there instead of writing them into the code.
					IPropertyKey key = PropertyAdmin.OpenApp("EmergencyAccess");
					string user = (string)key.Read("Emergency User", "");
					string password = (string)key.Read("Emergency Password", "");
					key.Close();
					Assert.NotEqual("", user);
					dbMissing = false;
					Assert.True(manager.CheckLogin(user, password, ref level, ref dbMissing));
					Assert.Equal(LoginAspects.AL_Administrator, level);
					Assert.False(dbMissing);

					// Each look-up that finds no table queues the default logins again.
					Assert.Equal(9, dal.WaitFor(9).Count(e => e.ILogItemInstance is LoginItem));
				}
			}
			finally
			{
				DALActivator.SetInstance(null);
			}
		}
	}

	public class DALActivatorTests
	{
		/// <summary>
		/// Runs inside the new AppDomain, so DALActivator reads that domain's config file; the URI
		/// goes back through SetData, since a DoCallBack delegate cannot return a value.
		/// </summary>
		public static void FindInConfig()
		{
			IDAL dal = DALActivator.SearchConfigFilesGetInstance();
			AppDomain.CurrentDomain.SetData("uri", dal == null ? null : RemotingServices.GetObjectUri((MarshalByRefObject)(object)dal));
		}

		/// <summary>DALActivator finds the database service from DBServerURI in the application's config file.</summary>
		[Fact]
		public void FindsTheServiceFromTheConfigFile()
		{
			string config = Path.Combine(Path.GetTempPath(), "base3-dal-" + Guid.NewGuid().ToString("N") + ".config");
			File.WriteAllText(config, "<?xml version=\"1.0\"?>\n<configuration>\n  <appSettings>\n"
				+ "    <add key=\"DBServerURI\" value=\"tcp://" + System.Net.Dns.GetHostName() + ":19450/DAL\" />\n"
				+ "  </appSettings>\n</configuration>\n");
			AppDomainSetup setup = new AppDomainSetup
			{
				ApplicationBase = AppDomain.CurrentDomain.BaseDirectory,
				ConfigurationFile = config,
			};
			// A separate domain is created because a domain's configuration file is fixed when the
			// domain is created.
			AppDomain domain = AppDomain.CreateDomain("base3-dal", null, setup);
			try
			{
				domain.DoCallBack(FindInConfig);
				// The host name written into the config comes back as localhost in the found
				// object's URI.
				Assert.Equal("tcp://localhost:19450/DAL", domain.GetData("uri"));
			}
			finally
			{
				AppDomain.Unload(domain);
				File.Delete(config);
			}
		}
	}
}

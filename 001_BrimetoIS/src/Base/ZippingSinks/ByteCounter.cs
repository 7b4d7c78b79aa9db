/*
 * Holds static totals of remoting traffic. Each Add method adds the uncompressed byte count and
 * the compressed size to the shared ByteCounterValues. The compressed size is 0 when data went
 * uncompressed. The method then raises the matching event with the same two numbers. The private
 * constructor prevents instances.
 */
namespace Brimeto.IS.Base.ZippingSinks
{
	public class ByteCounter
	{
		private ByteCounter()
		{
		}

		private static ByteCounterValues m_Values = new ByteCounterValues();

		public static ByteCounterValues Values { get { return m_Values; } }

		public static event CounterCallback ClientInIncrease;
		public static event CounterCallback ClientOutIncrease;
		public static event CounterCallback ServerInIncrease;
		public static event CounterCallback ServerOutIncrease;

		public static void AddClientCountIn(long count, long zipped)
		{
			m_Values.ClientCountIn += count;
			m_Values.ClientCountInZipped += zipped;
			// Handlers receive this message's increment, not the running totals. The totals are
			// available through Values.
			if ( ClientInIncrease != null )
				ClientInIncrease(count, zipped);
		}

		public static void AddClientCountOut(long count, long zipped)
		{
			m_Values.ClientCountOut += count;
			m_Values.ClientCountOutZipped += zipped;
			if ( ClientOutIncrease != null )
				ClientOutIncrease(count, zipped);
		}

		public static void AddServerCountIn(long count, long zipped)
		{
			m_Values.ServerCountIn += count;
			m_Values.ServerCountInZipped += zipped;
			if ( ServerInIncrease != null )
				ServerInIncrease(count, zipped);
		}

		public static void AddServerCountOut(long count, long zipped)
		{
			m_Values.ServerCountOut += count;
			m_Values.ServerCountOutZipped += zipped;
			if ( ServerOutIncrease != null )
				ServerOutIncrease(count, zipped);
		}
	}
}

using System.Collections;

namespace Brimeto.IS.Base.Notifier.Internal
{
	/// <summary>
	/// Summary description for ShrinkingQueue.
	/// </summary>
	internal class ShrinkingQueue : Queue
	{
		/// <summary>
		/// Largest count seen since the last trim; it drives when TrimQueue shrinks the buffer.
		/// </summary>
		private int peakCount;
		
		public override void Enqueue(object item)
		{
			base.Enqueue (item);
			if (Count > peakCount)
			{
				peakCount = Count;
			}
		}

		public override object Dequeue()
		{
			return base.Dequeue ();
		}

		public void TrimQueue()
		{
			// Trims only when the queue holds under a tenth of its peak, e.g. a peak of 500 needs
			// fewer than 50 items, so buffers are not reallocated after every small dip.
			if (Count < peakCount/10)	// if the count is < 10 % of my maximum, then an excess capacity of 10 % will not hurt anything.
			{
				TrimToSize();
				peakCount = Count;		// remember my new maximum
			}
		}

	}
}

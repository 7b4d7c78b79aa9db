/*
 * Tests SignalingQueue, whose Signal handle is set while items are pending, and StateMachine,
 * which takes only listed transitions and can set its auto-reset StateChange handle on a change.
 * The first test joins them as a worker loop: the worker wakes on either handle, quits once the
 * state is Stopped and otherwise drains the queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Brimeto.IS.Base;
using Xunit;

namespace Brimeto.IS.Tests
{
	/// <summary>
	/// SignalingQueue (a worker waits on its signal for work) and StateMachine (allowed
	/// transitions, change signal and event, dispose).
	/// </summary>
	public class SignalingQueueTests
	{
		const ushort Idle = 0, Running = 1, Stopped = 2;

		static StateMachine Machine()
		{
			// Starts in Idle; Idle to Stopped and Idle to Idle are not listed, so the last test
			// expects both to be refused.
			return new StateMachine(Idle, new ushort[] { Idle, Running, Stopped }, new StateMachine.Transition[] {
				new StateMachine.Transition(Idle, Running),
				new StateMachine.Transition(Running, Idle),
				new StateMachine.Transition(Running, Stopped) });
		}

		[Fact]
		public void WorkerTakesQueuedItemsUntilItIsStopped()
		{
			SignalingQueue<string> queue = new SignalingQueue<string>();
			StateMachine fsm = Machine();
			List<string> done = new List<string>();
			ManualResetEvent drained = new ManualResetEvent(false);
			Assert.True(fsm.StateChange.WaitOne(0));        // created signalled
			// The wait above consumed the initial signal; this transition sets it again for the
			// worker's first wait.
			Assert.Equal(Running, fsm.SetState(Running, true));

			Thread worker = new Thread(delegate ()
			{
				WaitHandle[] handles = new WaitHandle[] { fsm.StateChange, queue.Signal };
				while (true)
				{
					// The 5 s timeout only bounds each wait; state and queue are checked after
					// every wake-up, timed out or not.
					WaitHandle.WaitAny(handles, 5000);
					// Stopped is checked before draining, so items still queued at stop are left
					// behind.
					if (fsm.CurrentState == Stopped)
						break;
					lock (done)
					{
						while (queue.Count > 0)
							done.Add(queue.Dequeue());
						// done is shared with the test thread, hence the lock on both sides.
						if (done.Count == 3)
							drained.Set();
					}
				}
			});
			worker.Start();
			try
			{
				queue.Enqueue("a");
				queue.Enqueue("b");
				queue.Enqueue("c");
				Assert.True(drained.WaitOne(5000));
				lock (done)
					Assert.Equal(new[] { "a", "b", "c" }, done);
				Assert.False(queue.Signal.WaitOne(0));     // reset when the last item was taken
				Assert.Equal(Stopped, fsm.SetState(Stopped, true));
				Assert.True(worker.Join(5000));
			}
			finally
			{
				// Abort is reached only if Join timed out.
				if (worker.IsAlive)
					worker.Abort();
				queue.Dispose();
				fsm.Dispose();
			}
		}

		[Fact]
		public void QueueSignalsWhileItemsArePendingAndStopsTakingItemsWhenDisposed()
		{
			SignalingQueue<int> queue = new SignalingQueue<int>();
			Assert.False(queue.Signal.WaitOne(0));
			queue.Enqueue(1);
			queue.Enqueue(2);
			Assert.Equal(1, queue.Dequeue());
			Assert.True(queue.Signal.WaitOne(0));       // one item still pending
			Assert.Equal(2, queue.Dequeue());
			Assert.False(queue.Signal.WaitOne(0));
			// Dequeue on an empty queue throws rather than waiting.
			Assert.Throws<InvalidOperationException>(() => queue.Dequeue());

			queue.Enqueue(3);
			queue.Dispose();
			// A second Dispose is allowed.
			queue.Dispose();
			Assert.True(queue.IsDisposed);
			// Enqueue after Dispose adds nothing, as the empty queue below shows.
			queue.Enqueue(4);
			Assert.Equal(3, queue.Dequeue());           // items from before stay takeable
			Assert.Empty(queue);
		}

		[Fact]
		public void OnlyListedTransitionsChangeTheState()
		{
			StateMachine fsm = Machine();
			List<int> changes = new List<int>();
			fsm.StateChanged += delegate (object sender, StateMachineEventArgs e) { changes.Add(e.NewState); };
			fsm.StateChange.WaitOne(0);

			Assert.Equal(Idle, fsm.SetState(Stopped, true));     // not listed: state kept, no signal
			Assert.Equal(Idle, fsm.SetState(Idle, true));        // to itself only if listed
			Assert.False(fsm.StateChange.WaitOne(0));
			Assert.Equal(Running, fsm.SetState(Running, false)); // taken without signal
			Assert.False(fsm.StateChange.WaitOne(0));
			Assert.Equal(Stopped, fsm.SetState(Stopped, true));
			Assert.True(fsm.StateChange.WaitOne(0));
			Assert.False(fsm.StateChange.WaitOne(0));           // auto reset
			// StateChanged fires on each transition taken, with or without the signal, and on none
			// that were refused.
			Assert.Equal(new int[] { Running, Stopped }, changes);

			fsm.Dispose();
			fsm.Dispose();
			Assert.Equal(StateMachine.DISPOSED, fsm.CurrentState);
			// After Dispose, SetState only returns DISPOSED and raises no event.
			Assert.Equal(StateMachine.DISPOSED, fsm.SetState(Idle, true));
			Assert.Equal(new int[] { Running, Stopped }, changes);
		}
	}
}

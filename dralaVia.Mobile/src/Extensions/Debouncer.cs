using System;
using Threading = System.Threading;

namespace dralaVia.Mobile.Extensions
{
	/// <summary>
	/// Runs only the last action queued within the wait time; Dispose stops any pending ones.
	/// </summary>
	public class Debouncer : IDisposable
	{
		private readonly TimeSpan _waitTime;
		private readonly Threading.CancellationTokenSource _cts = new Threading.CancellationTokenSource();
		private int _counter;

		public Debouncer(TimeSpan? waitTime = null)
		{
			_waitTime = waitTime ?? TimeSpan.FromSeconds(3);
		}

		public void Dispose()
		{
			_cts.Cancel();
		}

		public void Debounce(Action action)
		{
			// Each call takes a new ticket; an earlier delay that finishes sees a newer counter
			// and skips its action.
			var current = Threading.Interlocked.Increment(ref _counter);

			// The action runs on a thread-pool continuation, not on the caller's thread.
			System.Threading.Tasks.Task.Delay(_waitTime).ContinueWith(task =>
			{
				if (current == _counter && !_cts.IsCancellationRequested)
				{
					action();
				}

				task.Dispose();
			}, _cts.Token);
		}
	}
}

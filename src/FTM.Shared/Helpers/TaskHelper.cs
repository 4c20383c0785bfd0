using System.Threading.Tasks;

namespace FTM.Shared.Helpers
{
	/// <summary>
	/// Provides extension methods for tasks.
	/// </summary>
	public static class TaskHelper
	{
		/// <summary>
		/// Observes a fault of the task, so that it is not rethrown as unobserved.
		/// </summary>
		/// <param name="task">The task.</param>
		/// <returns>The same task.</returns>
		public static Task IgnoreExceptions(this Task task)
		{
			task.ContinueWith(t => t.Exception, TaskContinuationOptions.OnlyOnFaulted | TaskContinuationOptions.ExecuteSynchronously);
			return task;
		}

		/// <summary>
		/// Observes a fault of the task, so that it is not rethrown as unobserved.
		/// </summary>
		/// <param name="task">The task.</param>
		/// <returns>The same task.</returns>
		public static Task<T> IgnoreExceptions<T>(this Task<T> task)
		{
			((Task)task).IgnoreExceptions();
			return task;
		}
	}
}

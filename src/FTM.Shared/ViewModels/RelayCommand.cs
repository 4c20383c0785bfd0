using System;
using System.Windows.Input;

namespace FTM.Shared.ViewModels
{
	/// <summary>
	/// A command that runs a delegate, enabled as a predicate says.
	/// </summary>
	/// <typeparam name="T">The type of the command parameter.</typeparam>
	public class RelayCommand<T> : ICommand
	{
		private readonly Action<T> _execute;
		private readonly Predicate<T> _canExecute;

		/// <summary>
		/// Initializes a new instance of the <see cref="RelayCommand{T}"/> class.
		/// </summary>
		/// <param name="execute">What the command does.</param>
		/// <param name="canExecute">Whether the command can run.</param>
		public RelayCommand(Action<T> execute, Predicate<T> canExecute)
		{
			_execute = execute;
			_canExecute = canExecute;
		}

		/// <summary>
		/// Occurs when whether the command can run may have changed.
		/// </summary>
		public event EventHandler CanExecuteChanged;

		/// <summary>
		/// Determines whether the command can run.
		/// </summary>
		/// <param name="parameter">The command parameter.</param>
		/// <returns><see langword="true"/> if the command can run; otherwise, <see langword="false"/>.</returns>
		public bool CanExecute(object parameter)
		{
			return _canExecute((T)parameter);
		}

		/// <summary>
		/// Runs the command.
		/// </summary>
		/// <param name="parameter">The command parameter.</param>
		public void Execute(object parameter)
		{
			_execute((T)parameter);
		}

		/// <summary>
		/// Raises <see cref="CanExecuteChanged"/>.
		/// </summary>
		public void RaiseCanExecuteChanged()
		{
			CanExecuteChanged?.Invoke(this, EventArgs.Empty);
		}
	}
}

/*
 * Checks that place and person commands forward to the shell commands registered under the same
 * name in a work item.
 */
using System;
using FTM.Shared;
using FTM.UI.Places.Commands;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.SmartClient.Library.Commands;
using MyFamily.Shared;
using Xunit;

namespace FTM.UI.Places.Tests
{
	public class CommandTests
	{
		[Fact]
		public void PlaceCommandFollowsTheShellCommandUntilDisposed()
		{
			var workItem = new WorkItem();
			var shellCommand = new Command();
			workItem.Commands.Add("DeletePlace", shellCommand);
			var command = new PlaceCommand(workItem, "DeletePlace");
			int changes = 0, runs = 0;
			command.CanExecuteChanged += (s, e) => changes++;
			shellCommand.ExecuteAction += (s, e) => runs++;

			Assert.True(command.CanExecute(null));
			// Disabling the shell command raises CanExecuteChanged once on the wrapper and makes
			// its CanExecute false.
			shellCommand.Status = CommandStatus.Disabled;
			Assert.False(command.CanExecute(null));
			Assert.Equal(1, changes);
			// The shell action still runs here although the shell status is Disabled, as the run
			// count shows.
			command.Execute(null);
			Assert.Equal(1, runs);

			// After Dispose the wrapper stops following status changes, so the change count stays
			// at 1.
			command.Dispose();
			shellCommand.Status = CommandStatus.Enabled;
			Assert.Equal(1, changes);
		}

		[Fact]
		public void PersonCommandHandsThePersonToTheShell()
		{
			var workItem = new WorkItem();
			var shellCommand = new MyCommand();
			workItem.Commands.Add("EditPerson", shellCommand);
			var command = new PersonCommand(workItem, "EditPerson");
			var person = new PersonManager().Add("Ann", "Smith");
			object handed = null;
			// The shell receives the person wrapped in event args of the person type.
			shellCommand.ExecuteAction += (s, e) => handed = ((EventArgs<TaldaTor.Shared.Interfaces.IPerson>)e).Data;

			command.Execute(person);

			Assert.Same(person, handed);
			// A parameter that is not a person fails the cast inside Execute.
			Assert.Throws<InvalidCastException>(() => command.Execute("Ann Smith"));
		}
	}
}

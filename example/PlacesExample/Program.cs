/*
 * Fills an in-memory data service with sample places, people, facts and a colour group, then sets
 * up a work item whose commands print the current selection to the console. The view model's
 * selection events update two local variables that those command handlers read. The view model is
 * built up before its view is created and torn down when the window closes. The work item is
 * activated only once the window has first rendered.
 */
using System;
using System.Drawing;
using System.Windows;
using FTM.Data;
using FTM.UI.Places;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library.Commands;
using MyFamily.Shared.Interfaces;

namespace PlacesExample
{
	/// <summary>
	/// Does the shell's part for the places view: fills the data, joins the view model to a work item
	/// and its commands, and shows the view.
	/// </summary>
	public static class Program
	{
		/// <summary>
		/// Starts the example.
		/// </summary>
		[STAThread]
		public static void Main()
		{
			var data = new DataService();
			IPlace england = data.Places.Add("England", 1);
			IPlace london = data.Places.Add("London, England", 2);
			IPlace york = data.Places.Add("York, England", -2);
			IPlace leeds = data.Places.Add("Leeds, England", null);
			IPlace dover = data.Places.Add("Dover, Kent, England", 3);

			Person ann = data.People.Add("Ann", "Smith");
			Person john = data.People.Add("John", "Brown");
			Person mary = data.People.Add("Mary", "Brown");
			ann.Facts.Add(new Fact("Birth", "1850", london));
			ann.Facts.Add(new Fact("Death", "1921", york));
			john.Facts.Add(new Fact("Birth", "1848", dover));
			// John's death has no date, so the views must handle a fact with a place but a null
			// date.
			john.Facts.Add(new Fact("Death", null, leeds));
			mary.Facts.Add(new Fact("Birth", "1875", york));
			new Relationship(ann, john).Facts.Add(new Fact("Marriage", "1872", england));
			// Ann and Mary share one SeaGreen colour group, while John is in none.
			data.DynamicFilter.AddColorGroup(Color.SeaGreen, new[] { ann.ID, mary.ID });

			var root = new WorkItem();
			var workItem = new WorkItem { Parent = root };
			workItem.Services.Add<IDataService>(data);
			// These locals are captured by the command handlers and overwritten by the view
			// model's selection events, so each command prints whatever is selected when it runs.
			IPlace selectedPlace = null;
			IPerson selectedPerson = null;
			foreach (string name in new[] { "LaunchPlaceAuthority", "ResolvePlaceName", "DeletePlace", "ChangePlaceName", "IgnorePlaceWarning", "MergePlaces", "ResetPlaceName", "MoveToDescription" })
			{
				var command = new Command();
				// Each loop pass gets its own name variable, so every command prints its own name
				// and not the last one.
				command.ExecuteAction += (s, e) => Console.WriteLine("{0}: {1}", name, selectedPlace?.Name);
				workItem.Commands.Add(name, command);
			}
			// EditPerson is a MyCommand and not a plain Command, unlike the place commands above.
			var editPerson = new MyCommand();
			editPerson.ExecuteAction += (s, e) => Console.WriteLine("EditPerson: {0}", selectedPerson?.Name);
			workItem.Commands.Add("EditPerson", editPerson);
			// The initial place and person go into the root's state, and the view model's work
			// item is a child of that root.
			root.State["SelectedPlaceByOpen"] = london;
			root.State["SelectedPerson"] = mary;

			var viewModel = new PlacesViewModel(data) { WorkItem = workItem };
			viewModel.PlaceSelected += (s, e) => selectedPlace = e.Data;
			viewModel.PersonSelected += (s, e) => selectedPerson = e.Data;
			((IBuilderAware)viewModel).OnBuiltUp(null);
			var view = new PlacesListView { DataContext = viewModel };
			// The tree view exists only once the view is constructed, so it is handed over after
			// the DataContext is set.
			viewModel.TreeView = view.TreeView;

			var window = new Window { Title = "Places", Content = view, Width = 420, Height = 600 };
			window.ContentRendered += (s, e) => workItem.Activate();
			window.Closed += (s, e) =>
			{
				// The work item is deactivated before the view model is torn down.
				workItem.Deactivate();
				((IBuilderAware)viewModel).OnTearingDown();
			};
			// Run blocks until the window closes; WPF needs the single-threaded apartment set on
			// Main.
			new Application().Run(window);
		}
	}
}

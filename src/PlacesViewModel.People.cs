using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Shared.Controls;
using FTM.Shared.Helpers;
using MyFamily.Shared.Interfaces;

namespace FTM.UI.Places
{
	/// <summary>
	/// The people list of the places view.
	/// </summary>
	public partial class PlacesViewModel
	{
		/// <summary>
		/// Loads Person nodes in a background thread, as <see cref="LoadPlacesAsync"/> loads places.
		/// </summary>
		/// <returns>Task being executed; it faults when the load faults.</returns>
		private Task LoadPeopleAsync()
		{
			_cancellationToken?.Cancel();
			_cancellationToken = new CancellationTokenSource();
			ProgressLoaded = true;
			var dynamicFilter = _workItem.Services.Get<IDataService>().DynamicFilter;
			Task<List<PersonPlaceViewModel>> resultTask = Task.Factory.StartNew(() =>
			{
				var people = new List<PersonPlaceViewModel>();
				foreach (var person in _personManager.GetAll())
				{
					people.Add(new PersonPlaceViewModel(null, this, person.ID, _personManager, _placeManager, dynamicFilter.GetPersonColors));
					if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
						return null;
				}
				return people;
			}).IgnoreExceptions();
			// As for places, the bound collections are set on the UI context and a fault is rethrown.
			return resultTask.ContinueWith(loadTask =>
			{
				if (!loadTask.IsFaulted)
				{
					_people = loadTask.Result != null ? new SortedObservableCollection<TreeViewItemViewModel>((x, y) => string.Compare((x as PersonPlaceViewModel).Name, (y as PersonPlaceViewModel).Name), loadTask.Result.OrderBy(x => x.Name)) : null;
					Items = _people;
					ProgressLoaded = false;
				}
				else
				{
					Items = null;
					ProgressLoaded = false;
					throw loadTask.Exception.InnerException;
				}
			}, _cancellationToken.Token, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext()).IgnoreExceptions();
		}

		/// <summary>
		/// Gets the node of the person that the shell holds as selected, or null.
		/// </summary>
		private TreeViewItemViewModel GetNodeOfGloballySelectedPerson()
		{
			var person = WorkItem.RootWorkItem.State["SelectedPerson"] as IPerson;
			if (person == null || _people == null)
				return null;
			return _people.OfType<PersonPlaceViewModel>().FirstOrDefault(p => p.ID == person.ID);
		}
	}
}

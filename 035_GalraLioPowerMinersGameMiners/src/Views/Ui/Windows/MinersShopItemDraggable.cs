/*
 * A draggable cell in the pooled list that exposes a MinerShopItemViewModel for binding; Init
 * takes the view model from typed options and refreshes it right away.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;
using GalraLio.Shared.Views.UI;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
	[Binding]
	public sealed class MinersShopItemDraggable : TypedDraggable, INotifyPropertyChanged
	{
		[Binding]
		public MinerShopItemViewModel ItemViewModel
		{
			get => itemViewModel;
			set
			{
				if (Equals(itemViewModel, value))
					return;
				
				itemViewModel = value;
				OnPropertyChanged();
			}
		}

		public override void Init(TypedDraggableOptions options)
		{
			// Options of any other type are ignored, and the current view model stays in place.
			if (!(options is TypedDraggableOptions<MinerShopItemViewModel> typedOptions)) 
				return;
			
			ItemViewModel = typedOptions.Thing;
			ItemViewModel?.Refresh();
		}

		/// <summary>
		/// This placeholder has no item and no click action, so bindings see a non-null model whose
		/// Refresh and OnClick do nothing until Init supplies a real one.
		/// </summary>
		private MinerShopItemViewModel itemViewModel = new MinerShopItemViewModel(null, null, () => false);

		public event PropertyChangedEventHandler PropertyChanged;

		public void OnPropertyChanged(
			[CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}
	}
}

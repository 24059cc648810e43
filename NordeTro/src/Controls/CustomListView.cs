using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.Controls
{
    /// <summary>
    /// A ListView that runs ItemClickCommand with the tapped item, so a view model handles taps
    /// without code-behind.
    /// </summary>
    public class CustomListView : ListView
    {
        public static readonly BindableProperty ItemClickCommandProperty =
            BindableProperty.Create(nameof(ItemClickCommand), typeof(ICommand), typeof(CustomListView));

        public ICommand ItemClickCommand
        {
            get { return (ICommand)GetValue(ItemClickCommandProperty); }
            set { SetValue(ItemClickCommandProperty, value); }
        }

        public CustomListView()
        {
            ItemTapped += OnItemTapped;
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (e.Item != null && ItemClickCommand != null && ItemClickCommand.CanExecute(e.Item))
            {
                ItemClickCommand.Execute(e.Item);
            }
        }
    }
}

/*
 * Code-behind for a page that binds to a view model built from a reservation id, then calls
 * LoadExperiencia on it whenever the page appears.
 */
using NordeTro.ViewModels.MasterPrincipal.MisReservas;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal.MisReservas
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MisReservasDDJJPage : ContentPage
    {

        #region -- Constructor --

        public MisReservasDDJJPage(string IdReserva)
        {
            InitializeComponent();
            this.BindingContext = new MisReservasDDJJPageViewModel(IdReserva);
        }
        #endregion

        #region -- Overrides --
        /// <summary>
        /// Runs on every appearance, so the load repeats when the page is shown again; the as-cast
        /// with ?. skips the call if the binding context is no longer this view model.
        /// </summary>
        protected override void OnAppearing()
        {
            (this.BindingContext as MisReservasDDJJPageViewModel)?.LoadExperiencia();
        }
        #endregion

    }
}

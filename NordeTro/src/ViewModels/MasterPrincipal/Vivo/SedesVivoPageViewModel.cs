/*
 * Loads the sedes for the locally stored user from the web service and turns each logo into a
 * bindable image in ListReservas. Tapping one closes the master menu and pushes MisVivoPage for
 * that sede. On construction it also starts location registration; the constructor does not wait
 * for it.
 */
using Newtonsoft.Json;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using NordeTro.Views.Principal.Vivo;
using System.Collections.ObjectModel;
using Xamarin.Essentials;

namespace NordeTro.ViewModels.MasterPrincipal.Vivo
{
    public class SedesVivoPageViewModel : BindableBase
    {
        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        ObservableCollection<SedesTurnosModel>  listReservas;
        public ObservableCollection<SedesTurnosModel> ListReservas
        {
            get { return listReservas; }
            set { SetProperty(ref listReservas, value); }
        }

        /// <summary>
        /// LoadSedes runs on construction and again through IsBusyCommand. Each run replaces the
        /// collection.
        /// </summary>
        public SedesVivoPageViewModel()
        {
            RegistrarUbicacion();
            LoadSedes();
            IsBusyCommand = new Command(LoadSedes);
        }
        public ICommand IsBusyCommand { get; set; }
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var d = item as SedesTurnosModel;
                    OnTapSelectedSede(d);
                });
            }
        }

        /// <summary>
        /// Being async void and not awaited, this runs alongside LoadSedes and finishes on its own
        /// schedule.
        /// </summary>
        async void RegistrarUbicacion()
        {
            GeoLocalizacion geo = new GeoLocalizacion();
            await geo.Localizacion("3");
        }

        private async void LoadSedes()
        {
            try
            {
                IsBusy = true;
                // The collection is swapped before the request, so the list shows empty while
                // loading and stays empty if the call fails.
                ListReservas = new ObservableCollection<SedesTurnosModel>();
                ServiceClient service = new ServiceClient();
                DbContext db = new DbContext();
                // The client id in the URL comes from the stored user; if GetUsuario gives null,
                // reading Client throws and the catch shows the generic error.
                var user = db.GetUsuario();

                string url = "pnl/spapp/wsturnero_sedes?client=" + user.Client;
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();

                var response = await service.GetListAllWithParam<List<SedesTurnosModel>>(Configuration.BaseUrl, url);

                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // A null response counts as a failure and shows the error message; an empty list
                // is not an error and leaves the view empty with no message.
                if (response != null)
                {
                    if (response.Count > 0)
                    {
                        foreach (var d in response)
                        {
                            d.ImageConvert = ImageConvert.ConvertToBase(d.Sede_logo);
                            ListReservas.Add(d);
                        }
                    }
                }
                else
                {
                    App.MessageError("No se pudo cargar la vista");
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                // Hides the dialog again, because the exception may come after it was shown but
                // before the normal hide ran.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }

        void OnTapSelectedSede(SedesTurnosModel SelectedSede)
        {
            try
            {
                // The "as" cast in ItemClickCommand yields null for any item that is not a
                // SedesTurnosModel, so such taps do nothing.
                if (SelectedSede != null)
                {                    
                    // Closes the flyout first so the pushed page appears in the visible Detail
                    // stack rather than behind the menu.
                    App.MasterPageDetail.IsPresented = false;
                    App.MasterPageDetail.Detail.Navigation.PushAsync(new MisVivoPage(SelectedSede.Sede));                        
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

/*
 * Lists the sedes available for shift booking for the logged-in user's client, and opens the turn
 * page for the one tapped. The constructor starts location registration and the first load without
 * awaiting either one. It then binds IsBusyCommand to LoadSedes so the list can be reloaded.
 * LoadSedes fetches the list using the client of the user stored in the local database, converts
 * each logo, and reports failures through App.MessageError. ItemClickCommand passes the tapped
 * item to OnTapSelectedSede, which hides the master menu and pushes MisTurnosPage for that item's
 * Sede.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Collections.ObjectModel;
using Newtonsoft.Json;
using NordeTro.DbLocal;
using Xamarin.Forms;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.ViewModels.Base;
using NordeTro.Services;
using System.Net.Http;
using NordeTro.Views.Principal.MisTurnos;
using NordeTro.Views.Principal;

namespace NordeTro.ViewModels.MasterPrincipal.Turnos
{
    /// <summary>
    /// Maps the status_code and mensaje JSON fields to properties through Newtonsoft.Json
    /// attributes.
    /// </summary>
    public class ResponseMessage
    {
        [JsonProperty("status_code")]
        public int StatusCode { get; set; }
        [JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }

    public class SedesTurnosPageViewModel : BindableBase
    {
        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        ObservableCollection<SedesTurnosModel> listReservas;
        public ObservableCollection<SedesTurnosModel> ListReservas
        {
            get { return listReservas; }
            set { SetProperty(ref listReservas, value); }
        }
        /// <summary>
        /// RegistrarUbicacion and LoadSedes are async void, so they run concurrently and the
        /// constructor returns before either one finishes.
        /// </summary>
        public SedesTurnosPageViewModel()
        {
            RegistrarUbicacion();
            LoadSedes();

            IsBusyCommand = new Command(LoadSedes);
        }

        public ICommand IsBusyCommand { get; set; }

        /// <summary>
        /// A new Command is built on every get. An argument that is not a SedesTurnosModel becomes
        /// null, and OnTapSelectedSede ignores it.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command(item =>
                {
                    var SelectedSede = item as SedesTurnosModel;
                    OnTapSelectedSede(SelectedSede);
                });
            }
        }


        private async void RegistrarUbicacion()
        {
            var geo = new GeoLocalizacion();
            await geo.Localizacion("3");
        }

        void OnTapSelectedSede(SedesTurnosModel SelectedSede)
        {
            try
            {
                if (SelectedSede != null)
                {
                    App.MasterPageDetail.IsPresented = false;
                    App.MasterPageDetail.Detail.Navigation.PushAsync(new MisTurnosPage(SelectedSede.Sede));
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async void LoadSedes()
        {
            try
            {
                IsBusy = true;
                // A fresh collection is assigned before the fetch, so a reload clears the earlier
                // items. A null or empty result leaves the list empty.
                ListReservas = new ObservableCollection<SedesTurnosModel>();

                var service = new ServiceClient();

                var context = new DbContext();
                UsuarioModel UserModel = context.GetUsuario();

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                var result = await service.GetListAllWithParam<List<SedesTurnosModel>>(Configuration.BaseUrl, "pnl/spapp/wsturnero_sedes?client=" + UserModel.Client);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                // An empty list is not treated as an error; only a null result shows the message.
                if (result != null)
                {
                    if (result.Count > 0)
                    {
                        foreach (var item in result)
                        {
                            item.ImageConvert = ImageConvert.ConvertToBase(item.Sede_logo);
                            ListReservas.Add(item);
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
                // Hides the dialog here because the exception may come from the request, before
                // the normal-path ProgressDialogHide was reached.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }
    }
}

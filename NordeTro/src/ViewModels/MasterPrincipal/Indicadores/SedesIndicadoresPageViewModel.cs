/*
 * Lists the branches (sedes) for the indicators screen and opens a MisTurnosPage for whichever
 * branch is tapped. On construction it calls GeoLocalizacion.Localizacion and loads the branch
 * list from the web service, neither of them awaited by the constructor. Each branch's logo is
 * decoded into an image before the branch is added to the bound collection. A tap closes the side
 * menu and pushes the page for that branch's Sede.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal.MisTurnos;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Indicadores
{
    public class SedesIndicadoresPageViewModel : BindableBase
    {
        #region VARIABLES

        public bool IsBusy { get { return isBusy; } set { SetProperty(ref isBusy, value); } }
        bool isBusy;

        public ObservableCollection<SedesTurnosModel> ListReservas { get { return listReservas; } set { SetProperty(ref listReservas, value); } }
        ObservableCollection<SedesTurnosModel> listReservas;
        public ICommand IsBusyCommand { get; set; }

        #endregion
        #region CONSTRUCTOR
        /// <summary>
        /// Both calls start without awaiting and run side by side. IsBusyCommand reuses LoadSedes,
        /// so the command reloads the list exactly as the first load does.
        /// </summary>
        public SedesIndicadoresPageViewModel()
        {
            RegistrarUbicacion();
            LoadSedes();
            IsBusyCommand = new Command(LoadSedes);
        }
        #endregion
        #region METODOS
        async void RegistrarUbicacion()
        {
            GeoLocalizacion geoLocalizacion = new GeoLocalizacion();
            await geoLocalizacion.Localizacion("3");
        }
        async void LoadSedes()
        {
            try
            {
                IsBusy = true;
                // A fresh collection on each load, so a reload replaces the list rather than
                // appending; items are added after the assignment, and the observable collection
                // reports each one to the view.
                ListReservas = new ObservableCollection<SedesTurnosModel>();
                ServiceClient serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel user = db.GetUsuario();
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                var response = await serviceClient.GetListAllWithParam<List<SedesTurnosModel>>(Configuration.BaseUrl,
                   $"pnl/spapp/wsturnero_sedes?client={user.Client}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // An empty list leaves the screen empty with no message; only a null reply counts
                // as a load failure.
                if (response != null)
                {
                    if (response.Count > 0)
                    {
                        foreach (var item in response)
                        {
                            // Logos are decoded one item at a time; a failure on any of them jumps
                            // to the catch, leaving the branches added before it in the list.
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

                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }

        }
        void OnTapSelectedSede(SedesTurnosModel SelectedSede)
        {
            try
            {
                if (SelectedSede != null)
                {
                    // The side menu is closed before the push; PushAsync is not awaited, so the
                    // method returns once navigation has started.
                    App.MasterPageDetail.IsPresented = false;
                    App.MasterPageDetail.Detail.Navigation.PushAsync(new MisTurnosPage(SelectedSede.Sede));
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region COMMAND



        /// <summary>
        /// Each read of the property builds a new Command; the tapped item arrives as the
        /// parameter, and anything that is not a SedesTurnosModel becomes null and is ignored.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command(
                    (item) =>
                    {
                        var data = item as SedesTurnosModel;
                        this.OnTapSelectedSede(data);
                    });
            }
        }

        #endregion
    }
}

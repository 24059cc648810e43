/*
 * Lists the surveys of a booking's digital declaration and opens the answer page for the one that
 * is tapped. Nothing loads in the constructor; the view has to run IsBusyCommand, which calls
 * LoadExperiencia. Each item's IsVisible is set from its YaVoto flag. Tapping an item through
 * ItemClickCommand pushes MisReservasDDJJEncuestaPage with the item's IdEncuesta and this page's
 * booking id.
 */
using Newtonsoft.Json;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.Views.MasterPrincipal;
using NordeTro.Views.Principal.MisReservas;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.MisReservas
{
    public class MisReservasDDJJPageViewModel : Base.BindableBase
    {
        #region Properties
        public ObservableCollection<ExperienciasModel> ListExperiencia
        {
            get { return listExperiencia; }
            set { SetProperty(ref listExperiencia, value); }
        }
        private ObservableCollection<ExperienciasModel> listExperiencia;
        public bool IsBussy
        {
            get { return isBussy; }
            set { SetProperty(ref isBussy, value); }
        }
        private bool isBussy;
        public ICommand IsBusyCommand { get; set; }
        /// <summary>
        /// Booking id from the constructor. It filters the request and is passed on to the survey
        /// page.
        /// </summary>
        private string idReserva;

        /// <summary>
        /// A new Command is built on each get. A parameter that is not an ExperienciasModel becomes
        /// null and is then ignored by OnTapSelectedItem.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as ExperienciasModel;
                    OnTapSelectedItem(Item);
                });
            }
        }
        #endregion
        public MisReservasDDJJPageViewModel(string IdReserva)
        {
            idReserva = IdReserva;
            // Loading only starts when the view runs this command.
            IsBusyCommand = new Command(LoadExperiencia);
        }

        #region Cargamos lista experiencia

        /// <summary>
        /// The request is filtered by client, branch, member and booking, and the result is copied
        /// item by item into ListExperiencia.
        /// </summary>
        public async void LoadExperiencia()
        {
            try
            {
                IsBussy = true;

                // Replacing the collection before the request means that a refresh does not
                // duplicate earlier rows.
                ListExperiencia = new ObservableCollection<ExperienciasModel>();

                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();

                var ListExp = await _serviceClient.GetListAllWithParam<List<ExperienciasModel>>(Configuration.BaseUrl, "pnl/spapp/ws_ddjj_digital?client=" + User.Client + "&sede=" + User.Sede + "&socio=" + User.IdUser + "&reserva=" + idReserva);


                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;

                // An empty result leaves the list empty with no message; a null one says the view
                // could not load.
                if (ListExp != null && ListExp.Count > 0)
                {
                    foreach (var item in ListExp)
                    {
                        // Only the exact string "1" makes an item visible; "0", null or any other
                        // value hides it.
                        if (item.YaVoto == "1")
                        {
                            item.IsVisible = true;
                        }
                        else
                        {
                            item.IsVisible = false;
                        }

                        ListExperiencia.Add(item);
                    }
                }
                else if (ListExp == null)
                {
                    App.MessageError("No se pudo cargar la vista");
                }
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }
        #endregion

        #region itemClick
        private async void OnTapSelectedItem(ExperienciasModel SelectedItemExperiencia)
        {
            try
            {
                if (SelectedItemExperiencia != null)
                {
                    // Closes the side menu before the survey page is pushed.
                    App.MasterPageDetail.IsPresented = false;

                    // The survey page gets the tapped survey id and the booking id held here,
                    // which it sends back when it posts the answer.
                    await App.MasterPageDetail.Detail.Navigation.PushAsync(new MisReservasDDJJEncuestaPage(SelectedItemExperiencia.IdEncuesta,idReserva));

                }
            }
            catch (Exception)
            {

            }
        }

        #endregion
    }
}

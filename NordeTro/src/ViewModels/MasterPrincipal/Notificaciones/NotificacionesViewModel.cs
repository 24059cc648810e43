/*
 * Shows the member's notifications and opens the survey page for one of them. The constructor
 * starts location registration and a first load, both async void and not awaited, and
 * IsBusyCommand runs the load again. EncuestaCommand pushes MisNotificacionesEncuestaPage with the
 * item's Evento.
 */
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.MasterPrincipal;
using NordeTro.Views.Principal;
using NordeTro.Views.Principal.MisNotificaciones;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Notificaciones
{
    public class NotificacionesViewModel : BindableBase
    {
        #region Properties
        public ICommand IsBusyCommand { get; set; }
        public ObservableCollection<NotificacionesModel> ListNotificaciones
        {
            get { return listNotificaciones; }
            set { SetProperty(ref listNotificaciones, value); }
        }
        private ObservableCollection<NotificacionesModel> listNotificaciones;
        public bool IsBussy
        {
            get { return isBussy; }
            set { SetProperty(ref isBussy, value); }
        }
        private bool isBussy;

        #region Buttons
     
        /// <summary>
        /// Plain auto-property with no change notification. The loop overwrites it for each item,
        /// so it ends up reflecting the last item's Responde.
        /// </summary>
        public bool btnEncuestaIsEnabled { get; set; }

        #endregion
        #endregion

        public NotificacionesViewModel()
        {
            RegistrarUbicacion();
            LoadNotificaciones();

            IsBusyCommand = new Command(LoadNotificaciones);
        }
        #region Methods
        /// <summary>
        /// Passes "7" to GeoLocalizacion.Localizacion; exceptions from it are not caught here.
        /// </summary>
        private async void RegistrarUbicacion()
        {
            GeoLocalizacion geo = new GeoLocalizacion();
            await geo.Localizacion("7");

        }
        /// <summary>
        /// The request is filtered by client, branch and member, and each item is copied into
        /// ListNotificaciones.
        /// </summary>
        private async void LoadNotificaciones()
        {
            try
            {
                IsBussy = true;
                // Replacing the collection first means that a refresh does not duplicate rows.
                ListNotificaciones = new ObservableCollection<NotificacionesModel>();

                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();

                UsuarioModel User = db.GetUsuario();

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();

                
                var ListNotifi = await _serviceClient.GetListAllWithParam<List<NotificacionesModel>>(Configuration.BaseUrl, "pnl/spapp/ws_notificaciones?client=" +  User.Client + "&sede=" + User.Sede + "&socio=" + User.IdUser);


                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;

                if (ListNotifi != null && ListNotifi.Count > 0)
                {
                    foreach (var item in ListNotifi)
                    {
                        // With three items whose Responde is "1", "0", "1", the value goes true,
                        // false, true and stays true.
                        if (item.Responde == "1")
                        {
                            btnEncuestaIsEnabled = true;
                        }
                        else
                        {
                            btnEncuestaIsEnabled = false;
                        }

                        ListNotificaciones.Add(item);
                    }
                }
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
            }
        }
        #endregion
        #region MethodsCommands

        /// <summary>
        /// A null item makes the Evento read throw, and the empty catch swallows it. PushAsync is
        /// not awaited.
        /// </summary>
        private void EncuestaCommandExecuted(NotificacionesModel selectedNotificaciones)
        {
            try
            {
                App.MasterPageDetail.Detail.Navigation.PushAsync(new MisNotificacionesEncuestaPage(selectedNotificaciones.Evento));
            }
            catch (Exception)
            {

            }
        }
        #endregion

        #region CommandsEncuesta
        /// <summary>
        /// A new Command is built on each get; the setter discards any value assigned to it.
        /// </summary>
        public ICommand EncuestaCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as NotificacionesModel;
                    EncuestaCommandExecuted(Item);
                });
            }
            set
            {

            }
        }


        #endregion
    }
}

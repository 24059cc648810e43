/*
 * Loads the stored member's bookings from wsturnero_mis_reservas into ListhistorialReserva and
 * lets the page act on them. LoadReservas runs once from the constructor and again each time
 * IsBusyCommand runs; ItemClickCommand hands a tapped booking to OnTapSelectedReserva, which
 * cancels it on the server and reloads. EncuestaCommand and DDJJCommand push their pages onto
 * App.MasterPageDetail.Detail, which must already be set. Every request reads Client and IdUser
 * from the member stored in DbContext.
 */
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal.MisReservas;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.MisReservas
{
    /// <summary>
    /// The member's bookings. Tapping one cancels it after confirming; a booking's buttons open its
    /// rating or its health declaration.
    /// </summary>
    public class ReservasPageViewModel : Base.BindableBase
    {
        #region Properties
        /// <summary>
        /// Reloads the bookings with the same LoadReservas the constructor runs.
        /// </summary>
        public ICommand IsBusyCommand { get; set; }
        public ObservableCollection<HistorialReservaModel> ListhistorialReserva
        {
            get { return listhistorialReserva; }
            set { SetProperty(ref listhistorialReserva, value); }
        }
        private ObservableCollection<HistorialReservaModel> listhistorialReserva;
        public bool IsBussy
        {
            get { return isBussy; }
            set { SetProperty(ref isBussy, value); }
        }
        private bool isBussy;

        #region Buttons
        public bool btnEncuestaIsEnabled { get; set; }
        public bool btnDDJJIsEnabled { get; set; }
        public bool imgCancelarIsVisible { get; set; }
        #endregion
        #endregion

        public ReservasPageViewModel()
        {
            LoadReservas();
            IsBusyCommand = new Command(LoadReservas);
        }

        #region Methods
        private async void LoadReservas()
        {
            try
            {
                IsBussy = true;
                // A fresh collection replaces the old one before the request, so a failed or empty
                // reply leaves the list empty instead of showing the previous bookings.
                ListhistorialReserva = new ObservableCollection<HistorialReservaModel>();

                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                var ListReservas = await _serviceClient.GetListAllWithParam<List<HistorialReservaModel>>(Configuration.BaseUrl, "pnl/spapp/wsturnero_mis_reservas?client=" + User.Client + "&socio=" + User.IdUser);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // The busy flag drops as soon as the reply arrives, before the list is filled.
                IsBussy = false;

                if (ListReservas != null)
                {
                    // Survey button needs Hab_encuesta "1" and YaCalifico anything but "1": "1"
                    // with "0" gives true, "1" with "1" gives false.
                    foreach (var item in ListReservas)
                    {
                        // Page-wide flags, overwritten on each pass like the notifications' one:
                        // after the loop they follow the last booking.
                        btnEncuestaIsEnabled = item.Hab_encuesta == "1" && item.YaCalifico != "1";
                        // DDJJ_digital "1" enables the declaration button; any other value, null
                        // included, disables it.
                        btnDDJJIsEnabled = item.DDJJ_digital == "1";
                        // Estado "1" shows the cancel image; every other value hides it.
                        imgCancelarIsVisible = item.Estado == "1";

                        ListhistorialReserva.Add(item);
                    }
                }
                else
                {
                    // Only a null reply shows this; an empty list leaves the view empty without a
                    // message.
                    App.MessageError("No se pudo cargar la vista");
                }
            }
            catch (Exception)
            {
                // Also reached when no member is stored, since User.Client then throws; dialog and
                // busy flag are reset so the page does not stay in its loading state.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }

        /// <summary>
        /// Asks before cancelling; declining sends nothing. The list is reloaded after the answer.
        /// </summary>
        private async void OnTapSelectedReserva(HistorialReservaModel SelectedReserva)
        {
            try
            {
                if (SelectedReserva != null)
                {
                    // The prompt quotes DescripcionConcepto and Fecha so the member sees which
                    // booking is meant.
                    bool answer = await Application.Current.MainPage.DisplayAlert("Mis Reservas", "Desea cancelar la reserva de " + SelectedReserva.DescripcionConcepto + " del " + SelectedReserva.Fecha + "?", "Confirmar", "Cancelar");
                    if (answer)
                    {
                        ServiceClient _serviceClient = new ServiceClient();
                        DbContext db = new DbContext();
                        UsuarioModel User = db.GetUsuario();

                        DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                        // Both the class Id and the booking IdReserva are sent; status 200 shows
                        // Mensaje as success, any other status shows it as an error.
                        var response = await _serviceClient.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, "pnl/spapp/wsturnero_mis_reservas_cancelar?client=" + User.Client + "&socio=" + User.IdUser + "&id=" + SelectedReserva.Id + "&idReserva=" + SelectedReserva.IdReserva);
                        DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                        if (response == null)
                        {
                            App.MessageError("Verifique su conexion a internet");
                        }
                        else if (response.StatusCode == 200)
                        {
                            App.MessageSuccess(response.Mensaje);
                        }
                        else
                        {
                            App.MessageError(response.Mensaje);
                        }
                        // Runs after every answered request, error or not, so the list matches the
                        // server; LoadReservas is async void, so this returns before the reload
                        // ends.
                        LoadReservas();
                    }
                }
            }
            catch (Exception)
            {
                // Only the dialog is hidden here; no message is shown.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Each read builds a new Command; an item that is not a HistorialReservaModel becomes
        /// null, which OnTapSelectedReserva ignores.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as HistorialReservaModel;
                    OnTapSelectedReserva(Item);
                });
            }
        }

        public ICommand EncuestaCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as HistorialReservaModel;
                    if (Item != null)
                    {
                        // The survey page gets the class Id, the booking IdReserva and the class
                        // name.
                        App.MasterPageDetail.Detail.Navigation.PushAsync(new MisReservasEncuestaPage(Item.Id, Item.IdReserva, Item.DescripcionConcepto));
                    }
                });
            }
        }

        public ICommand DDJJCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as HistorialReservaModel;
                    if (Item != null)
                    {
                        // The declaration page needs only the booking's IdReserva.
                        App.MasterPageDetail.Detail.Navigation.PushAsync(new MisReservasDDJJPage(Item.IdReserva));
                    }
                });
            }
        }
        #endregion
    }
}

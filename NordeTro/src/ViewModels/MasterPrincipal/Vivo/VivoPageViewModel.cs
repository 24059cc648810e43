/*
 * A view model lists the live classes for one date at one site and lets the user join one. Setting
 * Date, or running IsBusyCommand, calls LoadTurnos, which reads the user from the local DbContext
 * and asks the server for that day's classes into ListReservas. Tapping a class goes through
 * ItemClickCommand to OnTapSelectedReserva, which checks that joining is allowed, asks for
 * confirmation, books the class, and then opens the class's channel. Both paths rebuild the shared
 * fecha field from Date before they call the server.
 */
using NordeTro.Dependency;
using NordeTro.DbLocal;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal.Vivo;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;


namespace NordeTro.ViewModels.MasterPrincipal.Vivo
{
    public class VivoPageViewModel : BindableBase
    {
        /// <summary>
        /// Holds the date as year-month-day text in the format yyyy-MM-dd. Each load and each tap
        /// overwrites it from Date, so it always matches the last request sent.
        /// </summary>
        public string fecha;
        public DateTime Date
        {
            get { return _date; }
            // The setter assigns the value directly instead of calling SetProperty, so no change
            // notification is raised. Every assignment starts a new load, even when the same day
            // is set again.
            set
            {
                _date= value;
                LoadTurnos();
            }
        }
        public DateTime StartDate { get; set; }
        private string sede;
        private DateTime _date;
        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set
            {
                SetProperty(ref isBusy, value);
            }
        }
        private ObservableCollection<ReservaTurnosModel> listReservas;
        public ObservableCollection<ReservaTurnosModel> ListReservas
        {
            get { return listReservas; }
            set
            {
                SetProperty(ref listReservas, value);
            }
        }

        /// <summary>
        /// Sede is only stored here and sent as the sede parameter of the list request. The
        /// constructor loads nothing, so the list stays null until Date is set or IsBusyCommand
        /// runs.
        /// </summary>
        public VivoPageViewModel(string Sede)
        {
            sede = Sede;
            StartDate = DateTime.Now;
            // Runs the same load for whatever Date currently holds.
            IsBusyCommand = new Command(LoadTurnos);
        }
        public ICommand IsBusyCommand { get; set; }
        public ICommand ItemClickCommand
        {
            get
            {
                // Each read of the property creates a new Command. A tapped item that is not a
                // ReservaTurnosModel becomes null, and OnTapSelectedReserva ignores null.
                return new Command((item) =>
                {
                    var element = item as ReservaTurnosModel;
                    OnTapSelectedReserva(element);
                });
            }
        }
        /// <summary>
        /// Because the method is async void, callers cannot await it. Every exception is caught
        /// below and shown as a message instead of being thrown.
        /// </summary>
        async void LoadTurnos()
        {
            try
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                IsBusy = true;
               
                // A fresh collection replaces the bound one, so the view drops the previous day's
                // classes even if the request fails. This load fills only its own collection, so
                // an earlier day's load that ends later adds nothing to the one shown.
                var lista = ListReservas = new ObservableCollection<ReservaTurnosModel>();
                ServiceClient ServiceClient = new ServiceClient();
                DbContext dbContext = new DbContext();
                // The stored user supplies the client and socio values. If GetUsuario returns
                // null, reading user.Client throws, and the catch block shows the load error.
                var user = dbContext.GetUsuario();
                fecha = Date.Date.ToString("yyyy-MM-dd");
                var responde = await ServiceClient.GetListAllWithParam<List<ReservaTurnosModel>>(Configuration.BaseUrl, "pnl/spapp/wsturnero_socio_x_fecha?client=" + user.Client + "&sede=" + sede + "&socio=" + user.IdUser + "&fecha=" + fecha + "&vivo=1");
                // The dialog is hidden once the reply arrives, before the collection is filled.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // A null reply shows the no-classes message. An empty list leaves the collection
                // empty and shows no message.
                if (responde != null)
                {
                    if (responde.Count > 0)
                    {
                        foreach (var element in responde)
                        {
                            lista.Add(element);
                        }
                    }
                }
                else
                {
                    App.MessageError("No existen clases en vivo");
                }
                // Busy is cleared on the success path and, in the catch block, on failure.
                IsBusy = false;
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }
        /// <summary>
        /// The steps run in order: an availability check, a confirmation dialog, then a booking
        /// request sent with tipo_reserva=0. The class is opened only after the server returns
        /// status 200 for that booking.
        /// </summary>
        async void OnTapSelectedReserva(ReservaTurnosModel SelectedReserva)
        {
            try
            {
                if (SelectedReserva != null)
                {
                    ServiceClient ServiceClient = new ServiceClient();
                    DbContext dbContext = new DbContext();
                    var user = dbContext.GetUsuario();
                    fecha = Date.Date.ToString("yyyy-MM-dd");
                    var vivo = await ServiceClient.GetListAllWithParam<VivoModel>(Configuration.BaseUrl, "pnl/spapp/wsenvivo_x_fecha?client=" + user.Client + "&socio=" + user.IdUser + "&id=" + SelectedReserva.Id + "&fecha=" + fecha);
                    // Only "1" allows joining; any other value shows the server's message and
                    // nothing is booked. No reply at all is reported as a connection problem.
                    if (vivo?.Habilita == "1")
                    {
                        var result = await Application.Current.MainPage.DisplayAlert("Clases en Vivo", vivo.Mensaje, "Confirmar", "Cancelar");
                        if (result)
                        {
                            ResponseMessage response = await ServiceClient.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, "pnl/spapp/wsturnero_reserva_x_fecha?client=" + user.Client + "&id=" + SelectedReserva.Id + "&socio=" + user.IdUser + "&fecha=" + fecha + "&tipo_reserva=0");
                            if (response?.StatusCode == 200)
                            {
                                // When Canal_Youtube is "1", the method closes the master menu and
                                // pushes PopupVivo inside the app. Otherwise a non-empty Canal is
                                // opened outside the app. An empty Canal does nothing after the
                                // class is booked.
                                if (SelectedReserva.Canal_Youtube == "1")
                                {
                                    App.MasterPageDetail.IsPresented = false;
                                    await App.MasterPageDetail.Detail.Navigation.PushAsync(new PopupVivo(SelectedReserva));
                                }
                                else if (SelectedReserva.Canal != "")
                                {
                                    Device.OpenUri(new Uri(SelectedReserva.Canal));
                                }
                            }
                            else
                            {
                                // Shows the server's message when the booking fails. If there is
                                // no reply, it shows the connection hint instead.
                                App.MessageError(response?.Mensaje ?? "Verifique su conexion a internet");
                            }
                        }
                    }
                    else
                    {
                        App.MessageError(vivo?.Mensaje ?? "Verifique su conexion a internet");
                    }
                }
            }
            catch (Exception)
            {
                // Reached, for example, by a channel that is missing or is not an address.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                App.MessageError("No se pudo abrir la clase en vivo");
            }
        }
    }

    /// <summary>
    /// Maps the JSON fields status_code and mensaje. A reply without status_code deserializes
    /// StatusCode as 0, and the booking step treats that as a failure.
    /// </summary>
    public class ResponseMessage
    {
        [JsonProperty("status_code")]
        public int StatusCode { get; set; }
        [JsonProperty("mensaje")]
        public string Mensaje { get; set; }
    }
}

/*
 * Technical-support request form. It loads the sedes into a picker list, then checks name, email,
 * phone and picker in that order. The first missing field gets its Is* flag set, so the view can
 * mark it. Once all are filled, it sends them as a query string to the assistance endpoint and
 * returns to LoginPage on status 200. Cancel goes straight back to LoginPage.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Windows.Input;
using Newtonsoft.Json;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using ResponseMessage = NordeTro.Models.ResponseModel;
using NordeTro.Services;
using NordeTro.Views.Session;
using NordeTro.ViewModels.Base;
using Xamarin.Forms;
using ZXing;

namespace NordeTro.ViewModels.Session
{
    public class AsistenciaPageViewModel : BindableBase
    {
        bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        public string _titulo;
        public string Titulo
        {
            get { return _titulo; }
            set { SetProperty(ref _titulo, value); }
        }

        /// <summary>
        /// The setter raises no change notification and items go into a plain List, so LoadSedes
        /// raises the notification itself after filling it.
        /// </summary>
        public List<PickerCustom> ListaPicker { get; set; }

        private string nombre;
        public string Nombre
        {
            get { return nombre; }
            set { SetProperty(ref nombre, value); }
        }

        private string email;
        public string Email
        {
            get { return email; }
            set { SetProperty(ref email, value); }
        }

        private string telefono;
        public string Telefono
        {
            get { return telefono; }
            set { SetProperty(ref telefono, value); }
        }

        /// <summary>
        /// After each send attempt, EnviarCommandExecuted leaves at most one of IsNombre, IsEmail,
        /// IsTelefono and IsPicker true: the first missing field in order.
        /// </summary>
        private bool isNombre;
        public bool IsNombre
        {
            get { return isNombre; }
            set { SetProperty(ref isNombre, value); }
        }

        private bool isEmail;
        public bool IsEmail
        {
            get { return isEmail; }
            set { SetProperty(ref isEmail, value); }
        }

        private bool isTelefono;
        public bool IsTelefono
        {
            get { return isTelefono; }
            set { SetProperty(ref isTelefono, value); }
        }

        private bool isPicker;
        public bool IsPicker
        {
            get { return isPicker; }
            set { SetProperty(ref isPicker, value); }
        }

        private PickerCustom _selectedPicker;
        public PickerCustom SelectedPicker
        {
            get { return _selectedPicker; }
            set { SetProperty(ref _selectedPicker, value); }
        }

        /// <summary>
        /// LoadSedes is async void and not awaited, so the constructor returns before ListaPicker
        /// is filled. The commands are assigned right after it starts.
        /// </summary>
        public AsistenciaPageViewModel()
        {
            // Starts with every flag cleared so no field is marked missing before the first send.
            IsNombre = false;
            IsEmail = false;
            IsTelefono = false;
            IsPicker = false;
            LoadSedes();
            EnviarCommand = new Command(EnviarCommandExecuted);
            CancelarCommand = new Command(CancelarCommandExecuted);
        }

        private async void LoadSedes()
        {
            try
            {
                IsBusy = true;
                ServiceClient client = new ServiceClient();
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();

                // Uses a fixed client value rather than a stored user, so the list loads without
                // anyone being logged in.
                var sedes = await client.GetListAllWithParam<List<SedesTurnosModel>>(Configuration.BaseUrl, "pnl/spapp/wsturnero_sedes?client=SUPPORT_CLIENT_ID_PLACEHOLDER");

                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                // The list is rebuilt only after the response arrives; a null or empty response
                // leaves it empty.
                ListaPicker = new List<PickerCustom>();
                if (sedes != null)
                {
                    if (sedes.Count > 0)
                    {
                        foreach (var d in sedes)
                        {
                            // Sede must be numeric text: "12" gives Key 12. A non-numeric value
                            // makes int.Parse throw, which jumps to the catch. The list is then
                            // left partly filled, and the notification below is never raised.
                            ListaPicker.Add(new PickerCustom() { Key = int.Parse(d.Sede), Value = d.Sede_nombre });
                        }
                    }
                }
                // Needed for the picker to see the new items, since neither the property setter
                // nor List<T> notifies.
                OnPropertyChanged("ListaPicker");
            }
            catch (Exception)
            {
                // Hides the dialog again in case the failure came before the normal hide; unlike
                // the other loaders, no message is shown here.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
            }
        }

        public ICommand EnviarCommand { get; set; }
        public ICommand CancelarCommand { get; set; }

        async void EnviarCommandExecuted()
        {
            // Checks nest in a fixed order, so only the first gap is flagged. With Nombre "Ana"
            // and Email empty, IsEmail becomes true and the other three false, whatever Telefono
            // holds.
            if (!string.IsNullOrEmpty(Nombre))
            {
                if (!string.IsNullOrEmpty(Email))
                {
                    if (!string.IsNullOrEmpty(Telefono))
                    {
                        if (SelectedPicker != null)
                        {

                            ServiceClient service = new ServiceClient();
                            // Clears every flag once all fields are present, so stale markers
                            // disappear before the request.
                            IsNombre = false;
                            IsEmail = false;
                            IsTelefono = false;
                            IsPicker = false;
                            DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                            // Text values are escaped so spaces and accents survive the query
                            // string; "Ana María" becomes "Ana%20Mar%C3%ADa". Key is an int and
                            // goes in as is. A null picker Value is sent as empty.
                            string url = string.Format("pnl/spapp/ws_asistencia_tecnica?" +
                                "client=SUPPORT_CLIENT_ID_PLACEHOLDER&" +
                                "nombre={0}&" +
                                "email={1}&" +
                                "telefono={2}&" +
                                "sede={3}&sede_nombre={4}",
                                Uri.EscapeDataString(Nombre),
                                Uri.EscapeDataString(Email),
                                Uri.EscapeDataString(Telefono),
                                SelectedPicker.Key,
                                Uri.EscapeDataString(SelectedPicker.Value ?? string.Empty));

                            var response = await service.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, url);
                            DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                            if (response != null)
                            {
                                // Here StatusCode is compared as a number. Any other code shows
                                // the server's Mensaje and keeps the form open.
                                if (response.StatusCode == 200)
                                {
                                    // The alert is awaited, so the login page replaces this one
                                    // only after the user dismisses it.
                                    await Application.Current.MainPage.DisplayAlert("NordeTro", response.Mensaje, "Aceptar");
                                    Application.Current.MainPage = new LoginPage();
                                }
                                else
                                {
                                    App.MessageError(response.Mensaje);
                                }
                            }
                            else
                            {
                                // A null response is reported as a connection problem.
                                App.MessageError("Verifique su conexion a internet");
                            }
                        }
                        else
                        {
                            IsNombre = false;
                            IsEmail = false;
                            IsTelefono = false;
                            IsPicker = true;
                        }
                    }
                    else
                    {
                        IsNombre = false;
                        IsEmail = false;
                        IsTelefono = true;
                        IsPicker = false;
                    }
                }
                else
                {
                    IsNombre = false;
                    IsEmail = true;
                    IsTelefono = false;
                    IsPicker = false;
                }
            }
            else
            {
                IsNombre = true;
                IsEmail = false;
                IsTelefono = false;
                IsPicker = false;
            }
        }

        void CancelarCommandExecuted()
        {
            Application.Current.MainPage = new LoginPage();
        }
    }
}

/*
 * Backs the contact form. The constructor starts loading the organization's areas into
 * ListaPicker. EnviarCommand checks for a comment and then for a chosen area, raising IsMotivo or
 * IsPicker to flag what is missing, and then sends both as query parameters. The current user's
 * client and id are read from the local database on each request, and the server's reply message
 * is shown in an alert.
 */
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using ResponseMessage = NordeTro.Models.ResponseModel;
using NordeTro.Services;
using NordeTro.Views.Principal;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Contacto
{
    public class ContactoPageViewModel : Base.BindableBase
    {
        bool isBusy;
        public bool IsBusy
        {
            get => isBusy;
            set
            {
                SetProperty(ref isBusy, value);
            }
        }

        public string _titulo;
        public string Titulo
        {
            get => _titulo;
            set
            {
                SetProperty(ref _titulo, value);
            }

        }

        /// <summary>
        /// Plain auto-property with no notification; LoadAreas raises PropertyChanged for it by
        /// hand after filling it.
        /// </summary>
        public List<PickerCustom> ListaPicker { get; set; }

        private string motivo;
        public string Motivo
        {
            get { return motivo; }
            set { SetProperty(ref motivo, value); }
        }

        /// <summary>
        /// True flags a missing comment; EnviarCommandExecuted sets it and IsPicker together so at
        /// most one is true.
        /// </summary>
        private bool isMotivo;
        public bool IsMotivo
        {
            get { return isMotivo; }
            set { SetProperty(ref isMotivo, value); }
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
        /// LoadAreas is async void and not awaited, so the constructor returns and EnviarCommand is
        /// assigned while areas are still loading.
        /// </summary>
        public ContactoPageViewModel()
        {
            IsMotivo = false;
            IsPicker = false;
            LoadAreas();
            EnviarCommand = new Command(EnviarCommandExecuted);
        }

        async void LoadAreas()
        {
            try
            {
                IsBusy = true;
                ServiceClient client = new ServiceClient();
                NordeTro.DbLocal.DbContext dbContext = new NordeTro.DbLocal.DbContext();
                UsuarioModel usuario = dbContext.GetUsuario();
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                // A null result here stands for any failure inside ServiceClient.
                List<ContactoModel> areas = await client.GetListAllWithParam<List<ContactoModel>>(Configuration.BaseUrl, 
                    $"pnl/spapp/ws_areas_organizacion?client={usuario.Client}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;

                // Replaced only after the request returns, so until then ListaPicker is null.
                ListaPicker = new List<PickerCustom>();
                // A null result and an empty list both leave an empty picker.
                if (areas != null && areas.Count > 0)
                {
                    foreach (var item in areas)
                    {
                        PickerCustom pick = new PickerCustom();
                        // int.Parse throws on a non-numeric Id, sending control to the catch
                        // below.
                        pick.Key = int.Parse(item.Id);
                        pick.Value = item.Sector;
                        ListaPicker.Add(pick);
                    }
                }
                // Raised once after the loop, so the view sees the finished list rather than each
                // addition.
                OnPropertyChanged(nameof(ListaPicker));
            }
            catch (Exception)
            {
                // Hides the dialog again because the exception may occur after the show call but
                // before the hide in the try.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
            }
        }

        #region COMMAND
        public ICommand EnviarCommand { get; set; }

        /// <summary>
        /// The comment is checked before the area. For example, with no comment and no area, only
        /// IsMotivo turns true.
        /// </summary>
        async void EnviarCommandExecuted()
        {
            if (!string.IsNullOrEmpty(Motivo))
            {
                if (SelectedPicker != null)
                {
                    ServiceClient client = new ServiceClient();
                    NordeTro.DbLocal.DbContext dbContex = new NordeTro.DbLocal.DbContext();
                    UsuarioModel usuario = dbContex.GetUsuario();
                    // Both flags are cleared before sending, so an earlier error no longer shows
                    // once input is complete.
                    IsMotivo = false;
                    IsPicker = false;
                    DependencyService.Get<IProgressDialog>().ProgressDialogShow();

                    // The area name and the comment are escaped with Uri.EscapeDataString so
                    // spaces, '&' or '=' in them cannot split the query.
                    string WHERE = $"pnl/spapp/ws_asistencia_menu?client={usuario.Client}&socio={usuario.IdUser}&sector={SelectedPicker.Key}&sector_nombre={Uri.EscapeDataString(SelectedPicker.Value ?? string.Empty)}&comentarios={Uri.EscapeDataString(Motivo)}";

                    // The query uses the numeric Key as sector and the escaped Value as
                    // sector_nombre.
                    ResponseMessage response = await client.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, WHERE);
                    DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                    if (response != null)
                    {
                        // This compares the status code the server puts in the body. A non-null
                        // response already means the HTTP status was 200.
                        if (response.StatusCode == 200)
                        {
                            await Application.Current.MainPage.DisplayAlert("NordeTro", response.Mensaje, "Aceptar");
                        }
                        else
                        {
                            App.MessageError(response.Mensaje);
                        }
                    }
                    else
                    {
                        // Any null from ServiceClient lands here, including non-200 replies and
                        // unreadable bodies as well as lost connectivity.
                        App.MessageError("Verifique su conexion a internet");
                    }
                }
                else
                {
                    // Reached with a comment but no area chosen.
                    IsPicker = true;
                    IsMotivo = false;
                }
            }
            else
            {
                IsMotivo = true;
                IsPicker = false;
            }

        }

        #endregion

    }
}

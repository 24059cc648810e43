/*
 * Loads the answer options for one survey attached to a booking's digital declaration, then posts
 * the chosen answer with an optional comment. The constructor stores the survey and booking ids
 * and starts LoadPicker without awaiting it, so the options arrive after the object is built.
 * LoadPicker fills ListaPicker and Titulo from the survey-answers service. EncuestaCommandExecuted
 * reads SelectedPicker and Comentario, which the view binds, sends them with both ids, and on a
 * 200 status pops the page. Both methods show the platform progress dialog around their request
 * and hide it again on success or exception.
 */
using Newtonsoft.Json;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.MasterPrincipal.Notificaciones;
using NordeTro.Views.MasterPrincipal;
using NordeTro.Views.Principal.MisReservas;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.MisReservas
{
    public class MisReservasDDJJEncuestaPageViewModel : Base.BindableBase
    {

        #region Properties
        /// <summary>
        /// Survey id from the constructor; it goes into both the options request and the answer
        /// request.
        /// </summary>
        private string iDEncuesta;
        /// <summary>
        /// Booking id from the constructor; only the answer request uses it, as the reserva
        /// parameter.
        /// </summary>
        private string idReservas;

        public Picker Respuesta { get; set; }

        public bool btnValorarIsEnabled { get; set; } = true;

        public string Titulo
        {
            get { return _titulo; }
            set { SetProperty(ref _titulo, value); }
        }
        public string _titulo;

        public string Comentario
        {
            get { return comentario; }
            set { SetProperty(ref comentario, value); }
        }
        private string comentario;
        public bool IsBussy
        {
            get { return isBussy; }
            set { SetProperty(ref isBussy, value); }
        }
        private bool isBussy;
        /// <summary>
        /// Plain auto-property with no change notification, so LoadPicker raises PropertyChanged
        /// for it by hand after filling the list.
        /// </summary>
        public List<PickerCustom> ListaPicker { get; set; }

        public DetailTurnosModel Detail
        {
            get { return detail; }
            set { SetProperty(ref detail, value); }
        }
        private DetailTurnosModel detail;

        //--- Visibilidad
        public bool IsEnabled
        {
            get { return isEnabled; }
            set { SetProperty(ref isEnabled, value); }
        }
        private bool isEnabled;
        //--- Visibilidad

        public PickerCustom SelectedPicker
        {
            get { return _selectedPicker; }
            set { SetProperty(ref _selectedPicker, value); }
        }
        private PickerCustom _selectedPicker;

        #endregion

        /// <summary>
        /// LoadPicker is async void, so it returns at its first await and EncuestaCommand is
        /// assigned before the options have loaded.
        /// </summary>
        public MisReservasDDJJEncuestaPageViewModel(string IdEncuesta, string IdReservas)
        {
            iDEncuesta = IdEncuesta;
            idReservas = IdReservas;
            LoadPicker();

            EncuestaCommand = new Command(EncuestaCommandExecuted);

        }

        #region Methods

        /// <summary>
        /// Each option's Idrespuesta becomes the picker Key and Respuesta its Value, and that Key
        /// is the value later posted as respuesta.
        /// </summary>
        private async void LoadPicker()
        {
            try
            {
                IsBussy = true;

                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();


                // The client and survey id are joined into the query without escaping.
                var ListEncuesta = await _serviceClient.GetListAllWithParam<List<ExperienciasEncuestaModel>>(Configuration.BaseUrl, "pnl/spapp/ws_encuestas_respuestas?client=" + User.Client + "&encuesta=" + iDEncuesta);

                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;



                // A new list is built on each load, so options from an earlier load are not kept.
                ListaPicker = new List<PickerCustom>();

                if (ListEncuesta != null && ListEncuesta.Count > 0)
                {
                    foreach (var item in ListEncuesta)
                    {
                        // Titulo is overwritten on each item, so the last item's title is the one
                        // shown.
                        Titulo = item.Titulo;
                        // A non-numeric Idrespuesta throws. The catch then skips
                        // OnPropertyChanged and says the view could not load.
                        ListaPicker.Add(new PickerCustom
                        {
                            Key = int.Parse(item.Idrespuesta),
                            Value = item.Respuesta
                        });
                    }
                }
                else if (ListEncuesta == null)
                {
                    // An empty list shows no message and leaves the picker empty; only a null
                    // reply is reported.
                    App.MessageError("No se pudo cargar la vista");
                }
                OnPropertyChanged("ListaPicker");
            }
            catch (Exception)
            {
                // Hides the dialog that the try block may have left open, then reports the
                // failure.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }
        #endregion

        #region CMD Valorar
        public ICommand EncuestaCommand { get; set; }


        #region MethodsCMD

        /// <summary>
        /// Runs when the view invokes EncuestaCommand. It checks for a selection, posts the answer
        /// and leaves the page on success.
        /// </summary>
        private async void EncuestaCommandExecuted()
        {
            try
            {
                // Without a selection no request is made and the user is told to choose an option.
                if (_selectedPicker == null)
                {
                    App.MessageError("Debe seleccionar una opción");
                    return;
                }
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();

                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                ServiceClient _serviceClient = new ServiceClient();

                // Unlike the automatic survey, no member id or token is sent; the booking
                // identifies the declaration.
                var Respond = await _serviceClient.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, string.Format("pnl/spapp/ws_ddjj_digital_valoraciones?client={0}&reserva={1}&encuesta={2}&respuesta={3}&comentarios={4}", User.Client, idReservas, iDEncuesta, _selectedPicker.Key, Uri.EscapeDataString(comentario ?? string.Empty)));

                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // No reply at all is reported as a connection problem.
                if (Respond?.StatusCode == 200)
                {
                 

                    // On success the page is popped without awaiting, and no success message is
                    // shown here.
                    App.MasterPageDetail.Detail.Navigation.PopAsync();
                }
                else
                {
                    App.MessageError(Respond?.Mensaje ?? "Verifique su conexion a internet");
                }

            }
            catch (Exception)
            {
                // An exception only hides the dialog; no message is shown and the page stays open.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
            }
        }


        #endregion
        #endregion


    }
}

/*
 * Loads the exercises of one on-demand class and opens a viewer page for the exercise that is
 * tapped. The constructor stores the class id, starts GetEntrenamiento without awaiting it and
 * binds IsBusyCommand to run it again. Each item gets ImageConvert from its Photo before it is
 * listed. A tapped item opens OnDemandGifPage when its Link ends in ".gif" and OnDemandEjercicios
 * otherwise.
 */
using Newtonsoft.Json;
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.Views;
using NordeTro.Views.Principal.OnDemand;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Principal;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.OnDemand
{
    public class ListaClasesPageViewModel : Base.BindableBase
    {
        #region Properties
        /// <summary>
        /// Class id from the constructor, sent as the clase parameter.
        /// </summary>
        private string _idClase;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        private bool isBusy;
        #endregion

        public ListaClasesPageViewModel(string idClase)
        {
            _idClase = idClase;
            GetEntrenamiento();

            IsBusyCommand = new Command(GetEntrenamiento);
        }
        #region Propertyes
        public System.Windows.Input.ICommand IsBusyCommand { get; set; }
      
        public ObservableCollection<ListaClasesModel> ListEjercicios
        {
            get { return listEjercicios; }
            set { SetProperty(ref listEjercicios, value); }
        }
        private ObservableCollection<ListaClasesModel> listEjercicios;

        public System.Windows.Input.ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as ListaClasesModel;
                    OnSelectedEjercicios(Item);
                });
            }
        }
     

        #endregion
        #region Methods
        /// <summary>
        /// Reports a null reply with "Intentelo mas tarde" and an empty list with "No hay datos";
        /// any exception, including one from image conversion, gives the first message.
        /// </summary>
        private async void GetEntrenamiento()
        {
            try
            {
                IsBusy = true;
                // Assigning a new collection replaces the bound list through SetProperty.
                ListEjercicios = new ObservableCollection<ListaClasesModel>();

                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                // Client, member and class id are concatenated without escaping.
                var URL = "pnl/spapp/ws_ondemand_detalle?client=" + User.Client + "&socio=" + User.IdUser + "&clase=" + _idClase;

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                var Entrenamiento = await _serviceClient.GetListAllWithParam<List<ListaClasesModel>>(Configuration.BaseUrl, URL);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                if (Entrenamiento != null)
                {
                    if (Entrenamiento.Count > 0)
                    {
                        foreach (var Item in Entrenamiento)
                        {
                            // Each Photo is converted before the item is added, so a conversion
                            // failure stops the loop and leaves a partial list.
                            Item.ImageConvert = ImageConvert.ConvertToBase(Item.Photo);

                            ListEjercicios.Add(Item);
                        }

                     }
                    else
                    {
                        App.MessageError("No hay datos");
                    }
                }
                else
                {
                    App.MessageError("Intentelo mas tarde");
                }

                // Cleared only after the loop ends; the catch block clears it when an exception
                // occurs.
                IsBusy = false;
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("Intentelo mas tarde");
            }
        }
        /// <summary>
        /// Items with a null or empty Link do nothing when tapped.
        /// </summary>
        private void OnSelectedEjercicios(ListaClasesModel SelectedEjercicios)
        {
            try
            {
                if (SelectedEjercicios != null)
                {
                    
                    if (!string.IsNullOrEmpty(SelectedEjercicios.Link))
                    {
                        string extension = String.Empty;
                        // Path.GetExtension keeps the leading dot. The query string is left out and
                        // the case ignored, so "a.GIF?v=2" opens the GIF page too.
                        string[] format = new string[] { ".gif"};

                        // Split always yields at least one element. For "clase.mp4" the extension
                        // is ".mp4", which leads to OnDemandEjercicios, and a link with no
                        // extension gives an empty string, which leads there too.
                        extension = Path.GetExtension(SelectedEjercicios.Link.Split('?')[0]).ToLowerInvariant();

                        if (format.Contains(extension))
                        {
                            // The side menu is closed before each push.
                            App.MasterPageDetail.IsPresented = false;

                            // The push is animated and not awaited, so any error it raises later
                            // does not reach this catch.
                            App.MasterPageDetail.Detail.Navigation.PushAsync(new OnDemandGifPage(SelectedEjercicios), true);
                        }
                        else
                        {
                            App.MasterPageDetail.IsPresented = false;

                            App.MasterPageDetail.Detail.Navigation.PushAsync(new OnDemandEjercicios(SelectedEjercicios), true);
                        }
                    }

                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
    }

}

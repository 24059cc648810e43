/*
 * Lists the on-demand class types for the user's client and opens the exercise list of the type
 * that is tapped. The constructor starts LoadClases without awaiting it and binds IsBusyCommand to
 * run it again. LoadClases also publishes the stored user, with its on-demand logo converted,
 * through User. A tap pushes ListaClasesPage with the item's Id.
 */
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views;
using NordeTro.Views.MasterPrincipal;
using NordeTro.Views.Principal;
using NordeTro.Views.Principal.OnDemand;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.OnDemand
{
    public class TipoClasesPageViewModel : BindableBase
    {
        #region Properties
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        private bool isBusy;
        public ICommand IsBusyCommand { get; set; }

        public ObservableCollection<OnDemandClasesModel> ListReservas
        {
            get { return listReservas; }
            set { SetProperty(ref listReservas, value); }
        }
        private ObservableCollection<OnDemandClasesModel> listReservas;

        public UsuarioModel User
        {
            get { return user; }
            set { SetProperty(ref user, value); }
        }
        private UsuarioModel user;
        /// <summary>
        /// Backing field for Position. Its setter raises a change on every assignment, without
        /// going through SetProperty.
        /// </summary>
        private int _position;

        public int Position
        {
            get { return _position; }
            set { _position = value; OnPropertyChanged("Position"); }
        }

        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as OnDemandClasesModel;
                    OnTapSelectedClase(Item);
                });
            }
        }
        #endregion

        public TipoClasesPageViewModel()
        {
            LoadClases();

            IsBusyCommand = new Command(LoadClases);
        }

        #region Methods
        private async void LoadClases()
        {
            try
            {
                IsBusy = true;

                // A new collection on each load, so a refresh does not duplicate classes.
                ListReservas = new ObservableCollection<OnDemandClasesModel>();

                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();

                // The user stored locally; its on-demand logo is converted for the page header.
                User = db.GetUsuario();
                User.ImageLogoConvert = ImageConvert.ConvertToBase(User.OnDemandLogo);

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                // Only the client filters this request; the member and branch are not sent.
                var clases  = await _serviceClient.GetListAllWithParam<List<OnDemandClasesModel>>(Configuration.BaseUrl, "pnl/spapp/ws_ondemand_clases?client=" + User.Client);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();


                // An empty list gives no message; only a null reply is reported.
                if (clases != null)
                {

                    if (clases.Count > 0)
                    {
                        foreach (var item in clases)
                        {
                            item.ImageConvert = ImageConvert.ConvertToBase(item.Photo);
                   
                            ListReservas.Add(item);
                        }
                    }
                }
                else
                {
                   App.MessageError("No se pudo cargar la vista");
                }

                // Cleared only after all images are converted and added.
                IsBusy = false;
            }
            catch (Exception)
            {
                // If the request or the image conversion throws, this keeps the progress dialog
                // from staying on screen and says the view could not load.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }

        /// <summary>
        /// Closes the side menu and pushes the exercise list for the tapped class's Id without
        /// awaiting. A null item does nothing.
        /// </summary>
        private void OnTapSelectedClase(OnDemandClasesModel SelectedClase)
        {
            try
            {
                if (SelectedClase != null)
                {
                    App.MasterPageDetail.IsPresented = false;

                    App.MasterPageDetail.Detail.Navigation.PushAsync(new ListaClasesPage(SelectedClase.Id));
                }

            }
            catch (Exception)
            {

            }
        }
        #endregion
    }
}

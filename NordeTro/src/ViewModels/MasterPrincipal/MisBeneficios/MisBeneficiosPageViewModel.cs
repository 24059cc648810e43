/*
 * Drives the benefits home screen: it loads benefit items for the member's client, branch and user
 * id, decodes each item's image and shows them in a bindable collection. Tapping an item reloads
 * the list and opens the item's link in the system browser. A separate command opens the
 * credential page. The page title is read once, at construction, from the app name saved in the
 * local user.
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
using NordeTro.Views.Principal.MisBeneficios;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.MisBeneficios
{
    public class MisBeneficiosPageViewModel : BindableBase
    {
        #region VARIABLES
        public bool IsBusy { get { return isBusy; } set { SetProperty(ref isBusy, value); } }
        bool isBusy;
        public string Title { get { return title; } set { SetProperty(ref title, value); } }
        string title;

        public ObservableCollection<HomeModel> ListPublicidad { get { return listPublicidad; } set { SetProperty(ref listPublicidad, value); } }
        ObservableCollection<HomeModel> listPublicidad;

        public ICommand IsBusyCommand { get; set; }
        /// <summary>
        /// One local database handle per view model, shared by the constructor and every reload.
        /// </summary>
        DbContext db = new DbContext();
        #endregion
        #region CONSTRUCTOR
        public MisBeneficiosPageViewModel()
        {
            // Read synchronously in the constructor, before the first load starts.
            UsuarioModel user = db.GetUsuario();
            this.Title = user.NombreApp;
            loadHome();
            IsBusyCommand = new Command(loadHome);
            credencialCommand = new Command(CredencialCommandExecuted);
        }
        #endregion
        #region METODOS
        public async void loadHome()
        {
            try
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                IsBusy = true;
                // The collection is replaced on each load, so reloads from IsBusyCommand or from a
                // tap show only the fresh results.
                ListPublicidad = new ObservableCollection<HomeModel>();
                UsuarioModel user = db.GetUsuario();
                ServiceClient serviceClient = new ServiceClient();
                var resultPublicidad = await serviceClient.GetListAllWithParam<List<HomeModel>>(Configuration.BaseUrl,
               $"pnl/spapp/ws_home_beneficios?client={user.Client}&ptovta={user.Sede}&socio={user.IdUser}");
                // A null or empty reply shows no error; the list simply stays empty.
                if (resultPublicidad != null && resultPublicidad.Count > 0)
                {
                    foreach (var item in resultPublicidad)
                    {
                        // A failure while decoding any image goes to the catch; the items added
                        // before it stay in the list.
                        item.ImagenConvert = ImageConvert.ConvertToBase(item.Imagen);
                        ListPublicidad.Add(item);
                    }


                }
                // The dialog is hidden only after every image is decoded, so it also covers the
                // conversion.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
            }

        }
        void OnTapSelectedItem(HomeModel SelectedItemPublicidad)
        {
            try
            {
                if (SelectedItemPublicidad != null)
                {
                    // The reload starts first, so it happens even where no browser can open.
                    loadHome();
                    // A null or empty Url skips the browser.
                    if (SelectedItemPublicidad.Url != "" && SelectedItemPublicidad.Url != null)
                    {
                        // The task is discarded, so nothing waits for the browser.
                        _ = Browser.OpenAsync(SelectedItemPublicidad.Url);
                    }
                }
            }
            catch (Exception)
            {

            }
        }
        #endregion
        #region COMMAND

        /// <summary>
        /// Built anew on each read; the tapped item arrives as the command parameter, and a value
        /// that is not a HomeModel becomes null and is ignored.
        /// </summary>
        public ICommand SelectedItemPublicidad
        {
            get
            {
                return new Command(
                    (item) =>
                    {
                        var data = item as HomeModel;
                        this.OnTapSelectedItem(data);
                    });
            }
        }
        public ICommand credencialCommand { get; set; }
        void CredencialCommandExecuted()
        {
            // The push is not awaited; the command returns as soon as navigation starts.
            App.MasterPageDetail.Detail.Navigation.PushAsync(new CredencialPage());
        }
        #endregion
    }
}

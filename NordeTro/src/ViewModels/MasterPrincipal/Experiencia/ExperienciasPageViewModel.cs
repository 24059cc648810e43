/*
 * Lists the current user's surveys and opens a survey's answer page when one is tapped. The
 * constructor starts two unawaited tasks: one reports the device location with menu "6", the other
 * loads the list. Both show and hide the same progress dialog, so their calls can interleave.
 * IsBusyCommand reruns the load, and ItemClickCommand hands the tapped item to OnTapSelectedItem.
 */
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal.MiExperiencia;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Experiencia
{
    public class ExperienciasPageViewModel : BindableBase
    {

        private ObservableCollection<ExperienciasModel> listExperiencia;
        private bool isBussy;
        public ObservableCollection<ExperienciasModel> ListExperiencia
        {
            get { return listExperiencia; }
            set { SetProperty(ref listExperiencia , value); }
        }

        public bool IsBussy
        {
            get { return isBussy; }
            set { SetProperty(ref isBussy, value); }
        }

       
        /// <summary>
        /// Both calls are async void, so the constructor returns before either finishes.
        /// </summary>
        public ExperienciasPageViewModel()
        {
            RegistrarUbicacion();
            LoadExperiencia();
            this.IsBusyCommand = new Command(LoadExperiencia);
        }

        async void RegistrarUbicacion()
        {
            GeoLocalizacion GeoService = new GeoLocalizacion();
            // "6" is passed as the menu identifier in the location query.
            await GeoService.Localizacion("6");
        }

        async void LoadExperiencia()
        {
            try
            {
               
                IsBussy = true;
                // A new empty collection replaces the old one before the request, so a reload
                // clears the shown list at once.
                ListExperiencia = new ObservableCollection<ExperienciasModel>();

                ServiceClient client = new ServiceClient();
                NordeTro.DbLocal.DbContext dbContex = new NordeTro.DbLocal.DbContext();
                UsuarioModel usuario = dbContex.GetUsuario();
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                // The query also sends the user's Sede, which the contact request does not.
                List<ExperienciasModel> result = await client.GetListAllWithParam<List<ExperienciasModel>>(Configuration.BaseUrl, $"pnl/spapp/ws_encuestas?client={usuario.Client}&sede={usuario.Sede}&socio={usuario.IdUser}");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;

                // A null result and an empty list both leave the list empty.
                if (result != null && result.Count > 0)
                {
                    foreach (var item in result)
                    {
                        // Items are added one at a time, each raising a collection change on the
                        // shown list.
                        ListExperiencia.Add(item);
                    }

                }
            }
            catch (Exception)
            {
                // Hides the dialog again in case the exception came before the hide in the try.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBussy = false;
            }
        }

        /// <summary>
        /// Closes the side menu, then pushes the survey page for the item's IdEncuesta onto the
        /// Detail page's navigation stack. A null item does nothing.
        /// </summary>
        async void OnTapSelectedItem(ExperienciasModel SelectedItemExperiencia)
        {
            try
            {

                if (SelectedItemExperiencia !=null)
                {
                    App.MasterPageDetail.IsPresented = false;
                    await App.MasterPageDetail.Detail.Navigation.PushAsync(new MisExperienciasEncuestaPage(SelectedItemExperiencia.IdEncuesta));
                }



            }
            catch (Exception)
            {
            }
        }


        public ICommand IsBusyCommand { get; set; }
        /// <summary>
        /// A new Command is built on each read of this property.
        /// </summary>
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    // The as cast yields null for any other type, which OnTapSelectedItem ignores.
                    ExperienciasModel experienciasModel = item as ExperienciasModel;
                    OnTapSelectedItem(experienciasModel);
                });
            }
        }
    }

}

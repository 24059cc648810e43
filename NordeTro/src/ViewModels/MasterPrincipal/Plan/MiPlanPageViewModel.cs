/*
 * Fetches the signed-in member's plans from the web service, exposes them as a bindable list and
 * turns a tap on one into a page push. The constructor starts the first load, and IsBusyCommand
 * reruns the same load. Each load reads the user's client and id from the local database. _tipo is
 * fixed at construction; it filters the request and picks the page a tap opens.
 */
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal.MisPlanes;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Plan
{
    /// <summary>
    /// The member's plans of one tipo: "1" training plans, which open their parts, or "2" the
    /// workouts of the day, which open the workout itself.
    /// </summary>
    public class MiPlanPageViewModel : BindableBase
    {
        #region Properties
        /// <summary>
        /// Sent as the tipo query value and compared with "2" on tap; any other value, "1"
        /// included, opens the plan's parts page.
        /// </summary>
        private string _tipo;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        private bool isBusy;
        public ICommand IsBusyCommand { get; set; }

        public ObservableCollection<PlanEntrenamiento> ListPlanes
        {
            get { return listPlanes; }
            set { SetProperty(ref listPlanes, value); }
        }
        private ObservableCollection<PlanEntrenamiento> listPlanes;

        public ICommand ItemClickCommand
        {
            get
            {
                // A new Command is built on every read. The tapped item is cast with as, so
                // anything that is not a PlanEntrenamiento arrives as null and OnTapSelectedPlan
                // ignores it.
                return new Command((item) =>
                {
                    var Item = item as PlanEntrenamiento;
                    OnTapSelectedPlan(Item);
                });
            }
        }
        #endregion

        public MiPlanPageViewModel(string tipo)
        {
            _tipo = tipo;
            LoadPlanes();
            IsBusyCommand = new Command(LoadPlanes);
        }

        #region Methods
        /// <summary>
        /// async void, so neither the constructor nor the command can await it or see its errors.
        /// Any exception is handled here: the dialog is hidden, IsBusy is cleared and the error
        /// message is shown.
        /// </summary>
        private async void LoadPlanes()
        {
            try
            {
                IsBusy = true;
                // Replaced before the request, so the bound list shows empty while loading; items
                // are then added to this new collection one at a time.
                ListPlanes = new ObservableCollection<PlanEntrenamiento>();
                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                var result = await _serviceClient.GetListAllWithParam<List<PlanEntrenamiento>>(Configuration.BaseUrl, "pnl/spapp/ws_planes?client=" + User.Client + "&socio=" + User.IdUser + "&tipo=" + _tipo);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                // Only null counts as failure; an empty list leaves ListPlanes empty without a
                // message.
                if (result != null)
                {
                    foreach (var item in result)
                    {
                        // Converted before Add, so the view has the image as soon as the item
                        // appears.
                        item.ImageBase = ImageConvert.ConvertToBase(item.Imagen);
                        ListPlanes.Add(item);
                    }
                }
                else
                {
                    App.MessageError("No se pudo cargar la vista");
                }
                IsBusy = false;
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }

        private void OnTapSelectedPlan(PlanEntrenamiento SelectedPlan)
        {
            try
            {
                if (SelectedPlan != null)
                {
                    // Closes the side menu before pushing onto the detail page's navigation stack.
                    App.MasterPageDetail.IsPresented = false;
                    if (_tipo == "2")
                    {
                        App.MasterPageDetail.Detail.Navigation.PushAsync(new WodPage(SelectedPlan));
                    }
                    else
                    {
                        App.MasterPageDetail.Detail.Navigation.PushAsync(new DetallePlanPage(SelectedPlan));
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

/*
 * Lists the parts of the plan passed to the constructor, fetched from ws_planes_detalle with the
 * stored member's Client and IdUser and the plan's Id. LoadSubPlan runs at construction and again
 * from IsBusyCommand; it decodes each part's base64 Imagen and sets the two visibility flags the
 * item template reads. ItemClickCommand hands a tapped part to OnTapSelectedSubPlan, which pushes
 * its exercises page onto App.MasterPageDetail.Detail.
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
    /// The parts of one training plan; each shows its image when it has one, else its text.
    /// Tapping a part opens its exercises.
    /// </summary>
    public class DetallePlanPageViewModel : BindableBase
    {
        #region Properties
        /// <summary>
        /// The plan given by the caller; its Id is sent on every load and passed on to the
        /// exercises page.
        /// </summary>
        private PlanEntrenamiento _plan;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        private bool isBusy;
        public ICommand IsBusyCommand { get; set; }

        public ObservableCollection<SubPlanEntrenamiento> ListSubPlan
        {
            get { return listSubPlan; }
            set { SetProperty(ref listSubPlan, value); }
        }
        private ObservableCollection<SubPlanEntrenamiento> listSubPlan;

        public ICommand ItemClickCommand
        {
            get
            {
                // Each read builds a new Command; an item that is not a SubPlanEntrenamiento
                // becomes null and is ignored.
                return new Command((item) =>
                {
                    var Item = item as SubPlanEntrenamiento;
                    OnTapSelectedSubPlan(Item);
                });
            }
        }
        #endregion

        public DetallePlanPageViewModel(PlanEntrenamiento plan)
        {
            _plan = plan;
            LoadSubPlan();
            IsBusyCommand = new Command(LoadSubPlan);
        }

        #region Methods
        private async void LoadSubPlan()
        {
            try
            {
                IsBusy = true;
                // Replaced before the request, so a failed load shows an empty list.
                ListSubPlan = new ObservableCollection<SubPlanEntrenamiento>();
                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                var result = await _serviceClient.GetListAllWithParam<List<SubPlanEntrenamiento>>(Configuration.BaseUrl, "pnl/spapp/ws_planes_detalle?client=" + User.Client + "&socio=" + User.IdUser + "&plan=" + _plan.Id);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                if (result != null)
                {
                    foreach (var item in result)
                    {
                        item.ImageConvert = ImageConvert.ConvertToBase(item.Imagen);
                        // The flags are always opposite: null or empty Imagen gives a null
                        // ImageConvert, so IsVisibleImage false and IsVisibleText true; valid
                        // base64 gives the reverse. Text that is not base64 throws into the catch,
                        // keeping only the parts added before it.
                        item.IsVisibleImage = item.ImageConvert != null;
                        item.IsVisibleText = item.ImageConvert == null;
                        ListSubPlan.Add(item);
                    }
                }
                else
                {
                    App.MessageError("No se pudo cargar la vista");
                }
                // Reached on success and on a null reply, so the busy flag clears in both cases.
                IsBusy = false;
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }

        private void OnTapSelectedSubPlan(SubPlanEntrenamiento SelectedSubPlan)
        {
            try
            {
                if (SelectedSubPlan != null)
                {
                    // Hides the side menu, then pushes the exercises page for this part together
                    // with the plan's Id.
                    App.MasterPageDetail.IsPresented = false;
                    App.MasterPageDetail.Detail.Navigation.PushAsync(new PlanRutinaEntranamientoPage(SelectedSubPlan, _plan.Id));
                }
            }
            catch (Exception)
            {
            }
        }
        #endregion
    }
}

/*
 * Loads the exercises of one part of a plan for the signed-in member and sends a tap on one to a
 * page chosen by its Video field. The plan id and the part are fixed at construction and go into
 * the request together with the user's client and id, which are read from the local database. The
 * constructor runs the first load and IsBusyCommand repeats it. Each load starts from a fresh
 * empty collection, then converts every exercise's image before adding it.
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
using System.IO;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Plan
{
    /// <summary>
    /// The exercises of one part of a plan. Tapping one opens it as its media is: a GIF, a video,
    /// or only an image.
    /// </summary>
    public class PlanRutinaEntrenamientoPageViewModel : BindableBase
    {
        #region Properties
        private SubPlanEntrenamiento _subplan;
        private string _idPlan;
        /// <summary>
        /// Copied from the part's Plan value in the constructor.
        /// </summary>
        public string TypeSubPlan { get; set; }
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        private bool isBusy;
        public ICommand IsBusyCommand { get; set; }

        public ObservableCollection<PlanEntrenamientoEjercicios> ListEjercicios
        {
            get { return listEjercicios; }
            set { SetProperty(ref listEjercicios, value); }
        }
        private ObservableCollection<PlanEntrenamientoEjercicios> listEjercicios;

        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var Item = item as PlanEntrenamientoEjercicios;
                    OnSelectedEjercicios(Item);
                });
            }
        }
        #endregion

        public PlanRutinaEntrenamientoPageViewModel(SubPlanEntrenamiento subplan, string idPlan)
        {
            _subplan = subplan;
            _idPlan = idPlan;
            // subplan must not be null: reading subplan.Plan here would throw, and GetEjercicios
            // also reads _subplan.Id.
            TypeSubPlan = subplan.Plan;
            GetEjercicios();
            IsBusyCommand = new Command(GetEjercicios);
        }

        #region Methods
        /// <summary>
        /// async void: callers cannot await it, so every failure is caught inside. The catch hides
        /// the progress dialog, clears IsBusy and shows the error, just as a null result does.
        /// </summary>
        private async void GetEjercicios()
        {
            try
            {
                IsBusy = true;
                ListEjercicios = new ObservableCollection<PlanEntrenamientoEjercicios>();
                ServiceClient _serviceClient = new ServiceClient();
                DbContext db = new DbContext();
                UsuarioModel User = db.GetUsuario();

                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                // For example, plan id "3" and part id "8" add "&plan=3&subplan=8" after the
                // client and socio values.
                var result = await _serviceClient.GetListAllWithParam<List<PlanEntrenamientoEjercicios>>(Configuration.BaseUrl, "pnl/spapp/ws_planes_ejercicios?client=" + User.Client + "&socio=" + User.IdUser + "&plan=" + _idPlan + "&subplan=" + _subplan.Id);
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                // Only null is a failure; an empty list simply shows no exercises.
                if (result != null)
                {
                    foreach (var item in result)
                    {
                        // ImageConvert is filled from Imagen before the exercise is added, so the
                        // bound row has its image at once.
                        item.ImageConvert = ImageConvert.ConvertToBase(item.Imagen);
                        ListEjercicios.Add(item);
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

        /// <summary>
        /// Like the on-demand list, a link ending in ".gif", in any case and before any query string,
        /// opens the GIF page.
        /// </summary>
        private void OnSelectedEjercicios(PlanEntrenamientoEjercicios SelectedEjercicios)
        {
            try
            {
                if (SelectedEjercicios != null)
                {
                    App.MasterPageDetail.IsPresented = false;
                    // A null or empty Video means the exercise has no media link, so only its
                    // image page opens.
                    if (string.IsNullOrEmpty(SelectedEjercicios.Video))
                    {
                        App.MasterPageDetail.Detail.Navigation.PushAsync(new ImageEjerciciosPage(SelectedEjercicios), true);
                    }
                    else if (Path.GetExtension(SelectedEjercicios.Video.Split('?')[0]).ToLowerInvariant() == ".gif")
                    {
                        // For example, ".../move.GIF?v=2" splits to ".../move.GIF", whose
                        // extension lowercases to ".gif", so this branch is taken.
                        App.MasterPageDetail.Detail.Navigation.PushAsync(new ImageGifPage(SelectedEjercicios), true);
                    }
                    else
                    {
                        // Any other link, such as one ending in ".mp4" or one with no extension
                        // (GetExtension gives ""), opens the video popup.
                        App.MasterPageDetail.Detail.Navigation.PushAsync(new PopupEjercicios(SelectedEjercicios), true);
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

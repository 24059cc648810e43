using NordeTro.Helpers;
using NordeTro.ViewModels.MasterPrincipal.Plan;
using NordeTro.Models;
using System;
using Xamarin.Forms;

namespace NordeTro.Views.Principal.MisPlanes
{
    public partial class ImageGifPage : ContentPage
    {
        /// <summary>
        /// Page for one exercise of a training plan.
        /// </summary>
        public ImageGifPage(PlanEntrenamientoEjercicios plan)
        {
            try
            {
                InitializeComponent();
                BindingContext = new PopModalEjerciciosPageViewModel(plan);
                // Runs after BindingContext is set; any exception here or above says the view
                // could not load.
                this.WebViewGif.Source = new HtmlWebViewSource { Html = HtmlHelper.getHtml(plan.Video, App.Ancho, App.Alto) };
            }
            catch (Exception ex)
            {
                App.MessageError("No se pudo cargar la vista");
            }
        }
    }
}

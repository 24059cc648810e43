using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.ViewModels.MasterPrincipal.OnDemand;
using System;
using Xamarin.Forms;

namespace NordeTro.Views.Principal.OnDemand
{
    public partial class OnDemandGifPage : ContentPage
    {
        /// <summary>
        /// Page for an on-demand class whose link is a GIF, which a WebView plays at the screen's
        /// width.
        /// </summary>
        public OnDemandGifPage(ListaClasesModel plan)
        {
            try
            {
                InitializeComponent();
                BindingContext = new PopModalOnDemandViewModel(plan);
                this.WebViewGif.Source = new HtmlWebViewSource { Html = HtmlHelper.getHtml(plan.Link, App.Ancho, App.Alto) };
            }
            catch (Exception)
            {
                App.MessageError("No se pudo cargar la vista");
            }
        }
    }
}

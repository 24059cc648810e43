/*
 * Stretches a reservation model to fill the modal: it gets the full screen width and two thirds of
 * the screen height, both read from App.
 */
using NordeTro.DbLocal;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using System;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Vivo
{
    public class PopModalVivoPageViewModel : BindableBase
    {
        ReservaTurnosModel plan;

        public ReservaTurnosModel Plan
        {
            get { return plan; }
            set { SetProperty(ref plan, value); }
        }

        public PopModalVivoPageViewModel(ReservaTurnosModel plan)
        {
            try
            {
                Plan = plan;
                // Integer division drops the remainder; with App.Alto 1000, tercio is 333 and alto
                // 666. If plan is null, setting Ancho throws, the empty catch swallows it, and
                // Plan stays null.
                int tercio = App.Alto / 3;
                int alto = tercio + tercio;
                Plan.Ancho = App.Ancho;
                Plan.Alto = alto;

            }
            catch (Exception)
            {
            }
        }
    }
}

/*
 * Wraps a PlanEntrenamientoEjercicios for binding and, when constructed, sizes it to the full
 * App.Ancho width and about two thirds of App.Alto.
 */
using System;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.ViewModels.Base;

namespace NordeTro.ViewModels.MasterPrincipal.Plan
{
    public class PopModalEjerciciosPageViewModel : BindableBase
    {
        PlanEntrenamientoEjercicios plan;
        public PlanEntrenamientoEjercicios Plan
        {
            get { return plan; }
            set { SetProperty(ref plan, value); }
        }

        public PopModalEjerciciosPageViewModel(PlanEntrenamientoEjercicios plan)
        {
            try
            {
                Plan = plan;

                // This is integer division, so the two thirds round down. For example, an Alto of
                // 1000 gives tercio 333 and alto 666.
                int tercio = App.Alto / 3; 

                var alto = tercio + tercio;

                Plan.Ancho = App.Ancho;
                Plan.Alto = alto;
            }
            catch (Exception ex)
            {
            }
        }
    }
}

using System;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Templates;
using NordeTro.Templates.DayDetails;
using NordeTro.ViewModels.Base;
using NordeTro.ViewModels.DayDetails;

namespace NordeTro.ViewModels.MasterPrincipal.Plan
{
    public class WodPageViewModel : BindableBase
    {
        PlanEntrenamiento planejerccios;
        public PlanEntrenamiento Plan
        {
            get { return planejerccios; }
            set { SetProperty(ref planejerccios, value); }
        }

        /// <summary>
        /// Exposes the given plan for binding. No size is set here.
        /// </summary>
        public WodPageViewModel(PlanEntrenamiento plan)
        {
            try
            {
                Plan = new PlanEntrenamiento();
                Plan = plan;
            }
            catch (Exception ex)
            {
            }
        }
    }
}

/*
 * Exposes the PlanEntrenamiento passed to the constructor as the bindable Plan property, assigned
 * through SetProperty, and adds no other state or behavior.
 */
using System;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.ViewModels.Base;

namespace NordeTro.ViewModels.MasterPrincipal.Plan
{
    public class WodPageViewModel : BindableBase
    {
        PlanEntrenamiento plan;
        public PlanEntrenamiento Plan
        {
            get { return plan; }
            set { SetProperty(ref plan, value); }
        }

        public WodPageViewModel(PlanEntrenamiento plan)
        {
            try
            {
                Plan = plan;
            }
            catch (Exception ex)
            {
            }
        }
    }
}

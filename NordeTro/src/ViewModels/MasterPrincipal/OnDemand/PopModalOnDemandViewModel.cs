using NordeTro.Models;
using Plugin.DeviceInfo;
using System;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.OnDemand
{
    public class PopModalOnDemandViewModel : Base.BindableBase
    {
        #region Properties
        public ListaClasesModel Plan
        {
            get { return planejerccios; }
            set { SetProperty(ref planejerccios, value); }
        }
        private ListaClasesModel planejerccios;
        #endregion

        /// <summary>
        /// Writes the size straight onto the caller's model, since Plan ends up as that same
        /// object. The width is the full screen and the height is two thirds of it: with Alto 900,
        /// Small is 300 and Alto becomes 600.
        /// </summary>
        public PopModalOnDemandViewModel(ListaClasesModel plan)
        {
            try
            {
                this.Plan = plan;
                var Small = App.Alto / 3;
                var Large = Small + Small;
                this.Plan.Ancho = App.Ancho;
                this.Plan.Alto = Large;
            }
            catch (Exception)
            {

            }
        }
    }
}

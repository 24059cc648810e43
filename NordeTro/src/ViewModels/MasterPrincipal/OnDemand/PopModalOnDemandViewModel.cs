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
            get { return plan; }
            set { SetProperty(ref plan, value); }
        }
        private ListaClasesModel plan;
        #endregion

        /// <summary>
        /// Writes the size straight onto the caller's model, since Plan ends up as that same
        /// object. The width is the full screen and the height is two thirds of it: with Alto 900,
        /// tercio is 300 and Alto becomes 600.
        /// </summary>
        public PopModalOnDemandViewModel(ListaClasesModel plan)
        {
            try
            {
                this.Plan = plan;
                var tercio = App.Alto / 3;
                var alto = tercio + tercio;
                this.Plan.Ancho = App.Ancho;
                this.Plan.Alto = alto;
            }
            catch (Exception)
            {

            }
        }
    }
}

using System.Windows.Input;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Session;
using Xamarin.Forms;

namespace NordeTro.ViewModels.Session
{
    /// <summary>
    /// Login by ID number. IsDocumento marks the number as missing; IsToggle is the "remember me"
    /// choice handed on to the account selection.
    /// </summary>
    public class LoginPageViewModel : BindableBase
    {
        private string documento;
        public string Documento
        {
            get { return documento; }
            set { SetProperty(ref documento, value); }
        }

        private bool isDocumento;
        public bool IsDocumento
        {
            get { return isDocumento; }
            set { SetProperty(ref isDocumento, value); }
        }

        private bool isToggle;
        public bool IsToggle
        {
            get { return isToggle; }
            set { SetProperty(ref isToggle, value); }
        }

        public LoginPageViewModel()
        {
            IsDocumento = false;
            IngresarCommand = new Command(IngresarCommandExecuted);
            RecuperaClaveCommand = new Command(RecuperaClaveCommandExecuted);
            AsistenciaCommand = new Command(AsistenciaCommandExecuted);
        }

        public ICommand IngresarCommand { get; set; }
        public ICommand RecuperaClaveCommand { get; set; }
        public ICommand AsistenciaCommand { get; set; }

        /// <summary>
        /// Only null or empty counts as missing. The accounts of the number are listed on the next
        /// page, which replaces this one.
        /// </summary>
        void IngresarCommandExecuted()
        {
            if (!string.IsNullOrEmpty(Documento))
            {
                IsDocumento = false;
                Application.Current.MainPage = new LoginSeleccion(Documento, IsToggle);
            }
            else
            {
                IsDocumento = true;
            }
        }

        void RecuperaClaveCommandExecuted()
        {
            Application.Current.MainPage = new RecuperaClavePage();
        }

        void AsistenciaCommandExecuted()
        {
            Application.Current.MainPage = new AsistenciaPage();
        }
    }
}

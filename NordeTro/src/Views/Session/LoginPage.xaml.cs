/*
 * Shows the login screen, whose ID number, remember-me choice and commands bind to
 * LoginPageViewModel.
 */
using NordeTro.ViewModels.Session;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Session
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        public LoginPage()
        {
            InitializeComponent();
            BindingContext = new LoginPageViewModel();
        }
    }
}

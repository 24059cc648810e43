using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NordeTro.Views.Principal
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MasterPage : MasterDetailPage
    {
        /// <summary>
        /// The side menu and, in the detail, the benefits home. Every page navigates through
        /// App.MasterPageDetail, so it is set here.
        /// </summary>
        public MasterPage()
        {
            InitializeComponent();
            App.MasterPageDetail = this;
        }
    }
}

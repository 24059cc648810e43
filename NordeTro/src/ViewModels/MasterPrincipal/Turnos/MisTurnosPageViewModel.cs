/*
 * Loads the classes a branch offers on the day held in Date for the signed-in member, and opens a
 * class's detail on tap. Loading is driven by the Date setter, not by the constructor. The
 * constructor only stores the branch, sets StartDate and wires IsBusyCommand to the same load.
 * Each load swaps in a new list, writes the day into fecha and sends it with vivo=0.
 */
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using NordeTro.Views.Principal.MisTurnos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Turnos
{
    /// <summary>
    /// The classes of one branch on the day chosen in Date. Tapping a class opens its detail for
    /// that day.
    /// </summary>
    public class MisTurnosPageViewModel : BindableBase
    {
        /// <summary>
        /// Overwritten by each load with the day it requested.
        /// </summary>
        public string fecha;
        /// <summary>
        /// Every assignment reloads the day's classes; the page's date picker sets it, first with
        /// today.
        /// </summary>
        public DateTime Date
        {
            get { return _date; }
            set
            {
                _date = value;
                // Every assignment reloads, even with an unchanged date. Unlike the other
                // properties, this setter raises no change notification.
                LoadTurnos();
            }
        }
        public DateTime StartDate { get; set; }
        private string sede;
        private DateTime _date;
        private bool isBusy;
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }
        private ObservableCollection<ReservaTurnosModel> listReservas;
        public ObservableCollection<ReservaTurnosModel> ListReservas
        {
            get { return listReservas; }
            set { SetProperty(ref listReservas, value); }
        }

        public MisTurnosPageViewModel(string Sede)
        {
            sede = Sede;
            StartDate = DateTime.Now;
            // Reloads the current Date. Before any assignment, Date is default(DateTime), so the
            // request would carry fecha=0001-01-01.
            IsBusyCommand = new Command(LoadTurnos);
        }
        public ICommand IsBusyCommand { get; set; }
        public ICommand ItemClickCommand
        {
            get
            {
                return new Command((item) =>
                {
                    var element = item as ReservaTurnosModel;
                    OnTapSelectedReserva(element);
                });
            }
        }

        async void LoadTurnos()
        {
            try
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();
                IsBusy = true;
                // Filled through its own reference, so an earlier day's load that ends later adds
                // nothing to the list shown.
                var lista = ListReservas = new ObservableCollection<ReservaTurnosModel>();
                ServiceClient ServiceClient = new ServiceClient();
                DbContext dbContext = new DbContext();
                var user = dbContext.GetUsuario();
                // The server expects the day as yyyy-MM-dd; the time part of Date is dropped.
                fecha = Date.Date.ToString("yyyy-MM-dd");
                // The branch comes from the constructor, and the client and socio come from the
                // locally stored user on each load.
                var responde = await ServiceClient.GetListAllWithParam<List<ReservaTurnosModel>>(Configuration.BaseUrl, "pnl/spapp/wsturnero_socio_x_fecha?client=" + user.Client + "&sede=" + sede + "&socio=" + user.IdUser + "&fecha=" + fecha + "&vivo=0");
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // Only null shows the error; an empty list means no classes that day.
                if (responde != null)
                {
                    foreach (var element in responde)
                    {
                        lista.Add(element);
                    }
                }
                else
                {
                    App.MessageError("No se pudo cargar la vista");
                }
                // IsBusy is cleared on both the null and the filled paths; the catch below clears
                // it too.
                IsBusy = false;
            }
            catch (Exception)
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                IsBusy = false;
                App.MessageError("No se pudo cargar la vista");
            }
        }

        void OnTapSelectedReserva(ReservaTurnosModel SelectedReserva)
        {
            try
            {
                if (SelectedReserva != null)
                {
                    App.MasterPageDetail.IsPresented = false;
                    // The day is recomputed from Date at tap time in the same yyyy-MM-dd form as
                    // the load, so the detail opens for the date currently chosen.
                    App.MasterPageDetail.Detail.Navigation.PushAsync(new DetailTurnosPage(SelectedReserva.Id, Date.Date.ToString("yyyy-MM-dd")));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}

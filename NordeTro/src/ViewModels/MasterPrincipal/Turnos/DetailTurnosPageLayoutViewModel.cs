/*
 * Loads one class slot and its room layout from the server for a given slot id and date, and
 * exposes them to a page through bindable properties and three commands. The constructor stores
 * the id and date and starts LoadDetailTurnos, which fetches the slot and uses its Cupo and
 * ListaEspera to decide which buttons appear. It then fetches the layout and sets an icon and a
 * visibility flag for each numbered spot. The three commands send requests to the same reservation
 * endpoint, differing in tipo_reserva and, for a single spot, sector and ubicacion. Every request
 * reads the client and member ids from the local user record, and only the spot booking reloads
 * the page afterwards.
 */
using NordeTro.DbLocal;
using NordeTro.Dependency;
using NordeTro.Helpers;
using NordeTro.Models;
using NordeTro.Services;
using NordeTro.ViewModels.Base;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace NordeTro.ViewModels.MasterPrincipal.Turnos
{
    /// <summary>
    /// View model for one class slot on the date in TurnoFecha. It exposes the slot, its room
    /// layout of up to sixty numbered spots, and commands to book the class, book one spot, or join
    /// the waiting list.
    /// </summary>
    public class DetailTurnosPageLayoutViewModel : BindableBase
    {
        /// <summary>
        /// Slot id kept from the constructor so the commands and the reload after a spot booking
        /// query the same slot.
        /// </summary>
        private string IDDetail;
        /// <summary>
        /// Date sent unchanged as the "fecha" query value on every request, so it must already be
        /// in the form the server expects.
        /// </summary>
        private string TurnoFecha;

        #region Entitis and Services

        /// <summary>
        /// Holds the slot row shown on the page. It is null until a non-empty slot list arrives,
        /// then is briefly an empty model while the layout request runs, and ends as the first row
        /// of the slot list. On a reload it keeps the previous row until that empty model replaces
        /// it.
        /// </summary>
        private DetailTurnosModel detail;
        public DetailTurnosModel Detail { get => detail; set => SetProperty(ref detail, value); }

        /// <summary>
        /// Holds the first row of the layout response, which serves room-wide values rather than
        /// one spot. Each load first replaces it with an empty model, and it stays empty when the
        /// slot list is empty, or when the layout list is null or empty.
        /// </summary>
        private DetailTurnosSalasModel detailSalas;
        public DetailTurnosSalasModel DetailSalas { get => detailSalas; set => SetProperty(ref detailSalas, value); }


        /// <summary>
        /// Enables booking the whole class. Loading turns it on when the slot is found, and any
        /// successful reservation turns it off.
        /// </summary>
        private bool isEnabled;
        /// <summary>
        /// No command reads this flag. The class booking sends its request whenever it runs, so
        /// only the bindings on this property act on it.
        /// </summary>
        public bool IsEnabled { get => isEnabled; set => SetProperty(ref isEnabled, value); }

        /// <summary>
        /// Shows the plain booking button only when the slot still has places (Cupo is not "0") and
        /// no room layout came back.
        /// </summary>
        private bool isVisible;
        public bool IsVisible { get => isVisible; set => SetProperty(ref isVisible, value); }

        /// <summary>
        /// Read by ReservaListaCommandExecuted before sending a waiting-list request, so it also
        /// gates the command itself, not just the button.
        /// </summary>
        private bool isEnabledLista;
        /// <summary>
        /// Set to true in one place only: the branch where Cupo is "0" and ListaEspera is not "0".
        /// A non-null layout response clears it in the same load, and a successful waiting-list
        /// request clears it afterwards.
        /// </summary>
        public bool IsEnabledLista { get => isEnabledLista; set => SetProperty(ref isEnabledLista, value); }

        /// <summary>
        /// Follows IsEnabledLista at every step of loading. A successful waiting-list request
        /// clears only IsEnabledLista, so the button stays visible, but tapping it no longer sends
        /// anything.
        /// </summary>
        private bool isVisibleLista;
        public bool IsVisibleLista { get => isVisibleLista; set => SetProperty(ref isVisibleLista, value); }


        /// <summary>
        /// Spot N is shown through PhotoConvertN (its icon) and IsVisibleN (set when the spot's
        /// Estado is "1"). The numbers match the Posicion values "1" to "60".
        /// </summary>
        private ImageSource photoConvert1;
        /// <summary>
        /// Assigned from ImageConvert.ConvertToBase of the row's Icono. No load ever sets it back
        /// to null, so an icon from an earlier load stays until a row for the same position
        /// replaces it. Only the matching IsVisible flag is reset between loads.
        /// </summary>
        public ImageSource PhotoConvert1 { get => photoConvert1; set => SetProperty(ref photoConvert1, value); }

        private bool isVisible1;
        /// <summary>
        /// The reset loop in LoadDetailTurnos writes this and every other IsVisibleN through
        /// reflection by name. Renaming any of them makes GetProperty return null, and the SetValue
        /// call on that null then throws, which ends the load in its catch. Reflection goes through
        /// the setter, so SetProperty runs just as it does for a direct assignment.
        /// </summary>
        public bool IsVisible1 { get => isVisible1; set => SetProperty(ref isVisible1, value); }


        private ImageSource photoConvert2;
        public ImageSource PhotoConvert2 { get => photoConvert2; set => SetProperty(ref photoConvert2, value); }

        private bool isVisible2;
        public bool IsVisible2 { get => isVisible2; set => SetProperty(ref isVisible2, value); }


        private ImageSource photoConvert3;
        public ImageSource PhotoConvert3 { get => photoConvert3; set => SetProperty(ref photoConvert3, value); }

        private bool isVisible3;
        public bool IsVisible3 { get => isVisible3; set => SetProperty(ref isVisible3, value); }


        private ImageSource photoConvert4;
        public ImageSource PhotoConvert4 { get => photoConvert4; set => SetProperty(ref photoConvert4, value); }

        private bool isVisible4;
        public bool IsVisible4 { get => isVisible4; set => SetProperty(ref isVisible4, value); }


        private ImageSource photoConvert5;
        public ImageSource PhotoConvert5 { get => photoConvert5; set => SetProperty(ref photoConvert5, value); }

        private bool isVisible5;
        public bool IsVisible5 { get => isVisible5; set => SetProperty(ref isVisible5, value); }


        private ImageSource photoConvert6;
        public ImageSource PhotoConvert6 { get => photoConvert6; set => SetProperty(ref photoConvert6, value); }

        private bool isVisible6;
        public bool IsVisible6 { get => isVisible6; set => SetProperty(ref isVisible6, value); }


        private ImageSource photoConvert7;
        public ImageSource PhotoConvert7 { get => photoConvert7; set => SetProperty(ref photoConvert7, value); }

        private bool isVisible7;
        public bool IsVisible7 { get => isVisible7; set => SetProperty(ref isVisible7, value); }


        private ImageSource photoConvert8;
        public ImageSource PhotoConvert8 { get => photoConvert8; set => SetProperty(ref photoConvert8, value); }

        private bool isVisible8;
        public bool IsVisible8 { get => isVisible8; set => SetProperty(ref isVisible8, value); }


        private ImageSource photoConvert9;
        public ImageSource PhotoConvert9 { get => photoConvert9; set => SetProperty(ref photoConvert9, value); }

        private bool isVisible9;
        public bool IsVisible9 { get => isVisible9; set => SetProperty(ref isVisible9, value); }


        private ImageSource photoConvert10;
        public ImageSource PhotoConvert10 { get => photoConvert10; set => SetProperty(ref photoConvert10, value); }

        private bool isVisible10;
        public bool IsVisible10 { get => isVisible10; set => SetProperty(ref isVisible10, value); }


        private ImageSource photoConvert11;
        public ImageSource PhotoConvert11 { get => photoConvert11; set => SetProperty(ref photoConvert11, value); }

        private bool isVisible11;
        public bool IsVisible11 { get => isVisible11; set => SetProperty(ref isVisible11, value); }


        private ImageSource photoConvert12;
        public ImageSource PhotoConvert12 { get => photoConvert12; set => SetProperty(ref photoConvert12, value); }

        private bool isVisible12;
        public bool IsVisible12 { get => isVisible12; set => SetProperty(ref isVisible12, value); }


        private ImageSource photoConvert13;
        public ImageSource PhotoConvert13 { get => photoConvert13; set => SetProperty(ref photoConvert13, value); }

        private bool isVisible13;
        public bool IsVisible13 { get => isVisible13; set => SetProperty(ref isVisible13, value); }


        private ImageSource photoConvert14;
        public ImageSource PhotoConvert14 { get => photoConvert14; set => SetProperty(ref photoConvert14, value); }

        private bool isVisible14;
        public bool IsVisible14 { get => isVisible14; set => SetProperty(ref isVisible14, value); }


        private ImageSource photoConvert15;
        public ImageSource PhotoConvert15 { get => photoConvert15; set => SetProperty(ref photoConvert15, value); }

        private bool isVisible15;
        public bool IsVisible15 { get => isVisible15; set => SetProperty(ref isVisible15, value); }


        private ImageSource photoConvert16;
        public ImageSource PhotoConvert16 { get => photoConvert16; set => SetProperty(ref photoConvert16, value); }

        private bool isVisible16;
        public bool IsVisible16 { get => isVisible16; set => SetProperty(ref isVisible16, value); }


        private ImageSource photoConvert17;
        public ImageSource PhotoConvert17 { get => photoConvert17; set => SetProperty(ref photoConvert17, value); }

        private bool isVisible17;
        public bool IsVisible17 { get => isVisible17; set => SetProperty(ref isVisible17, value); }


        private ImageSource photoConvert18;
        public ImageSource PhotoConvert18 { get => photoConvert18; set => SetProperty(ref photoConvert18, value); }

        private bool isVisible18;
        public bool IsVisible18 { get => isVisible18; set => SetProperty(ref isVisible18, value); }


        private ImageSource photoConvert19;
        public ImageSource PhotoConvert19 { get => photoConvert19; set => SetProperty(ref photoConvert19, value); }

        private bool isVisible19;
        public bool IsVisible19 { get => isVisible19; set => SetProperty(ref isVisible19, value); }


        private ImageSource photoConvert20;
        public ImageSource PhotoConvert20 { get => photoConvert20; set => SetProperty(ref photoConvert20, value); }

        private bool isVisible20;
        public bool IsVisible20 { get => isVisible20; set => SetProperty(ref isVisible20, value); }


        private ImageSource photoConvert21;
        public ImageSource PhotoConvert21 { get => photoConvert21; set => SetProperty(ref photoConvert21, value); }

        private bool isVisible21;
        public bool IsVisible21 { get => isVisible21; set => SetProperty(ref isVisible21, value); }


        private ImageSource photoConvert22;
        public ImageSource PhotoConvert22 { get => photoConvert22; set => SetProperty(ref photoConvert22, value); }

        private bool isVisible22;
        public bool IsVisible22 { get => isVisible22; set => SetProperty(ref isVisible22, value); }


        private ImageSource photoConvert23;
        public ImageSource PhotoConvert23 { get => photoConvert23; set => SetProperty(ref photoConvert23, value); }

        private bool isVisible23;
        public bool IsVisible23 { get => isVisible23; set => SetProperty(ref isVisible23, value); }


        private ImageSource photoConvert24;
        public ImageSource PhotoConvert24 { get => photoConvert24; set => SetProperty(ref photoConvert24, value); }

        private bool isVisible24;
        public bool IsVisible24 { get => isVisible24; set => SetProperty(ref isVisible24, value); }


        private ImageSource photoConvert25;
        public ImageSource PhotoConvert25 { get => photoConvert25; set => SetProperty(ref photoConvert25, value); }

        private bool isVisible25;
        public bool IsVisible25 { get => isVisible25; set => SetProperty(ref isVisible25, value); }


        private ImageSource photoConvert26;
        public ImageSource PhotoConvert26 { get => photoConvert26; set => SetProperty(ref photoConvert26, value); }

        private bool isVisible26;
        public bool IsVisible26 { get => isVisible26; set => SetProperty(ref isVisible26, value); }


        private ImageSource photoConvert27;
        public ImageSource PhotoConvert27 { get => photoConvert27; set => SetProperty(ref photoConvert27, value); }

        private bool isVisible27;
        public bool IsVisible27 { get => isVisible27; set => SetProperty(ref isVisible27, value); }


        private ImageSource photoConvert28;
        public ImageSource PhotoConvert28 { get => photoConvert28; set => SetProperty(ref photoConvert28, value); }

        private bool isVisible28;
        public bool IsVisible28 { get => isVisible28; set => SetProperty(ref isVisible28, value); }


        private ImageSource photoConvert29;
        public ImageSource PhotoConvert29 { get => photoConvert29; set => SetProperty(ref photoConvert29, value); }

        private bool isVisible29;
        public bool IsVisible29 { get => isVisible29; set => SetProperty(ref isVisible29, value); }


        private ImageSource photoConvert30;
        public ImageSource PhotoConvert30 { get => photoConvert30; set => SetProperty(ref photoConvert30, value); }

        private bool isVisible30;
        public bool IsVisible30 { get => isVisible30; set => SetProperty(ref isVisible30, value); }


        private ImageSource photoConvert31;
        public ImageSource PhotoConvert31 { get => photoConvert31; set => SetProperty(ref photoConvert31, value); }

        private bool isVisible31;
        public bool IsVisible31 { get => isVisible31; set => SetProperty(ref isVisible31, value); }


        private ImageSource photoConvert32;
        public ImageSource PhotoConvert32 { get => photoConvert32; set => SetProperty(ref photoConvert32, value); }

        private bool isVisible32;
        public bool IsVisible32 { get => isVisible32; set => SetProperty(ref isVisible32, value); }


        private ImageSource photoConvert33;
        public ImageSource PhotoConvert33 { get => photoConvert33; set => SetProperty(ref photoConvert33, value); }

        private bool isVisible33;
        public bool IsVisible33 { get => isVisible33; set => SetProperty(ref isVisible33, value); }


        private ImageSource photoConvert34;
        public ImageSource PhotoConvert34 { get => photoConvert34; set => SetProperty(ref photoConvert34, value); }

        private bool isVisible34;
        public bool IsVisible34 { get => isVisible34; set => SetProperty(ref isVisible34, value); }


        private ImageSource photoConvert35;
        public ImageSource PhotoConvert35 { get => photoConvert35; set => SetProperty(ref photoConvert35, value); }

        private bool isVisible35;
        public bool IsVisible35 { get => isVisible35; set => SetProperty(ref isVisible35, value); }


        private ImageSource photoConvert36;
        public ImageSource PhotoConvert36 { get => photoConvert36; set => SetProperty(ref photoConvert36, value); }

        private bool isVisible36;
        public bool IsVisible36 { get => isVisible36; set => SetProperty(ref isVisible36, value); }


        private ImageSource photoConvert37;
        public ImageSource PhotoConvert37 { get => photoConvert37; set => SetProperty(ref photoConvert37, value); }

        private bool isVisible37;
        public bool IsVisible37 { get => isVisible37; set => SetProperty(ref isVisible37, value); }


        private ImageSource photoConvert38;
        public ImageSource PhotoConvert38 { get => photoConvert38; set => SetProperty(ref photoConvert38, value); }

        private bool isVisible38;
        public bool IsVisible38 { get => isVisible38; set => SetProperty(ref isVisible38, value); }


        private ImageSource photoConvert39;
        public ImageSource PhotoConvert39 { get => photoConvert39; set => SetProperty(ref photoConvert39, value); }

        private bool isVisible39;
        public bool IsVisible39 { get => isVisible39; set => SetProperty(ref isVisible39, value); }


        private ImageSource photoConvert40;
        public ImageSource PhotoConvert40 { get => photoConvert40; set => SetProperty(ref photoConvert40, value); }

        private bool isVisible40;
        public bool IsVisible40 { get => isVisible40; set => SetProperty(ref isVisible40, value); }


        private ImageSource photoConvert41;
        public ImageSource PhotoConvert41 { get => photoConvert41; set => SetProperty(ref photoConvert41, value); }

        private bool isVisible41;
        public bool IsVisible41 { get => isVisible41; set => SetProperty(ref isVisible41, value); }


        private ImageSource photoConvert42;
        public ImageSource PhotoConvert42 { get => photoConvert42; set => SetProperty(ref photoConvert42, value); }

        private bool isVisible42;
        public bool IsVisible42 { get => isVisible42; set => SetProperty(ref isVisible42, value); }


        private ImageSource photoConvert43;
        public ImageSource PhotoConvert43 { get => photoConvert43; set => SetProperty(ref photoConvert43, value); }

        private bool isVisible43;
        public bool IsVisible43 { get => isVisible43; set => SetProperty(ref isVisible43, value); }


        private ImageSource photoConvert44;
        public ImageSource PhotoConvert44 { get => photoConvert44; set => SetProperty(ref photoConvert44, value); }

        private bool isVisible44;
        public bool IsVisible44 { get => isVisible44; set => SetProperty(ref isVisible44, value); }


        private ImageSource photoConvert45;
        public ImageSource PhotoConvert45 { get => photoConvert45; set => SetProperty(ref photoConvert45, value); }

        private bool isVisible45;
        public bool IsVisible45 { get => isVisible45; set => SetProperty(ref isVisible45, value); }


        private ImageSource photoConvert46;
        public ImageSource PhotoConvert46 { get => photoConvert46; set => SetProperty(ref photoConvert46, value); }

        private bool isVisible46;
        public bool IsVisible46 { get => isVisible46; set => SetProperty(ref isVisible46, value); }


        private ImageSource photoConvert47;
        public ImageSource PhotoConvert47 { get => photoConvert47; set => SetProperty(ref photoConvert47, value); }

        private bool isVisible47;
        public bool IsVisible47 { get => isVisible47; set => SetProperty(ref isVisible47, value); }


        private ImageSource photoConvert48;
        public ImageSource PhotoConvert48 { get => photoConvert48; set => SetProperty(ref photoConvert48, value); }

        private bool isVisible48;
        public bool IsVisible48 { get => isVisible48; set => SetProperty(ref isVisible48, value); }


        private ImageSource photoConvert49;
        public ImageSource PhotoConvert49 { get => photoConvert49; set => SetProperty(ref photoConvert49, value); }

        private bool isVisible49;
        public bool IsVisible49 { get => isVisible49; set => SetProperty(ref isVisible49, value); }


        private ImageSource photoConvert50;
        public ImageSource PhotoConvert50 { get => photoConvert50; set => SetProperty(ref photoConvert50, value); }

        private bool isVisible50;
        public bool IsVisible50 { get => isVisible50; set => SetProperty(ref isVisible50, value); }


        private ImageSource photoConvert51;
        public ImageSource PhotoConvert51 { get => photoConvert51; set => SetProperty(ref photoConvert51, value); }

        private bool isVisible51;
        public bool IsVisible51 { get => isVisible51; set => SetProperty(ref isVisible51, value); }


        private ImageSource photoConvert52;
        public ImageSource PhotoConvert52 { get => photoConvert52; set => SetProperty(ref photoConvert52, value); }

        private bool isVisible52;
        public bool IsVisible52 { get => isVisible52; set => SetProperty(ref isVisible52, value); }


        private ImageSource photoConvert53;
        public ImageSource PhotoConvert53 { get => photoConvert53; set => SetProperty(ref photoConvert53, value); }

        private bool isVisible53;
        public bool IsVisible53 { get => isVisible53; set => SetProperty(ref isVisible53, value); }


        private ImageSource photoConvert54;
        public ImageSource PhotoConvert54 { get => photoConvert54; set => SetProperty(ref photoConvert54, value); }

        private bool isVisible54;
        public bool IsVisible54 { get => isVisible54; set => SetProperty(ref isVisible54, value); }


        private ImageSource photoConvert55;
        public ImageSource PhotoConvert55 { get => photoConvert55; set => SetProperty(ref photoConvert55, value); }

        private bool isVisible55;
        public bool IsVisible55 { get => isVisible55; set => SetProperty(ref isVisible55, value); }


        private ImageSource photoConvert56;
        public ImageSource PhotoConvert56 { get => photoConvert56; set => SetProperty(ref photoConvert56, value); }

        private bool isVisible56;
        public bool IsVisible56 { get => isVisible56; set => SetProperty(ref isVisible56, value); }


        private ImageSource photoConvert57;
        public ImageSource PhotoConvert57 { get => photoConvert57; set => SetProperty(ref photoConvert57, value); }

        private bool isVisible57;
        public bool IsVisible57 { get => isVisible57; set => SetProperty(ref isVisible57, value); }


        private ImageSource photoConvert58;
        public ImageSource PhotoConvert58 { get => photoConvert58; set => SetProperty(ref photoConvert58, value); }

        private bool isVisible58;
        public bool IsVisible58 { get => isVisible58; set => SetProperty(ref isVisible58, value); }


        private ImageSource photoConvert59;
        public ImageSource PhotoConvert59 { get => photoConvert59; set => SetProperty(ref photoConvert59, value); }

        private bool isVisible59;
        public bool IsVisible59 { get => isVisible59; set => SetProperty(ref isVisible59, value); }


        /// <summary>
        /// Position "60" is the last one the loader matches. A row with a higher Posicion has no
        /// property to receive it, so the row is ignored, unless it is the first row and becomes
        /// DetailSalas.
        /// </summary>
        private ImageSource photoConvert60;
        public ImageSource PhotoConvert60 { get => photoConvert60; set => SetProperty(ref photoConvert60, value); }

        /// <summary>
        /// The reset loop's upper bound of 60 and this last pair must stay in step. A spot pair
        /// numbered above the bound would never be hidden between loads and could keep a stale
        /// true.
        /// </summary>
        private bool isVisible60;
        public bool IsVisible60 { get => isVisible60; set => SetProperty(ref isVisible60, value); }

        #endregion

        /// <summary>
        /// Stores the slot id and date, then starts loading. LoadDetailTurnos is async void and is
        /// not awaited, so the constructor returns before any data arrives and the bound properties
        /// fill in later.
        /// </summary>
        public DetailTurnosPageLayoutViewModel(string Id, string turnoFecha)
        {

            IDDetail = Id;
            TurnoFecha = turnoFecha;

            // The commands are created before loading starts, so the page can bind them at once.
            // They are built without a CanExecute check and can always execute, so any gating
            // happens inside the handlers. Only ReservaClaseCommandPos uses its parameter, which
            // is the spot code passed by the view.
            this.ReservaClaseCommand = new Command(ReservaClaseCommandExecuted);
            this.ReservaClaseCommandPos = new Command(ReservaClaseCommandPosExecuted);
            this.ReservaListaCommand = new Command(ReservaListaCommandExecuted);

            // Id and the stored IDDetail hold the same value, and the reload after a spot booking
            // passes IDDetail. An exception that escaped an async void method could not be caught
            // here, so LoadDetailTurnos handles its own failures.
            LoadDetailTurnos(Id);
        }

        /// <summary>
        /// Loads the slot, then its room layout, and sets which action buttons are shown. Any
        /// exception is swallowed after the progress dialog is hidden, leaving the page with
        /// whatever state had been set so far.
        /// </summary>
        public async void LoadDetailTurnos(string Id)
        {
            // The try covers both requests, the reflection reset and the icon conversions. A
            // failure at any of these steps stops the load at that point, and all of them lead to
            // the same handler.
            try
            {
                // Shown before any work so that it covers both network calls. The success path and
                // the catch each hide it once, including when the slot list comes back empty and
                // no layout is fetched.
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();

                // Gives bindings a non-null layout object before the network calls finish.
                this.DetailSalas = new DetailTurnosSalasModel();

                // A new DbContext and a new ServiceClient are created on every call, here and in
                // each command. Nothing is kept in fields between requests, so each request reads
                // the stored user again.
                DbContext dbContext = new DbContext();
                // If GetUsuario returns null, the user.Client access in the next request throws.
                // The catch then hides the dialog and shows the load error, so nothing on the page
                // changes.
                UsuarioModel user = dbContext.GetUsuario();

                ServiceClient client = new ServiceClient();
                // The query is built by plain concatenation with no URL encoding. The client, id
                // and fecha values must therefore already be valid query text, because a value
                // containing '&' or a space would change the request.
                List<DetailTurnosModel> lstDetailGet = await client.GetListAllWithParam<List<DetailTurnosModel>>(Configuration.BaseUrl, "pnl/spapp/wsturnero_detalle_x_fecha?client=" + user.Client + "&id=" + Id + "&fecha=" + TurnoFecha);

                // A null or empty result leaves IsEnabled and every visibility flag as they were,
                // and Detail is never assigned.
                if (lstDetailGet != null && lstDetailGet.Count > 0)
                {
                    // Turned on before the Cupo checks, so every branch below starts from true.
                    // Only the branch for a full class with a waiting list turns it off again.
                    IsEnabled = true;

                    // Only the first row is used, even when the server returns more than one.
                    DetailTurnosModel DetailClienteGet = lstDetailGet.FirstOrDefault();

                    // Cupo and ListaEspera are compared as strings. Only the exact text "0" counts
                    // as none.
                    if(DetailClienteGet.Cupo == "0")
                    {
                        // The class is full but a waiting list exists. The booking button is
                        // hidden and disabled, and the waiting-list button is offered instead.
                        if (DetailClienteGet.ListaEspera != "0")
                        {
                            IsVisible = false;
                            IsEnabled = false;

                            IsVisibleLista = true;
                            IsEnabledLista = true;
                        }
                        else
                        {
                            // The class is full and has no waiting list. IsEnabled stays true from
                            // above, but both buttons are hidden.
                            IsVisible = false;
                            // Both list flags are cleared explicitly, not left at their defaults,
                            // because a reload can follow an earlier load that had offered the
                            // waiting list.
                            IsVisibleLista = false;
                            IsEnabledLista = false;
                        }
                    }
                    else
                    {
                        // This branch runs for any Cupo other than the exact text "0", including
                        // null, an empty string or " 0". All of these count as places still
                        // available, so for example Cupo "5" or Cupo null both show the booking
                        // button, unless a layout arrives.
                        IsVisible = true;
                        // Cleared for the same reason as in the full-class branch, since a reload
                        // must not keep a waiting-list button from a previous load.
                        IsVisibleLista = false;
                        IsEnabledLista = false;
                    }

                    // Detail is briefly an empty model while the layout request runs. The real
                    // slot is assigned in either branch below.
                    this.Detail = new DetailTurnosModel();


                    // The layout request repeats the client, id and fecha on a second endpoint. It
                    // runs only after a non-empty slot list, so a missing slot means no layout is
                    // fetched and DetailSalas stays an empty model.
                    List<DetailTurnosSalasModel> lstSalasGet = await client.GetListAllWithParam<List<DetailTurnosSalasModel>>(Configuration.BaseUrl, "pnl/spapp/wsturnero_detalle_x_fecha_salas?client=" + user.Client + "&id=" + Id + "&fecha=" + TurnoFecha);

                    // A non-null layout response, even an empty list, switches the page to spot
                    // selection. This hides the class and waiting-list buttons set above, whatever
                    // Cupo and ListaEspera said.
                    if (lstSalasGet != null)
                    {
                        IsVisible = false;
                        IsVisibleLista = false;
                        IsEnabledLista = false;
                        // Detail is assigned before the spot loop. If a later icon conversion
                        // throws and the catch ends the load, the slot details are still shown,
                        // along with any spots processed before the failure.
                        Detail = DetailClienteGet;

                        // Every spot is hidden first, so one that is no longer free since the last
                        // load does not stay shown.
                        for (int n = 1; n <= 60; n++)
                            GetType().GetProperty("IsVisible" + n).SetValue(this, false);

                        // With an empty layout list, every spot stays hidden from the reset above
                        // and DetailSalas keeps the empty model from the start of the load. The
                        // page is still in spot-selection mode with no button for the whole class.
                        if (lstSalasGet.Count > 0)
                        {
                            // Flag that makes only the first layout row become DetailSalas. The
                            // other rows only feed the spot icons.
                            int contador = 0;

                            // Rows are handled in the order the server sends them, and at most one
                            // branch matches each row. For example, rows (Posicion "3", Estado
                            // "1") and then (Posicion "3", Estado "0") leave spot 3 with the
                            // second row's icon but still visible, because no row ever sets an
                            // IsVisibleN back to false.
                            foreach (var item in lstSalasGet)
                            {
                                if(contador == 0)
                                {
                                    // The row itself becomes DetailSalas, and it still goes
                                    // through the position checks below. The first row can
                                    // therefore also set an icon and show a spot.
                                    DetailSalas = item;
                                    contador = 1;
                                }

                                // Posicion is matched as text from "1" to "60". Rows with any
                                // other value, such as "0", "61" or "01", are skipped. A repeated
                                // position overwrites the icon assigned earlier.
                                if (item.Posicion == "1")
                                {
                                    // The icon is set for every listed spot whatever its state.
                                    // Only Estado "1" makes the spot visible.
                                    PhotoConvert1 = ImageConvert.ConvertToBase(item.Icono);
                                    // Estado is compared as text as well. Any value other than
                                    // "1", such as "0", "2" or null, still updates the icon but
                                    // leaves the spot hidden from the reset.
                                    if (item.Estado == "1")
                                    {
                                        // Once shown, a spot stays visible for the rest of this
                                        // load. Only the reset at the start of the next layout
                                        // pass hides it again.
                                        IsVisible1 = true;
                                    }
                                }
                                else if (item.Posicion == "2")
                                {
                                    // This branch and each later one repeat spot 1's rule with
                                    // their own PhotoConvertN and IsVisibleN. A change to that
                                    // rule has to be made in all sixty branches, or spots will
                                    // behave differently by number.
                                    PhotoConvert2 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible2 = true;
                                    }
                                }
                                else if (item.Posicion == "3")
                                {
                                    PhotoConvert3 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible3 = true;
                                    }
                                }
                                else if (item.Posicion == "4")
                                {
                                    PhotoConvert4 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible4 = true;
                                    }
                                }
                                else if (item.Posicion == "5")
                                {
                                    PhotoConvert5 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible5 = true;
                                    }
                                }
                                else if (item.Posicion == "6")
                                {
                                    PhotoConvert6 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible6 = true;
                                    }
                                }
                                else if (item.Posicion == "7")
                                {
                                    PhotoConvert7 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible7 = true;
                                    }
                                }
                                else if (item.Posicion == "8")
                                {
                                    PhotoConvert8 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible8 = true;
                                    }
                                }
                                else if (item.Posicion == "9")
                                {
                                    PhotoConvert9 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible9 = true;
                                    }
                                }
                                else if (item.Posicion == "10")
                                {
                                    PhotoConvert10 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible10 = true;
                                    }
                                }
                                else if (item.Posicion == "11")
                                {
                                    PhotoConvert11 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible11 = true;
                                    }
                                }
                                else if (item.Posicion == "12")
                                {
                                    PhotoConvert12 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible12 = true;
                                    }
                                }
                                else if (item.Posicion == "13")
                                {
                                    PhotoConvert13 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible13 = true;
                                    }
                                }
                                else if (item.Posicion == "14")
                                {
                                    PhotoConvert14 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible14 = true;
                                    }
                                }
                                else if (item.Posicion == "15")
                                {
                                    PhotoConvert15 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible15 = true;
                                    }
                                }
                                else if (item.Posicion == "16")
                                {
                                    PhotoConvert16 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible16 = true;
                                    }
                                }
                                else if (item.Posicion == "17")
                                {
                                    PhotoConvert17 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible17 = true;
                                    }
                                }
                                else if (item.Posicion == "18")
                                {
                                    PhotoConvert18 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible18 = true;
                                    }
                                }
                                else if (item.Posicion == "19")
                                {
                                    PhotoConvert19 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible19 = true;
                                    }
                                }
                                else if (item.Posicion == "20")
                                {
                                    PhotoConvert20 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible20 = true;
                                    }
                                }
                                else if (item.Posicion == "21")
                                {
                                    PhotoConvert21 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible21 = true;
                                    }
                                }
                                else if (item.Posicion == "22")
                                {
                                    PhotoConvert22 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible22 = true;
                                    }
                                }
                                else if (item.Posicion == "23")
                                {
                                    PhotoConvert23 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible23 = true;
                                    }
                                }
                                else if (item.Posicion == "24")
                                {
                                    PhotoConvert24 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible24 = true;
                                    }
                                }
                                else if (item.Posicion == "25")
                                {
                                    PhotoConvert25 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible25 = true;
                                    }
                                }
                                else if (item.Posicion == "26")
                                {
                                    PhotoConvert26 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible26 = true;
                                    }
                                }
                                else if (item.Posicion == "27")
                                {
                                    PhotoConvert27 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible27 = true;
                                    }
                                }
                                else if (item.Posicion == "28")
                                {
                                    PhotoConvert28 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible28 = true;
                                    }
                                }
                                else if (item.Posicion == "29")
                                {
                                    PhotoConvert29 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible29 = true;
                                    }
                                }
                                else if (item.Posicion == "30")
                                {
                                    PhotoConvert30 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible30 = true;
                                    }
                                }
                                else if (item.Posicion == "31")
                                {
                                    PhotoConvert31 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible31 = true;
                                    }
                                }
                                else if (item.Posicion == "32")
                                {
                                    PhotoConvert32 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible32 = true;
                                    }
                                }
                                else if (item.Posicion == "33")
                                {
                                    PhotoConvert33 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible33 = true;
                                    }
                                }
                                else if (item.Posicion == "34")
                                {
                                    PhotoConvert34 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible34 = true;
                                    }
                                }
                                else if (item.Posicion == "35")
                                {
                                    PhotoConvert35 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible35 = true;
                                    }
                                }
                                else if (item.Posicion == "36")
                                {
                                    PhotoConvert36 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible36 = true;
                                    }
                                }
                                else if (item.Posicion == "37")
                                {
                                    PhotoConvert37 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible37 = true;
                                    }
                                }
                                else if (item.Posicion == "38")
                                {
                                    PhotoConvert38 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible38 = true;
                                    }
                                }
                                else if (item.Posicion == "39")
                                {
                                    PhotoConvert39 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible39 = true;
                                    }
                                }
                                else if (item.Posicion == "40")
                                {
                                    PhotoConvert40 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible40 = true;
                                    }
                                }
                                else if (item.Posicion == "41")
                                {
                                    PhotoConvert41 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible41 = true;
                                    }
                                }
                                else if (item.Posicion == "42")
                                {
                                    PhotoConvert42 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible42 = true;
                                    }
                                }
                                else if (item.Posicion == "43")
                                {
                                    PhotoConvert43 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible43 = true;
                                    }
                                }
                                else if (item.Posicion == "44")
                                {
                                    PhotoConvert44 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible44 = true;
                                    }
                                }
                                else if (item.Posicion == "45")
                                {
                                    PhotoConvert45 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible45 = true;
                                    }
                                }
                                else if (item.Posicion == "46")
                                {
                                    PhotoConvert46 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible46 = true;
                                    }
                                }
                                else if (item.Posicion == "47")
                                {
                                    PhotoConvert47 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible47 = true;
                                    }
                                }
                                else if (item.Posicion == "48")
                                {
                                    PhotoConvert48 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible48 = true;
                                    }
                                }
                                else if (item.Posicion == "49")
                                {
                                    PhotoConvert49 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible49 = true;
                                    }
                                }
                                else if (item.Posicion == "50")
                                {
                                    PhotoConvert50 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible50 = true;
                                    }
                                }
                                else if (item.Posicion == "51")
                                {
                                    PhotoConvert51 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible51 = true;
                                    }
                                }
                                else if (item.Posicion == "52")
                                {
                                    PhotoConvert52 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible52 = true;
                                    }
                                }
                                else if (item.Posicion == "53")
                                {
                                    PhotoConvert53 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible53 = true;
                                    }
                                }
                                else if (item.Posicion == "54")
                                {
                                    PhotoConvert54 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible54 = true;
                                    }
                                }
                                else if(item.Posicion == "55")
                                {
                                    PhotoConvert55 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible55 = true;
                                    }
                                }
                                else if (item.Posicion == "56")
                                {
                                    PhotoConvert56 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible56 = true;
                                    }
                                }
                                else if (item.Posicion == "57")
                                {
                                    PhotoConvert57 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible57 = true;
                                    }
                                }
                                else if (item.Posicion == "58")
                                {
                                    PhotoConvert58 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible58 = true;
                                    }
                                }
                                else if (item.Posicion == "59")
                                {
                                    PhotoConvert59 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible59 = true;
                                    }
                                }
                                else if (item.Posicion == "60")
                                {
                                    // The chain has no final else. A row whose Posicion matches
                                    // none of the sixty literals changes nothing here, and only
                                    // affects the page if it was the first row and so became
                                    // DetailSalas.
                                    PhotoConvert60 = ImageConvert.ConvertToBase(item.Icono);
                                    if (item.Estado == "1")
                                    {
                                        IsVisible60 = true;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // A null layout response keeps the button states chosen above and only
                        // shows the slot details.
                        this.Detail = DetailClienteGet;
                    }
                }

                // Hidden here and in the catch so the dialog is closed on both success and
                // failure.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();

            }
            catch (Exception)
            {
                // Receives exceptions from either request, the reflection reset and the icon
                // conversions alike, and all of them get the same handling. The exception itself
                // is discarded.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                // The text is fixed and does not say which step failed. The properties keep
                // whatever values were set before the exception.
                App.MessageError("No se pudo cargar la vista");
            }
        }

        #region Commands

        /// <summary>
        /// Bound by the page. The constructor assigns the three commands once, and nothing in this
        /// class replaces them later.
        /// </summary>
        public ICommand ReservaClaseCommand { get; set; }
        public ICommand ReservaListaCommand { get; set; }
        /// <summary>
        /// Takes the spot code from the view as its command parameter.
        /// ReservaClaseCommandPosExecuted describes the form that code must have.
        /// </summary>
        public ICommand ReservaClaseCommandPos { get; set; }
        /// <summary>
        /// Books the whole class with tipo_reserva=0 and no sector or spot. The page is not
        /// reloaded afterwards, so only IsEnabled changes.
        /// </summary>
        private async void ReservaClaseCommandExecuted()
        {
            // Unlike the waiting-list command, this handler does not read IsEnabled, so every run
            // sends a booking request.
            try
            {
                DependencyService.Get<IProgressDialog>().ProgressDialogShow();


                DbContext dbContext = new DbContext();
                UsuarioModel user = dbContext.GetUsuario();

                ServiceClient client = new ServiceClient();
                // Uses the same endpoint as the other two commands. socio is the member id from
                // the local user record, and tipo_reserva=0 without sector or ubicacion marks a
                // booking of the whole class.
                ResponseMessage response = await client.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, "pnl/spapp/wsturnero_reserva_x_fecha?client=" + user.Client + "&id=" + IDDetail + "&socio=" + user.IdUser + "&fecha="+ TurnoFecha + "&tipo_reserva=0");

                // Hidden before the result is checked, so the progress dialog is already gone when
                // the success or error message appears.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                // Only status 200 counts as success. Any other code shows the server's message as
                // an error, and no reply a connection error; both leave IsEnabled unchanged.
                if (response?.StatusCode == 200)
                {
                    // IsVisible is not touched, so the button keeps its visibility and only its
                    // enabled state changes.
                    IsEnabled = false;

                    // The success text is the server's Mensaje, passed as it comes, not a text
                    // from the app.
                    App.MessageSuccess(response.Mensaje);

                }
                else
                    App.MessageError(response?.Mensaje ?? "Verifique su conexion a internet");

            }
            catch (Exception)
            {
                // An exception only hides the dialog. Unlike a failed load, it shows no message
                // and leaves IsEnabled as it was.
                DependencyService.Get<IProgressDialog>().ProgressDialogHide();
            }
        }

        /// <summary>
        /// Books one spot after the member confirms. The command parameter is expected to be a
        /// string with the sector in its first character and the spot number from the third
        /// character on. For example, "A-12" sends sector "A" and ubicacion "12". The second
        /// character is ignored.
        /// </summary>
        private async void ReservaClaseCommandPosExecuted(object codigo)
        {
            // ToString and Substring run before the try block, so a null parameter or one shorter
            // than two characters throws out of this async void method.
            string cd = codigo.ToString();

            // DisplayAlert returns true for "Confirmar" and false for "Cancelar". The prompt shows
            // only the part from the third character on, so the member sees the spot number
            // without the sector. Application.Current.MainPage must be set when the command runs.
            bool answer = await Application.Current.MainPage.DisplayAlert("Reserva", "Usted esta por reservar la ubicacion: " + cd.Substring(2), "Confirmar", "Cancelar");

            // Cancelling the dialog sends nothing and skips the reload.
            if (answer)
            {
                try
                {
                    DependencyService.Get<IProgressDialog>().ProgressDialogShow();


                    DbContext dbContext = new DbContext();
                    UsuarioModel user = dbContext.GetUsuario();

                    ServiceClient client = new ServiceClient();
                    // Uses the class-booking query with sector and ubicacion added, and
                    // tipo_reserva stays 0. Substring(0, 1) keeps exactly one character, so a code
                    // such as "AB-3" sends sector "A" and ubicacion "-3".
                    ResponseMessage response = await client.GetListAllWithParam<ResponseMessage>(Configuration.BaseUrl, "pnl/spapp/wsturnero_reserva_x_fecha?client=" + user.Client + "&id=" + IDDetail + "&socio=" + user.IdUser + "&fecha=" + TurnoFecha + "&tipo_reserva=0" + "&sector="+ cd.Substring(0, 1) +"&ubicacion="+cd.Substring(2));

                    DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                    if (response?.StatusCode == 200)
                    {
                        // Cleared here, but the reload that follows calls LoadDetailTurnos, which
                        // sets IsEnabled to true again once the slot is found.
                        IsEnabled = false;

                        App.MessageSuccess(response.Mensaje);

                    }
                    else
                        App.MessageError(response?.Mensaje ?? "Verifique su conexion a internet");

                }
                catch (Exception)
                {
                    // An exception shows no message, but the reload below still runs and brings
                    // the spot states back from the server.
                    DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                }

                // The page reloads after the request whether it succeeded, failed or threw, so the
                // spot states come from the server again.
                LoadDetailTurnos(IDDetail);

            }
        }

        /// <summary>
        /// Joins the waiting list with tipo_reserva=1. The reply is read as ResponseModel rather
        /// than ResponseMessage, and the page is not reloaded afterwards.
        /// </summary>
        private async void ReservaListaCommandExecuted()
        {
            // Reads the field, not the property, so the request is sent only while loading has
            // left the waiting-list button enabled.
            if (isEnabledLista)
            {
                try
                {
                    DependencyService.Get<IProgressDialog>().ProgressDialogShow();


                    DbContext dbContext = new DbContext();
                    UsuarioModel user = dbContext.GetUsuario();

                    ServiceClient client = new ServiceClient();
                    // tipo_reserva=1 is what sets this request apart from the two bookings on the
                    // same endpoint. No sector or ubicacion is sent.
                    ResponseModel response = await client.GetListAllWithParam<ResponseModel>(Configuration.BaseUrl, "pnl/spapp/wsturnero_reserva_x_fecha?client=" + user.Client + "&id=" + IDDetail + "&socio=" + user.IdUser + "&fecha=" + TurnoFecha + "&tipo_reserva=1");

                    DependencyService.Get<IProgressDialog>().ProgressDialogHide();

                    // The reply type differs from the booking commands, but the outcome depends
                    // only on StatusCode and Mensaje, as it does there.
                    if (response?.StatusCode == 200)
                    {
                        // With the field now false, later runs of this command send nothing until
                        // a new load sets it again. IsVisibleLista stays true.
                        IsEnabledLista = false;

                        App.MessageSuccess(response.Mensaje);

                    }
                    else
                        App.MessageError(response?.Mensaje ?? "Verifique su conexion a internet");

                }
                catch (Exception)
                {
                    // As with the class booking, an exception only hides the dialog.
                    // IsEnabledLista keeps its value, so the member can send the request again.
                    DependencyService.Get<IProgressDialog>().ProgressDialogHide();
                }
            }
        }

        #endregion
    }
}

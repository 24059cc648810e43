namespace NordeTro.Models
{
    /// <summary>
    /// The device's push registration, stored by the platform once it has registered with the
    /// push service.
    /// </summary>
    public class TableToken
    {
        public string PlayerID { get; set; }

        public string Token { get; set; }
    }
}

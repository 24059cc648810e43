/*
 * Supplies a fixed three-option rating list, keyed 1 to 3, for pickers.
 */
using NordeTro.Models;
using System.Collections.Generic;

namespace NordeTro.Services
{
    public class PickerService
    {
        public static List<PickerCustom> GetPickers()
        {
            // A new list is built on each call, so a caller can change it without affecting
            // others.
            return new List<PickerCustom>
            {
                new PickerCustom { Key=1, Value="Bueno"},
                new PickerCustom { Key=2, Value="Regular"},
                new PickerCustom { Key=3, Value="Malo"}
            };
        }
    }
}

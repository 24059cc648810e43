/*
 * An integer key paired with the text shown for it, one picker choice.
 */
namespace NordeTro.Models
{
    public class PickerCustom
    {
        public int Key { get; set; }

        public string Value { get; set; }
    }
}

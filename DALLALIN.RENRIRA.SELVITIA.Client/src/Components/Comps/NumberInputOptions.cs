/*
 * Number type, sign range and decimal digits sent to the validator script.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Client.Components.Comps
{
    public class NumberInputOptions
    {
        public string type { get; set; }

        public string range { get; set; }

        public int digits { get; set; }
    }
}

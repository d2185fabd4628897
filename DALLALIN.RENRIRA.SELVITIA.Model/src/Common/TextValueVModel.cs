/*
 * Pairs a display text with a typed value and flags whether it is the default choice.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    public class TextValueVModel<T>
    {
        public string Text {  get; set; }

        public T Value {  get; set; }

        public bool IsDefault {  get; set; }
    }
}

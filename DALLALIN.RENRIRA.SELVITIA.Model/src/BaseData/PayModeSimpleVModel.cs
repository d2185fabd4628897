/*
 * Reduced pay mode view with number, name and image URL, named in PascalCase unlike PayModeVModel.
 */
namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.BaseData
{
    public class PayModeSimpleVModel
    {
        public string No {  get; set; }
        public string Name { get; set; }
        public string ImageUrl {  get; set; }
    }
}

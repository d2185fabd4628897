/*
 * Text-value tree node; Children starts empty, not null, so leaf nodes need no null check.
 */
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.SELVITIA.Model.ViewModels.Common
{
    public class TextValueChildrenVModel<T>  : TextValueVModel<T>
    {
        public List<TextValueChildrenVModel<T>> Children { get; set; } = new List<TextValueChildrenVModel<T>>();  
    }
}

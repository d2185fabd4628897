using BootstrapBlazor.Components;
using Microsoft.AspNetCore.Components;
using DALLALIN.RENRIRA.AndroidClient.Controls;
using DALLALIN.RENRIRA.AndroidClient.Data;
using DALLALIN.RENRIRA.AndroidClient.Shared;
using System.Collections.Generic;

namespace DALLALIN.RENRIRA.AndroidClient.Pages.PriceTicket
{
    /// <summary>
    /// 标签设计
    /// </summary>
    [Route("/priceticket-design")]
    public partial class PriceTicketDesign : BasePage
    {
        [Inject]
        private BusinessDataService BusinessDataService { get; set; }
        private string labelTempSign;
        private string cbxLabelSpec;
        /// <summary>
        /// All size, padding, count and DPI fields start at 0, and isInit starts false, until they
        /// are assigned.
        /// </summary>
        private int labelWidthCom;
        private int labelHeightCom;
        private int labelRowLengthCom;
        private int labelColumnLength;
        private int labelTopPaddingCom;
        private int labelLeftPaddingCom;
        private int labelColumnNum;
        private int barcodeHeight;
        private bool productNameNewLine;
        private bool printBorder;
        private int barcodeLineWidth;
        /// <summary>
        /// Declared as IEnumerable, so each enumeration may rerun the source if it was built as a
        /// deferred query.
        /// </summary>
        private IEnumerable<SelectedItem> fontSizes;
        private IEnumerable<SelectedItem> rotateSizes;
        private int printDpi;
        private bool isInit;
    }
}

/*
 * Builds a receipt page from a print template and a data source, then turns it into a list of
 * printer rows. Construction walks the template's areas in SortIndex order. It creates one print
 * item per template entry, or, for areas bound to a collection property of the data source, one
 * per entry for each element of that collection. Each item is either a CommonPrintItem or a type
 * named after its ItemCode, built through a cached IL-emitted constructor delegate.
 * GetPrintContent asks PGridUtil to lay the items out in a grid, then emits text, barcode, QR code
 * and image entries.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection.Emit;
using NLog;

namespace DALLALIN.RENRIRA.AndroidBusiness.PrintEngine
{
    public sealed class PrintPage
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// DataSource and PrintFormatMaster must be set before InitializePrintItem, which reads
        /// both. ThrowExceptionWhenNoPrintItem is only stored here.
        /// </summary>
        public PrintPage(BaseDataSource dataSource, BasePrintTemplate printTemplate, int pageWidth, bool throwExceptionWhenNoPrintItem, bool checkOutTicket)
        {
            this.DataSource                   = dataSource;
            this.PrintFormatMaster            = printTemplate;
            this.ThrowExceptionWhenNoPrintItem = throwExceptionWhenNoPrintItem;
            this.InitializePrintItem(pageWidth, checkOutTicket);
        }

        /// <summary>
        /// This overload never asks for an exception when there is no print item, and it treats the
        /// page as a checkout ticket unless told otherwise.
        /// </summary>
        public PrintPage(BaseDataSource dataSource, BasePrintTemplate printTemplate, int pageWidth, bool checkOutTicket = true)
            : this(dataSource, printTemplate, pageWidth, false, checkOutTicket)
        {
        }

        private void InitializePrintItem(int pageWidth, bool checkOutTicket)
        {
            try
            {
                // Requires at least five areas, since area index 4 is read; with fewer, the index
                // error is caught below and rethrown. The flavour item is added to the shared
                // template object itself, so a template passed to several pages gets it only once.
                if (checkOutTicket)
                {
                    if (this.PrintFormatMaster.PrintAreas[4].Items.Find(x => x.ItemCode == PrintItemNameEnums.FlavorNames) == null)
                    {
                        // Width is the full page width passed to the constructor.
                        var flavor = new PrintItemTemplate
                        {
                            ItemCode    = PrintItemNameEnums.FlavorNames,
                            ItemType    = PrintItemType.Text,

                            Align       = PrintItemAlign.Left,///对其方式 左
                            CutType     = PrintItemCutType.ChangeLine,///换行方式 (比如用空格换行)
                            DefaultValue = null,
                            FontColor   = PrintItemFontColor.Red,
                            FontSize    = PrintItemFontSize.Normal,
                            IsPrintEmpty = false,
                            NewLine     = true,
                            Prefix      = "[",///前缀(与Title一同使用)
                            Sort        = 0,///当前打印项序号
                            Suffix      = "]",///后缀（与Title一同使用）
                            Title       = "",///名称（与Prefix，Suffix一同使用）
                            ValueFormat = string.Empty,///值得格式化
                            Width       = pageWidth
                        };
                        this.PrintFormatMaster.PrintAreas[4].Items.Add(flavor);
                    }
                }


                // PrintItems is rebuilt from scratch, and items are appended in area order and
                // then entry order.
                this.PrintItems = new List<IPrintItem>();

                // OrderBy is stable, so areas with equal SortIndex keep their list order. ToList
                // lets ForEach run over a snapshot.
                this.PrintFormatMaster.PrintAreas.OrderBy(t => t.SortIndex).ToList().ForEach(area =>
                {
                    // A loop area reads the property named by LoopDataSourceProperty through
                    // reflection. If the property is missing, GetProperty returns null and the
                    // call throws; if the value is not IEnumerable, the cast fails. Either error
                    // is wrapped below.
                    if (!string.IsNullOrWhiteSpace(area.LoopDataSourceProperty))
                    {
                        BaseDataSource ds = this.DataSource;
                        Type type             = ds.GetType();
                        GetLoopPrintItem(area.Items, (System.Collections.IEnumerable)type.GetProperty(area.LoopDataSourceProperty).GetValue(ds, null), area.AvgSpacing);
                        return;
                    }

                    // Non-loop entries that fail to build (CreatePrintItem returns null) are left
                    // out here.
                    area.Items.ForEach(o =>
                    {
                        IPrintItem printItem = CreatePrintItem(o, this, null);
                        if (printItem != null)
                        {
                            this.PrintItems.Add(printItem);
                        }
                        return;
                    });
                });
            }
            catch (Exception ex)
            {
                // Every failure during initialisation surfaces as a plain Exception whose message
                // carries the original message.
                throw new Exception("初始化打印项出错：" + ex.Message);
            }
        }

        /// <summary>
        /// Creates items row by row: for each element, one item per template entry, with that
        /// element as the item's loop data source. A null collection adds nothing.
        /// </summary>
        private void GetLoopPrintItem(List<PrintItemTemplate> listPrtFormatDetail, System.Collections.IEnumerable list, bool avgSpacing = false)
        {
            if (list != null)
            {
                int rowId = 0;
                int startCount = this.PrintItems.Count;
                foreach (var item in list)
                {
                    rowId++;
                    listPrtFormatDetail.ForEach(o =>
                    {
                        // With avgSpacing, even rows (rowId is 1-based) use a deep clone set to
                        // NewLine and right alignment, which leaves the shared template untouched.
                        // Example: three elements and two entries give items 1–2 and 5–6 from the
                        // originals, and items 3–4 from clones.
                        if (avgSpacing && rowId % 2 == 0)//偶数行左对齐换行
                        {
                            PrintItemTemplate newo = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(o);
                            newo.NewLine           = true;
                            newo.Align             = PrintItemAlign.Right;
                            o                      = newo;
                        }

                        // Null items are kept in loop areas; GetGrid filters them out later.
                        this.PrintItems.Add(PrintPage.CreatePrintItem(o, this, item));
                        return;
                    });
                }
                // startCount limits this step to items added by this call, so an empty collection
                // leaves a previous area's last item alone. The template is cloned before NewLine
                // is forced, so other items sharing it are unaffected.
                if (avgSpacing && this.PrintItems.Count > startCount && this.PrintItems[this.PrintItems.Count - 1] != null)
                {
                    PrintItemTemplate newlastItem = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(this.PrintItems[this.PrintItems.Count - 1].PrintFormatDetailInfo);
                    newlastItem.NewLine                          = true; //最后一行强制数字换行
                    this.PrintItems[this.PrintItems.Count - 1].PrintFormatDetailInfo = newlastItem;
                }
            }
        }

        /// <summary>
        /// Returns, as object, a delegate that calls objectType's constructor taking one
        /// PrintItemTemplate; the caller casts it to CreatePrintItemDelegate. Delegates are built
        /// once per type with DynamicMethod and kept in a static cache. The second lookup under the
        /// lock stops two callers that both missed from emitting the same method twice.
        /// </summary>
        public static object ObjectInstantiaterNew(Type objectType)
        {
            if (!_createInstanceDelegateList.TryGetValue(objectType, out var creator))
            {
                lock (lockerCreatePrintItemDelegate)
                {
                    if (!_createInstanceDelegateList.TryGetValue(objectType, out creator))
                    {
                        DynamicMethod dynamicMethod = new DynamicMethod("Create_" + objectType.Name, objectType, new Type[] { typeof(PrintItemTemplate) });
                        // If the type has no such constructor, GetConstructor returns null and
                        // building the delegate fails, which CreatePrintItem catches.
                        var ctor      = objectType.GetConstructor(new Type[] { typeof(PrintItemTemplate) });
                        var generator = dynamicMethod.GetILGenerator();
                        generator.Emit(OpCodes.Ldarg_0);
                        generator.Emit(OpCodes.Newobj, ctor);
                        generator.Emit(OpCodes.Ret);
                        creator = (CreatePrintItemDelegate)dynamicMethod.CreateDelegate(typeof(CreatePrintItemDelegate));
                        _createInstanceDelegateList[objectType] = creator;
                    }
                }
            }

            return creator;
        }

        /// <summary>
        /// Returns null after logging any error. Common items share the caller's template object,
        /// while manually created items get a deep clone, so per-item changes to the template stay
        /// local.
        /// </summary>
        public static IPrintItem CreatePrintItem(PrintItemTemplate printFormatDetailInfo, PrintPage page, object loopItemDataSource)
        {
            try
            {
                IPrintItem printItem;
                // Every item code without the ManualCreate attribute goes to CommonPrintItem,
                // which receives the loop data source even when it is null.
                var              flag = PrintPage.IsUseCommonPrintItem(printFormatDetailInfo.ItemCode);
                if (flag)
                {
                    printItem                    = (IPrintItem)new CommonPrintItem(printFormatDetailInfo);
                    printItem.LoopItemDataSource = loopItemDataSource;
                    printItem.PrintPage          = page;
                    return printItem;
                }

                PrintItemTemplate newitem = ObjectCopyUtil.DeepCloneByEmit<PrintItemTemplate>(printFormatDetailInfo);
                if (!string.IsNullOrWhiteSpace(newitem.ItemCode.ToString()))
                {
                    // The type name is built as this namespace, then ".", then ItemCode followed
                    // by "PrintItem"; for example, an ItemCode of FlavorNames would look for
                    // FlavorNamesPrintItem. Type.GetType without an assembly name searches only
                    // the calling assembly and the core library. An unresolved name gives a null
                    // type, the cache lookup then throws, and the catch below returns null.
                    printItem = (ObjectInstantiaterNew(Type.GetType(nameSpace + "." + newitem.ItemCode.ToString() + "PrintItem")) as CreatePrintItemDelegate)(newitem) as IPrintItem;
                    if (loopItemDataSource != null)
                    {
                        printItem.LoopItemDataSource = loopItemDataSource;
                    }
                    if (printItem != null)
                    {
                        printItem.PrintPage = page;
                    }
                    else
                    {
                        logger.Error("未找到" + newitem.ItemCode.ToString() + "PrintItem 构造函数资源！");
                    }
                    return printItem;
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, $"构建小票打印项--ItemCode:{printFormatDetailInfo.ItemCode}] -->失败：");
            }
            return null;
        }

        /// <summary>
        /// Looks up the enum field named by the value; only a field carrying ManualCreate returns
        /// false. Values with no matching field, such as undefined numeric values, fall back to
        /// true.
        /// </summary>
        private static bool IsUseCommonPrintItem(PrintItemNameEnums enumValue)
        {
            Type type = typeof(PrintItemNameEnums);
            string require    = string.Concat(type.ToString(), ".", enumValue.ToString());
            System.Reflection.FieldInfo fInfo = type.GetField(enumValue.ToString());
            string remark     = string.Empty;
            bool useCommon    = true;
            if (fInfo != null)
            {
                Attribute mAttribute = System.Attribute.GetCustomAttribute(fInfo, typeof(ManualCreate));
                if (mAttribute != null && mAttribute is ManualCreate)
                {
                    useCommon = false;
                }
            }
            return useCommon;
        }

        /// <summary>
        /// Flattens each grid row into printer entries in cell order. Consecutive text cells are
        /// joined into one entry that takes the font and alignment of the last of them. A barcode
        /// or QR cell first flushes any pending text, then adds its own entry. Example: the cells
        /// text "A", text "B" and barcode "123" give two entries, "AB" and the barcode.
        /// </summary>
        public List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent> GetPrintContent()
        {
            List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent> listContent;
            PGrid                                                         grid;
            GetGrid(out grid, out listContent);
            grid.Rl.ForEach(row =>
            {
                StringBuilder sbContent                                   = new StringBuilder();
                DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent model = new DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent
                {
                    Content = new StringBuilder(),
                };
                var isTextRow = false;
                foreach (PCell cell in row.Cl)
                {
                    switch (cell.CellType)
                    {
                        case PCellType.Text:
                            model.Content.Append(cell.Txt);
                            model.Format = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.RowFormat.None;
                            this.SetFontAndAlign(cell, model);
                            isTextRow = true;
                            break;
                        case PCellType.Image:
                            // Image cells without a file path are ignored; otherwise the entry
                            // carries the path in BitmapFile and is added at once.
                            if (!string.IsNullOrWhiteSpace(cell.Img))
                            {
                                model.Content = new StringBuilder();
                                model.Content.Append(cell.Txt);
                                model.Format     = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.RowFormat.Bitmap;
                                model.BitmapFile = cell.Img;
                                listContent.Add(model);
                                isTextRow        = false;
                            }
                            break;
                        case PCellType.BarCode:
                            if (isTextRow)
                            {
                                listContent.Add(model);
                                model = new DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent();
                            }
                            model.Content = new StringBuilder();
                            model.Content.Append(cell.Barcode);
                            model.Format = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.RowFormat.Barcode;
                            this.SetFontAndAlign(cell, model);
                            listContent.Add(model);
                            isTextRow = false;
                            break;
                        case PCellType.QRCode:
                            if (isTextRow)
                            {
                                listContent.Add(model);
                                model = new DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent();
                            }
                            model.Content = new StringBuilder();
                            model.Content.Append(cell.QRCode);
                            model.Format = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.RowFormat.QRCode;
                            this.SetFontAndAlign(cell, model);
                            listContent.Add(model);
                            isTextRow = false;
                            break;
                    }
                }
                //逐行打印
                if (isTextRow)
                {
                    // Text still pending at the end of the row is added here; a row with no
                    // printable cells adds nothing.
                    listContent.Add(model);
                }
            });
            return listContent;
        }

        /// <summary>
        /// Maps the template's font size and alignment to printer styles. Sizes not listed print
        /// normal, and alignments not listed print left.
        /// </summary>
        private void SetFontAndAlign(PCell cell, DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent model)
        {
            //设置字体
            switch (cell.Fst)
            {
                case PrintItemFontSize.DoubleHeightWidth:
                    model.FontStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.FontStyle.倍宽倍高;
                    break;
                case PrintItemFontSize.DoubleHeight:
                    model.FontStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.FontStyle.倍高字体;
                    break;
                case  PrintItemFontSize.DoubleWidth:
                    model.FontStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.FontStyle.倍宽字体;
                    break;
                default:
                    model.FontStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.FontStyle.正常字体;
                    break;
            }
            //设置对其方式
            switch (cell.Hl)
            {
                case  PrintItemAlign.Left:
                    model.AlignStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.AlignStyle.居左;
                    break;
                case PrintItemAlign.Center:
                    model.AlignStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.AlignStyle.居中;
                    break;
                case PrintItemAlign.Right:
                    model.AlignStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.AlignStyle.居右;
                    break;
                default:
                    model.AlignStyle = DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Printer.AlignStyle.居左;
                    break;
            }
        }

        /// <summary>
        /// Collects each non-null item's template and current Value into two lists with matching
        /// indexes, which PGridUtil lays out into rows. listContent is returned empty, for the
        /// caller to fill.
        /// </summary>
        public void GetGrid(out PGrid grid, out List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent> listContent)
        {
            List<PrintItemTemplate> listPrintItem = new List<PrintItemTemplate>();
            List<object>            listValue     = new List<object>();
            this.PrintItems.ForEach(o =>
            {
                if (o != null)
                {
                    listPrintItem.Add(o.PrintFormatDetailInfo);
                    listValue.Add(o.Value);
                }
                return;
            });
            var pGridUtil = new PGridUtil();
            grid = pGridUtil.GetPrintGrid(listPrintItem, listValue);
            listContent = new List<DALLALIN.RENRIRA.AndroidBusiness.PrintEngine.Define.PrintContent>();
        }

        /// <summary>
        /// Sets up the lock, and the namespace prefix used to resolve manually created item types,
        /// before any instance exists.
        /// </summary>
        static PrintPage()
        {
            lockerCreatePrintItemDelegate     = new object();
            lockerCreateLoopPrintItemDelegate = new object();
            nameSpace                         = typeof(PrintPage).Namespace;
        }

        public List<IPrintItem> PrintItems { get; set; }

        public BaseDataSource DataSource { get;  set; }

        public bool ThrowExceptionWhenNoPrintItem { get; set; }

        public BasePrintTemplate PrintFormatMaster { get; set; }

        /// <summary>
        /// Holds the constructor delegates for each item type, shared by all pages for the life of
        /// the process.
        /// </summary>
        private static Dictionary<Type, CreatePrintItemDelegate> _createInstanceDelegateList = new Dictionary<Type, CreatePrintItemDelegate>();
        private static Dictionary<Type, CreateLoopPrintItemDelegate> _createLoopPrintItemDelegateList = new Dictionary<Type, CreateLoopPrintItemDelegate>();

        private static object lockerCreatePrintItemDelegate;

        private static object lockerCreateLoopPrintItemDelegate;

        private static readonly string nameSpace;
        public delegate object CreatePrintItemDelegate(PrintItemTemplate format);

        public delegate object CreateLoopPrintItemDelegate(PrintItemTemplate format, object obj);
    }
}

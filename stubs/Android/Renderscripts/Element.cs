// Stand-in for Mono.Android's Android.Renderscripts.Element: the type of one cell of an allocation.
namespace Android.Renderscripts
{
    public class Element : Java.Lang.Object
    {
        private Element(int bytesPerCell)
        {
            BytesPerCell = bytesPerCell;
        }

        /// <summary>
        /// Size of one cell in bytes.
        /// </summary>
        public int BytesPerCell { get; }

        public static Element U8(RenderScript rs) => new Element(1);

        public static Element U8_4(RenderScript rs) => new Element(4);

        public static Element RGBA_8888(RenderScript rs) => new Element(4);
    }
}

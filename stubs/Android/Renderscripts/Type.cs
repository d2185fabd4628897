// Stand-in for Mono.Android's Android.Renderscripts.Type: the shape of an allocation (element, X and
// Y size), made with Type.Builder.
namespace Android.Renderscripts
{
    public class Type : Java.Lang.Object
    {
        private Type(Element element, int x, int y)
        {
            Element = element;
            X = x;
            Y = y;
        }

        public Element Element { get; }

        public int X { get; }

        public int Y { get; }

        /// <summary>
        /// Number of cells (X times Y, Y counting as 1 when not set).
        /// </summary>
        public int Count => X * Math.Max(Y, 1);

        public class Builder : Java.Lang.Object
        {
            private readonly Element _element;
            private int _x;
            private int _y;

            public Builder(RenderScript rs, Element e)
            {
                _element = e;
            }

            public Builder SetX(int value)
            {
                _x = value;
                return this;
            }

            public Builder SetY(int value)
            {
                _y = value;
                return this;
            }

            public Type Create() => new Type(_element, _x, _y);
        }
    }
}

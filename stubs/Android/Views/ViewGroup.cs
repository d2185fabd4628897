// Stand-in for Mono.Android's Android.Views.ViewGroup: a view holding child views.
namespace Android.Views
{
    public class ViewGroup : View
    {
        private readonly List<View> _children = new();

        public int ChildCount => _children.Count;

        public View GetChildAt(int index)
        {
            return index >= 0 && index < _children.Count ? _children[index] : null;
        }

        /// <summary>
        /// Unlike Android, which throws IllegalStateException when the child already has a parent,
        /// this stub adds it anyway and resets its Parent, while the old parent keeps it too.
        /// </summary>
        public void AddView(View child)
        {
            _children.Add(child);
            child.Parent = this;
        }

        public void RemoveAllViews()
        {
            foreach (var child in _children)
            {
                child.Parent = null;
            }
            _children.Clear();
        }

        public override T FindViewById<T>(int id)
        {
            return base.FindViewById<T>(id) ?? _children.Select(c => c.FindViewById<T>(id)).FirstOrDefault(v => v != null);
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;

            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }

            public int Height { get; set; }
        }
    }
}

// Stand-in for Mono.Android's Android.Content.IntentFilter: the broadcast actions a receiver takes.
namespace Android.Content
{
    public class IntentFilter : Java.Lang.Object
    {
        private readonly List<string> _actions = new();

        public void AddAction(string action)
        {
            _actions.Add(action);
        }

        public bool HasAction(string action) => _actions.Contains(action);
    }
}

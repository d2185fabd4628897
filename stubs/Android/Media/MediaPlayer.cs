// Stand-in for Mono.Android's Android.Media.MediaPlayer: plays an audio file. This machine has no
// audio output: a prepared file "plays" in no time, so IsPlaying is false again as soon as Start
// returns and the completion listener hears of it.
using Android.Content;

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
        private static int _lastSessionId;

        private string _path;
        private bool _prepared;
        private IOnCompletionListener _onCompletionListener;
        private IOnErrorListener _onErrorListener;

        public MediaPlayer()
        {
            AudioSessionId = Interlocked.Increment(ref _lastSessionId);
        }

        public int AudioSessionId { get; }

        public bool IsPlaying { get; private set; }

        public Stream AudioStreamType { get; private set; }

        public void SetAudioStreamType(Stream streamtype)
        {
            AudioStreamType = streamtype;
        }

        public void SetDataSource(Context context, Android.Net.Uri uri)
        {
            var text = uri.ToString();
            _path = text.StartsWith("file://", StringComparison.OrdinalIgnoreCase) ? new System.Uri(text).LocalPath : text;
        }

        /// <summary>
        /// Readies the data source; throws an IOException when the file cannot be read.
        /// </summary>
        public void Prepare()
        {
            if (!System.IO.File.Exists(_path))
            {
                throw new Java.IO.IOException($"Prepare failed.: status=0x1 ({_path})");
            }
            _prepared = true;
        }

        public void Start()
        {
            if (!_prepared)
            {
                _onErrorListener?.OnError(this, MediaError.Unknown, 0);
                return;
            }
            IsPlaying = false;
            _onCompletionListener?.OnCompletion(this);
        }

        public void SetOnCompletionListener(IOnCompletionListener listener)
        {
            _onCompletionListener = listener;
        }

        public void SetOnErrorListener(IOnErrorListener listener)
        {
            _onErrorListener = listener;
        }

        public void Release()
        {
            IsPlaying = false;
            _prepared = false;
        }

        public interface IOnCompletionListener
        {
            void OnCompletion(MediaPlayer mp);
        }

        public interface IOnErrorListener
        {
            bool OnError(MediaPlayer mp, MediaError what, int extra);
        }
    }
}

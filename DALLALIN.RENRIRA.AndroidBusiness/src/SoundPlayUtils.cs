/*
 * Plays audio from URI strings with Android MediaPlayer on background tasks, and tracks each
 * active player by its audio session id in a shared set. The completion and error listeners remove
 * that id and release the player. The polling loop in PlayVoice ends once its id is gone or
 * playback stops, so the returned task finishes around the end of playback. Play runs several
 * paths one after another by awaiting each task.
 */
using Android.Media;
using Android.Runtime;
using System.Diagnostics.CodeAnalysis;
using Application = Android.App.Application;

namespace DALLALIN.RENRIRA.AndroidBusiness;

public class SoundPlayUtils
{
    /// <summary>
    /// Delay in milliseconds between checks of the polling loop in PlayVoice.
    /// </summary>
    public const int PLAY_SLEEP_TIME = 20;
    /// <summary>
    /// Session ids of players still playing; adds and removes are done under locker.
    /// </summary>
    private static readonly HashSet<int> playerPlayStatus = new();
    private static readonly object locker = new();

    public static Task PlayVoice([NotNull] string path)
    {
        return Task.Run(async () =>
        {
            MediaPlayer player = new();
            player.SetAudioStreamType(Android.Media.Stream.Music);
            player.SetDataSource(Application.Context.ApplicationContext, Android.Net.Uri.Parse(path));
            player.Prepare();
            player.Start();
            player.SetOnCompletionListener(new MediaPlayerOnCompletionListener());
            player.SetOnErrorListener(new MediaPlayerOnErrorListener());
            var sessionId = player.AudioSessionId;
            lock (locker)
            {
                playerPlayStatus.Add(sessionId);
            }
            try
            {
                // Exits when a listener has removed this session id or the player reports it is no
                // longer playing.
                while (playerPlayStatus.Contains(sessionId) && player.IsPlaying)
                {
                    await Task.Delay(PLAY_SLEEP_TIME);
                }
            }
            catch
            {
            }
        });
    }

    public static async Task Play([NotNullWhen(true)] List<string> paths)
    {
        if (paths == null || paths.Count == 0)
        {
            return;
        }

        // A single path is started without awaiting, so Play can return before playback ends;
        // several paths are awaited in turn so they never overlap.
        if (paths.Count == 1)
        {
            var path = paths[0];
            PlayVoice(path);
        }
        else
        {
            foreach (var path in paths)
            {
                await PlayVoice(path);
            }
        }
    }

    public static Task PlaySound(string path)
    {
        return PlayVoice(path);
    }

    public class MediaPlayerOnErrorListener : Java.Lang.Object, MediaPlayer.IOnErrorListener
    {
        public bool OnError(MediaPlayer? mp, [GeneratedEnum] MediaError what, int extra)
        {
            try
            {
                var sessionId = mp?.AudioSessionId;
                lock (locker)
                {
                    playerPlayStatus.Remove(sessionId.Value);
                }
                mp?.Release();
                mp?.Dispose();
            }
            catch
            {
            }
            // Returning true marks the error as handled, so MediaPlayer does not also invoke the
            // completion listener.
            return true;
        }
    }
    public class MediaPlayerOnCompletionListener : Java.Lang.Object, MediaPlayer.IOnCompletionListener
    {
        public void OnCompletion(MediaPlayer? mp)
        {
            var sessionId = mp?.AudioSessionId;
            lock (locker)
            {
                playerPlayStatus.Remove(sessionId.Value);
            }
            mp?.Release();
            mp?.Dispose();
        }
    }
}

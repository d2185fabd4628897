/*
 * Plays the scan-success sound, creating the player from the packaged wav file on first use and
 * reusing it afterwards. Errors are logged as warnings, not thrown. If creating the player fails,
 * the next call tries again.
 */
using Plugin.Maui.Audio;
using DALLALIN.RENRIRA.SELVITIA.Common;

namespace DALLALIN.RENRIRA.SELVITIA.Client.Common;

public class SoundPlayer
{
    AsyncAudioPlayer? _playerForScanSuccess;

    public async Task PlayForScanSuccess(CancellationToken cancellationToken)
    {
        try
        {
            if (_playerForScanSuccess == null)
            {
                var stream = await FileSystem.OpenAppPackageFileAsync("scan_success.wav");
                _playerForScanSuccess = AudioManager.Current.CreateAsyncPlayer(stream);
            }

            await _playerForScanSuccess.PlayAsync(cancellationToken);
        }
        catch (Exception e)
        {
            LogUtil.Warn($"扫码音频播放，异常：{e}");
        }
    }
}

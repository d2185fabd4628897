/*
 * Plays the packaged newOrder.wav file when the sound type is WAIMAI; any other value does
 * nothing, and the method returns without waiting for the sound to finish.
 */
using Plugin.Maui.Audio;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils;

public class VoicePlayerUtils
{
    public static async Task PlayWaimaiSound(WaimaiSoundEnum soundTye)
    {
        if (soundTye == WaimaiSoundEnum.WAIMAI)
        {
            var player = AudioManager.Current.CreatePlayer(await Microsoft.Maui.Storage.FileSystem.OpenAppPackageFileAsync("newOrder.wav"));
            player.Play();
        }
    }
}

/*
 * Declares one private AsyncAudioPlayer field from Plugin.Maui.Audio, named for scan success.
 */
using Plugin.Maui.Audio;

namespace DALLALIN.RENRIRA.AndroidClient.Common;

public class SoundPlayer
{
	private AsyncAudioPlayer _playerForScanSuccess;
}

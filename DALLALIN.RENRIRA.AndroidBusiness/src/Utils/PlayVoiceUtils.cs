/*
 * Speaks short Chinese announcements by queuing text, turning each comma-separated segment into a
 * cached MP3 and playing the segments together. Play adds text to a shared queue, and the first
 * call starts a single background loop (StartPlay). That loop runs for the life of the process
 * because _isStarted is never reset. The loop strips file-name characters, fetches missing
 * segments from CommonApi.CreateTTS into the AutoPlayVoice folder under the app base directory,
 * and hands the files that exist to SoundPlayUtils.Play. PlayReceiveMoney and PlayFailState build
 * that text from payment events and settings before calling Play.
 */
using System.Collections.Concurrent;
using System.Text.RegularExpressions;
using DALLALIN.RENRIRA.AndroidBusiness.Apis;
using DALLALIN.RENRIRA.AndroidBusiness.Printers;
using DALLALIN.RENRIRA.AndroidModel;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils;

public class PlayVoiceUtils
{
    static NLog.Logger logger = NLog.LogManager.GetCurrentClassLogger();

    /// <summary>
    /// Shared by every caller of Play and the StartPlay loop; ConcurrentQueue lets them enqueue and
    /// dequeue without taking locker.
    /// </summary>
    private static ConcurrentQueue<string> ttsTxt = new();
    private static readonly object locker = new object();

    /// <summary>
    /// Set once under locker and never cleared, so only the first Play call starts the loop.
    /// </summary>
    private static bool _isStarted = false;
    public static void Play(string txt, bool playVice = false)
    {
        // Text is queued before the start check, so the running loop picks it up whether this call
        // or an earlier one started it.
        ttsTxt.Enqueue(txt);
        if (!_isStarted)
        {
            lock (locker)
            {
                // Checked again inside the lock so two threads that both saw false do not start
                // two loops.
                if (!_isStarted)
                {
                    _isStarted = true;
                      Task.Factory.StartNew(StartPlay);
                }
            }
        }
    }

    private static async Task StartPlay()
    {
        while (true)
        {
            try
            {
                if (ttsTxt.TryDequeue(out var content))
                {
                    // Each segment later becomes a file name, so these path and file-name
                    // characters are removed first.
                    foreach (string item in filterStrings)
                    {
                        content = content.Replace(item, "");
                    }

                    if (!string.IsNullOrWhiteSpace(content))
                    {
                        // Commas mark the segments: "微信收款,12.50元" becomes "微信收款" and "12.50元",
                        // each cached as its own mp3 named after its text, so a repeated phrase is
                        // synthesized only once.
                        var contents = content.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                        //先下载所有的，然后逗号分割后一起播放
                        foreach (var item in contents)
                        {
                            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoPlayVoice", $"{item}.mp3");
                            if (!File.Exists(fileName))
                            {
                                // Only segments without a cached file are sent for synthesis; the
                                // JSON reply deserializes into the raw audio bytes written to
                                // disk.
                                var respString = await new CommonApi().CreateTTS(item);
                                if (!string.IsNullOrWhiteSpace(respString))
                                {
                                    var reply = Newtonsoft.Json.JsonConvert.DeserializeObject<byte[]>(respString);
                                    if (!Directory.Exists(Path.GetDirectoryName(fileName)))
                                    {
                                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                                    }
                                    await File.WriteAllBytesAsync(fileName, reply);
                                }
                                else
                                {
                                    // An empty synthesis reply leaves no file, so this segment is
                                    // left out of the playback list below rather than retried.
                                    await Task.Delay(100);
                                }
                            }
                        }

                        // The second pass collects only files that now exist, in the segment order
                        // of the text.
                        List<string> files = new List<string>();

                        foreach (var item in contents)
                        {
                            var fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "AutoPlayVoice", $"{item}.mp3");
                            if (File.Exists(fileName))
                            {
                                files.Add(fileName);
                            }
                        }

                        // Awaited, so the next queued text is not taken until this playback task
                        // completes.
                        await SoundPlayUtils.Play(files);
                    }
                    else
                    {
                        // Text that is empty after filtering is discarded; continue skips the
                        // shared delay at the end of the loop.
                        await Task.Delay(100);
                        continue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and the loop keeps running; the text that failed is not
                // requeued.
                logger.Error(ex, "获取tts合成错误");
            }

            // Pauses between items and makes an empty queue poll every 100 ms.
            await Task.Delay(100);
        }
    }

    public static void PlayReceiveMoney(ReceiveMoneyTypeEnum receiveType, string amountStr)
    {
        try
        {
            // Nothing is announced while UsbScanBox.IsConnection is true, or when the
            // close_paysuccess_voice setting is on (it defaults to off).
            if (UsbScanBox.IsConnection)
            {
                return;
            }

            var isClose = BusinessDataCache.Cache.GlobalConfigBoolValue("close_paysuccess_voice", false);
            if (isClose)
            {
                return;
            }

            var amoutTxt = "";
            // Each prefix ends with a comma so the channel name and the amount become separate
            // cached segments; an unlisted type leaves the prefix empty and only the amount is
            // spoken.
            switch (receiveType)
            {
                case ReceiveMoneyTypeEnum.ALIPAY:
                    amoutTxt = "支付宝收款,";
                    break;
                case ReceiveMoneyTypeEnum.WECHAT:
                    amoutTxt = "微信收款,";
                    break;
                case ReceiveMoneyTypeEnum.ELECTRONIC_CURRENCY:
                    amoutTxt = "数字人民币收款,";
                    break;
                case ReceiveMoneyTypeEnum.BESTPAY:
                    amoutTxt = "翼支付收款,";
                    break;
                case ReceiveMoneyTypeEnum.UNIONPAY:
                    amoutTxt = "银联云闪付收款,";
                    break;
            }

            // Example: ALIPAY with "8.8" gives "支付宝收款,8.8元".
            amoutTxt = $"{amoutTxt}{amountStr}元";

            Play(amoutTxt);
        }
        catch (Exception ex)
        {
            logger.Error(ex, $"播放收款金额异常");
        }
    }

    public static void PlayFailState(string playVoice)
    {
        try
        {
            // Failure announcements are opt-in: nothing plays unless the PAYFAIL_VOICE setting is
            // true.
            var isPlayVoice = BusinessDataCache.Cache.GlobalConfigBoolValue(BusinessConsts.PAYFAIL_VOICE, false);
            if (!isPlayVoice)
            {
                return;
            }

            if (!string.IsNullOrWhiteSpace(playVoice))
            {
                // Keeps only characters from 一 to 龥, the common CJK ideograph range, and joins
                // them, so "支付失败(1001)" becomes "支付失败". Digits, Latin text and punctuation, commas
                // included, are dropped, so the result plays as one segment.
                Regex regex = new Regex("[一-龥]");
                MatchCollection matches = regex.Matches(playVoice);
                var content = string.Empty;
                foreach (var match in matches)
                {
                    if (match is Match m)
                    {
                        content += m.Value;
                    }
                }

                if (!string.IsNullOrWhiteSpace(content))
                {
                    Play(content);
                }
            }
        }
        catch (Exception ex)
        {
            logger.Error(ex, $"播放支付状态语音异常");
        }
    }

    /// <summary>
    /// StartPlay removes these from every queued text; the asterisk and question-mark entries match
    /// only when surrounded by spaces.
    /// </summary>
    private static string[] filterStrings = new string[]
    {
        @"\",
        "/",
        ":",
        " * ",
        " ? ",
        "\"",
        "<",
        ">",
        "|"
    };
}

/*
 * Drives one serial-port scale for the whole process through the Instance singleton. StartEngine
 * reads the scale settings, opens the port with a brand-specific receive handler and, for most
 * brands, starts a timer whose ticks either send a poll request or only count silent intervals.
 * Each receive handler collects bytes into a buffer, finds a complete frame and parses it into
 * Weight and Status, whose setters broadcast notifications through EventsManager. ClearZero and
 * PeelSkin pause the timer, send brand commands and return a result flag that the reply parsers
 * may set while the command is in progress. CloseEngine stops the timer, detaches the handler and
 * closes the port.
 */
using DALLALIN.RENRIRA.AndroidCommon;
using DALLALIN.RENRIRA.AndroidModel;
using System;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace DALLALIN.RENRIRA.AndroidBusiness.Utils
{
    public class WeightUtils
    {
        #region 串口类
        /// <summary>
        /// The open port for the configured brand. StartEngine replaces it with a new instance on
        /// each start, and CloseEngine closes it and sets it to null; the clear-zero and peel
        /// helpers reopen it with the saved port settings whenever they find it closed.
        /// </summary>
        private SerialPortExtension serialPort;
        #endregion
        /// <summary>
        /// Reassembly buffer used only by the ADSP handler; a 26-byte frame accumulates here across
        /// receive events before ParseADSPData reads it.
        /// </summary>
        byte[] adspSerialBytes = new byte[] { };
        /// <summary>
        /// Reassembly buffer shared by every other receive handler. Only one brand is active at a
        /// time, so the handlers do not compete for it, and each handler empties it when it
        /// resynchronises or after parsing a frame.
        /// </summary>
        byte[] serialBytes = new byte[] { };
        /// <summary>
        /// Result flags for the last clear-zero, peel and cash-box commands. The public command
        /// methods reset them, the reply parsers may set them while a command waits between sends,
        /// and the command methods return the field rather than a local, which is how a reply from
        /// the scale reaches the caller.
        /// </summary>
        private bool _clearZeroResult = false;
        private bool _peelSkinResult = false;
        private bool _openCashBoxResult = false;
        /// <summary>
        /// Starts as 无称, so a scale that was never started reports that state; StartEngine
        /// overwrites it.
        /// </summary>
        private WeightStatusEnum _status = WeightStatusEnum.无称;
        /// <summary>
        /// 重量状态
        /// </summary>
        public WeightStatusEnum Status
        {
            get { return _status; }
            set
            {
                // Every assignment is broadcast, even when the value does not change, so each
                // parsed frame produces a steelyard_status:notify message.
                _status = value;
                EventsManager.MsgEvent.Send("steelyard_status:notify", _status);
            }
        }

        private decimal _weight = 0.000M;
        /// <summary>
        /// 重量
        /// </summary>
        public decimal Weight
        {
            get
            {
                return _weight;
            }
            set
            {
                // When the steelyard_unit_use_jin setting is on, every incoming value is doubled
                // before rounding to three places, for all brands alike. Example: a parser sets
                // 1.234 and the stored value becomes 2.468; with the setting off it stays 1.234.
                // The notification carries the stored value, not the input.
                _weight = OrderUtils.ToRound(_weightResult2UnitJin ? value * 2 : value, 3);
                EventsManager.MsgEvent.Send("steelyard_weight:notify", _weight);
            }
        }

        /// <summary>
        /// Guards creation of the singleton in Instance; being static, it is a single lock for the
        /// whole process.
        /// </summary>
        private static object _lock = new();
        /// <summary>
        /// Set while TimerQueryWeight runs so that a tick firing before the previous one finished
        /// returns at once instead of sending a second poll.
        /// </summary>
        private static bool _isQuerying = false; //查询状态
        /// <summary>
        /// Polling timer. System.Timers.Timer raises Elapsed on thread-pool threads, which is why
        /// TimerQueryWeight has its own re-entry guard. It is null for the 凯士 brands, which never
        /// create one, and after CloseEngine.
        /// </summary>
        private System.Timers.Timer timer;
        /// <summary>
        /// Scale settings loaded by LoadSteelyard on the first StartEngine and reused by later
        /// starts. Its Name selects the branch in every per-brand switch in this class.
        /// </summary>
        private SteelyardParam steelyardParam;
        /// <summary>
        /// Count of timer ticks since the last received chunk. Every receive handler except the 凯士
        /// one sets it back to 0 on any incoming bytes, so it measures silence rather than failed
        /// parses. TimerQueryWeight raises 异常 when it reaches the limit.
        /// </summary>
        private int ps1xQueryTimes = 0;

        private static WeightUtils _instance = null;
        public static WeightUtils Instance
        {
            get
            {
                // Double-checked creation: the outer test skips the lock once the instance exists,
                // and the inner test stops two threads that both passed the outer test from
                // building two instances.
                if (_instance == null)
                {
                    lock (_lock)
                    {
                        if (_instance == null)
                        {
                            _instance = new WeightUtils();
                        }
                    }
                }
                return _instance;
            }
        }
        /// <summary>
        /// Static, so the jin setting applies to the shared instance. It is refreshed only when
        /// SettingChanged runs, which StartEngine does on every start.
        /// </summary>
        private static bool _weightResult2UnitJin = false;

        /// <summary>
        /// 秤配置发生变化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
        /// <returns></returns>
        protected async Task SettingChanged(object sender, EventsManager.MsgEventArgs args)
        {
            // Neither sender nor args is read, which lets StartEngine call this with null args
            // just to pick up the current setting.
            _weightResult2UnitJin = BusinessDataCache.Cache.GlobalConfigBoolValue("steelyard_unit_use_jin");
            await Task.CompletedTask;
        }

        /// <summary>
        /// 加载配置
        /// </summary>
        /// <returns></returns>
        public SteelyardParam LoadSteelyard()
        {
            SteelyardParam param = null;
            // An empty or missing SteelyardDeviceParameter value yields a default SteelyardParam
            // without any deserialisation attempt; otherwise the stored JSON is deserialised as
            // is.
            string json = BusinessDataCache.Cache.GlobalConfigStringValue("SteelyardDeviceParameter");
            if (string.IsNullOrEmpty(json))
            {
                param = new SteelyardParam();
            }
            else
            {
                param = JsonUtils.Deserialize<SteelyardParam>(json);
            }
            return param;
        }

        /// <summary>
        /// Silent-tick limits for TimerQueryWeight: 5 for most brands and 20 for the 迪宝 G4 branch.
        /// With a 1000 ms interval, a limit of 5 means 异常 is raised on the sixth silent tick, about
        /// six seconds after the last data.
        /// </summary>
        private readonly int ps1xMaxErrorTimes = 5;
        private readonly int dbgMaxErrorTimes = 20;
        /// <summary>
        /// 起动引擎
        /// </summary>
        /// <returns>启动是否成功，返回true 否则 false</returns>
        public async Task<bool> StartEngine()
        {
            // Stays false unless the brand's Open call succeeds, so an early return, an unlisted
            // brand or an exception before Open all report failure.
            bool state = false;

            try
            {
                //是否正在启动
                if (StartingFlag)
                {
                    // StartingFlag stays true after a start until CloseEngine clears it. A second
                    // call without a close therefore returns false and leaves the running port and
                    // timer untouched.
                    return false;
                }
                //平台未启用电子称，比如盘点
                if (!BusinessDataCache.Cache.GlobalConfigBoolValue("SteelyardEnable"))
                {
                    // With the scale disabled in global config, the status becomes 无称 and nothing
                    // is opened.
                    Status = WeightStatusEnum.无称;
                    return false;
                }
                await SettingChanged(this, null);
                // The flag is set before the port is opened, so it stays set even if opening
                // fails; only CloseEngine clears it.
                StartingFlag = true;
                // Provisional status before the port opens. A failed open replaces it with 异常, and
                // the first parsed frame replaces it with a real reading.
                Status = WeightStatusEnum.稳定;
                if (steelyardParam == null)
                {
                    steelyardParam = LoadSteelyard();
                }
                // Brands that are polled with a request use the configured Rate as the timer
                // interval. Brands that push data on their own use defaultRate, 1000 ms, because
                // their timer only counts silent ticks.
                int rateInterval = steelyardParam.Rate;
                int defaultRate = 1000;
                // Each branch follows the same order: create a new port, attach the brand handler,
                // open with a brand reader, then on success optionally send a first request and
                // start a timer; on failure set 异常. A brand not listed here leaves state false and
                // opens nothing.
                switch (steelyardParam.Name)
                {
                    case SteelyardBrandEnum.顶尖_PS1:
                        {
                            serialPort = new();
                            // Removing before adding keeps a single subscription even if the
                            // handler was attached earlier; on a fresh object the removal does
                            // nothing.
                            serialPort.ReceiveDataEvent -= PS1XReceiveDataEvent;
                            serialPort.ReceiveDataEvent += PS1XReceiveDataEvent;

                            // The last argument is the brand-specific SteelyardReadUtil reader;
                            // the other string arguments are the same for every brand.
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.PS1XReader);
                            if (state)
                            {
                                // Any timer from an earlier start is stopped and disposed before
                                // the new one is created, so the earlier timer does not keep
                                // ticking alongside it.
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: rateInterval);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开顶尖PS1X端口");
                            }
                            else
                            {
                                // On a failed open the port object stays assigned, no timer is
                                // started and the method returns false.
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开顶尖PS1X端口失败");
                            }
                            break;
                        }
                    // Both 凯士 models share one handler and start no timer, so they are never
                    // polled and have no silence check; CasReceiveDataEvent picks the frame length
                    // from steelyardParam.Name.
                    case SteelyardBrandEnum.凯士_PRPLUS:
                    case SteelyardBrandEnum.凯士_PRPLUS216:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= CasReceiveDataEvent;
                            serialPort.ReceiveDataEvent += CasReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", steelyardParam.Name == SteelyardBrandEnum.凯士_PRPLUS ? SteelyardReadUtil.CasPRPLUS404Reader : SteelyardReadUtil.CasPRPLUS216Reader);
                            if (state)
                            {
                                LogUtil.Info("打开凯士PRPLUS端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开凯士PRPLUS端口失败");
                            }
                            break;
                        }
                    // This 顶尖_PBX mode sends no request. Its timer runs at defaultRate and only
                    // counts silent ticks while the scale pushes frames on its own.
                    case SteelyardBrandEnum.顶尖_PBX:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= PBXReceiveDataEvent;
                            serialPort.ReceiveDataEvent += PBXReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.PBXReader);
                            if (state)
                            {
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: defaultRate);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开顶尖PBX一秤主动发端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开顶尖PBX一秤主动发端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.顶尖_PBX_AL:
                    case SteelyardBrandEnum.顶尖_PBX_B_AL:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= PBXReceiveDataEvent;
                            serialPort.ReceiveDataEvent += PBXReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.PBXReader);
                            if (state)
                            {
                                // A five-byte command is sent once after opening; after that the
                                // timer polls with the single byte 0x11.
                                byte[] sendData = new byte[5] { 0x3C, 0x41, 0x4C, 0x3E, 0x09 };
                                serialPort.Send(sendData);
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: rateInterval);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开顶尖PBX端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开顶尖PBX端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.大华_ACS:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= DHACSReceiveDataEvent;
                            serialPort.ReceiveDataEvent += DHACSReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.DHACSReader);
                            if (state)
                            {
                                // 0x50 is sent once at open and again on every tick, so the first
                                // reading does not wait for the first timer interval.
                                byte[] sendData = new byte[1] { 0x50 };
                                serialPort.Send(sendData);
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: rateInterval);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开大华ACS端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开大华ACS端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.大华_ACS_A:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= DHACSAReceiveDataEvent;
                            serialPort.ReceiveDataEvent += DHACSAReceiveDataEvent;
                            // DHReader is also used by the ACS30_Ab, TCS300_Ab and 建宇 branches;
                            // only the attached handler differs.
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.DHReader);
                            if (state)
                            {
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: defaultRate);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开大华ACS-A系列端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开大华ACS-A系列端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.大华_DB:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= DHDBReceiveDataEvent;
                            serialPort.ReceiveDataEvent += DHDBReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.DHDBReader);
                            if (state)
                            {
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: defaultRate);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开大华地磅端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开大华ACS-A系列端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.大华_ACS30_Ab:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= DHACS30AbReceiveDataEvent;
                            serialPort.ReceiveDataEvent += DHACS30AbReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.DHReader);
                            if (state)
                            {
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: defaultRate);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开大华ACS一30Ab系列端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开大华ACS一30Ab系列端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.大华_TCS300_Ab:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= DHTCS300AbReceiveDataEvent;
                            serialPort.ReceiveDataEvent += DHTCS300AbReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.DHReader);
                            if (state)
                            {
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: defaultRate);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开大华TCS一300Ab系列端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开大华TCS一300Ab系列端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.耐克斯_ADSP:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= ADSPReceiveDataEvent;
                            serialPort.ReceiveDataEvent += ADSPReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.ADSPReader);
                            if (state)
                            {
                                // 0x13 is also the byte TimerQueryWeight sends for this brand, so
                                // the first reading is requested immediately.
                                serialPort.Send(new byte[] { 0x13 });
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: rateInterval);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开耐克斯ADSP端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开耐克斯ADSP端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.映拓:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= YTReceiveDataEvent;
                            serialPort.ReceiveDataEvent += YTReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.YTReader);
                            if (state)
                            {
                                // A five-byte command is sent once. The timer then polls with a
                                // different five-byte request starting 0x55 0xAA, the same prefix
                                // the 映拓 handler waits for.
                                byte[] sendData = new byte[5] { 0x3C, 0x59, 0x54, 0x3E, 0x09 };
                                serialPort.Send(sendData);
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: rateInterval);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开映拓端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开映拓端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.建宇_TCS_15:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= JYTCSReceiveDataEvent;
                            serialPort.ReceiveDataEvent += JYTCSReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.DHReader);
                            if (state)
                            {
                                timer?.Stop();
                                timer?.Dispose();
                                timer = new(interval: defaultRate);
                                timer.Elapsed -= TimerQueryWeight;
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开建宇tcs一15系列端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开建宇tcs一15系列端口失败");
                            }
                            break;
                        }
                    case SteelyardBrandEnum.迪宝_G4_100KG:
                        {
                            serialPort = new();
                            serialPort.ReceiveDataEvent -= DBACSGReceiveDataEvent;
                            serialPort.ReceiveDataEvent += DBACSGReceiveDataEvent;
                            state = serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", SteelyardReadUtil.DBASCGReader);
                            if (state)
                            {
                                // 0x24 is sent once at open and is the same request that each tick
                                // repeats.
                                byte[] sendData = new byte[1] { 0x24 };
                                serialPort.Send(sendData);
                                timer = new(interval: rateInterval);
                                timer.Elapsed += TimerQueryWeight;
                                timer.Start();
                                LogUtil.Info("打开迪宝G系列端口");
                            }
                            else
                            {
                                Status = WeightStatusEnum.异常;
                                LogUtil.Info("打开迪宝G系列端口失败");
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Any exception from loading settings, opening or sending is logged and reported
                // as 异常. state keeps whatever value it had: false unless Open had already
                // succeeded.
                LogUtil.Error(ex, "打开电子秤端口失败");
                Status = WeightStatusEnum.异常;
            }
            return state;
        }

        /// <summary>
        /// 关闭引擎
        /// </summary>
        public void CloseEngine()
        {
            try
            {
                // Without settings there is no brand to tear down, and StartingFlag is left as it
                // is.
                if (steelyardParam == null)
                {
                    return;
                }
                // Most branches stop and dispose the timer where one exists, detach the receive
                // handler and close the port, then null both fields so a later StartEngine builds
                // fresh ones.
                switch (steelyardParam.Name)
                {
                    case SteelyardBrandEnum.顶尖_PS1:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    // The 凯士 models never get a timer, so only the port is closed.
                    case SteelyardBrandEnum.凯士_PRPLUS:
                    case SteelyardBrandEnum.凯士_PRPLUS216:
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= CasReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.顶尖_PBX_AL:
                    case SteelyardBrandEnum.顶尖_PBX_B_AL:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= PBXReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.顶尖_PBX:
                    case SteelyardBrandEnum.映拓:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= PBXReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.大华_DB:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= DHDBReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.大华_ACS:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= DHACSReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.大华_ACS30_Ab:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= DHACS30AbReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.大华_TCS300_Ab:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= DHTCS300AbReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.大华_ACS_A:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= DHACSAReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.建宇_TCS_15:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= JYTCSReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.迪宝_G4_100KG:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= DBACSGReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    case SteelyardBrandEnum.耐克斯_ADSP:
                        if (timer != null)
                        {
                            timer?.Stop();
                            timer?.Dispose();
                            timer = null;
                        }
                        if (serialPort != null)
                        {
                            serialPort.ReceiveDataEvent -= ADSPReceiveDataEvent;
                            serialPort.Close();
                            serialPort = null;
                        }
                        break;
                    default:
                        break;
                }
                // Cleared only after a teardown that threw no exception, which lets the next
                // StartEngine call proceed.
                StartingFlag = false;
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "关闭秤异常");
            }
        }

        #region 定时查询重量
        /// <summary>
        /// Per-tick routine. For polled brands it first sends the brand's request bytes; then, for
        /// every brand with a timer, it advances the silence counter that the receive handlers
        /// reset. When the counter has reached its limit, the status becomes 异常, Weight is set to
        /// zero and the counter restarts. The elapsed time is measured and logged when a tick is
        /// slow.
        /// </summary>
        private void TimerQueryWeight(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Skips the whole tick if the previous tick is still running; the flag is static, so
            // it is shared across instances.
            if (_isQuerying)
                return;
            _isQuerying = true;

            long start = System.Diagnostics.Stopwatch.GetTimestamp();
            try
            {
                switch (steelyardParam.Name)
                {
                    case SteelyardBrandEnum.顶尖_PS1:
                        if (serialPort != null)
                        {

                            byte[] sendGetBytes = new byte[1] { 0x05 };
                            serialPort.Send(sendGetBytes);
                            // The check happens before the increment, so with the limit 5 the
                            // counter reads 0 to 4 on the first five silent ticks and the sixth
                            // tick reports 异常. The counter is then reset to 0 and immediately
                            // incremented to 1, so the next report needs five more silent ticks.
                            if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                            {
                                Status = WeightStatusEnum.异常;
                                Weight = 0.000M;
                                ps1xQueryTimes = 0;
                                LogUtil.Error("顶尖PS1X超时5次未获取到重量，上报异常");
                            }
                            ps1xQueryTimes++;
                        }
                        break;
                    case SteelyardBrandEnum.耐克斯_ADSP:
                        if (serialPort != null)
                        {
                            byte[] sendData = new byte[1] { 0x13 };
                            serialPort.Send(sendData);
                            if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                            {
                                Status = WeightStatusEnum.异常;
                                Weight = 0.000M;
                                ps1xQueryTimes = 0;
                                LogUtil.Error("耐克斯ADSP超过5次未获取到重量，上报异常");
                            }
                            ps1xQueryTimes++;
                        }
                        break;
                    case SteelyardBrandEnum.顶尖_PBX_AL:
                    case SteelyardBrandEnum.顶尖_PBX_B_AL:
                        if (serialPort != null)
                        {
                            byte[] sendGetBytes = new byte[1] { 0x11 };
                            serialPort.Send(sendGetBytes);
                            if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                            {
                                Status = WeightStatusEnum.异常;
                                Weight = 0.000M;
                                ps1xQueryTimes = 0;
                                LogUtil.Error("顶尖PBX超过5次未获取到重量，上报异常");
                            }
                            ps1xQueryTimes++;
                        }
                        break;
                    case SteelyardBrandEnum.迪宝_G4_100KG:
                        if (serialPort != null)
                        {
                            byte[] sendData = new byte[1] { 0x24 };
                            serialPort.Send(sendData);

                            // This branch compares against dbgMaxErrorTimes (20), so it tolerates
                            // four times as many silent ticks as the other brands.
                            if (ps1xQueryTimes >= dbgMaxErrorTimes)
                            {
                                Status = WeightStatusEnum.异常;
                                Weight = 0.000M;
                                ps1xQueryTimes = 0;
                                LogUtil.Error("迪宝G系列超过5次未获取到重量，上报异常");
                            }
                            ps1xQueryTimes++;
                        }
                        break;
                    case SteelyardBrandEnum.顶尖_PBX:
                        // Push-mode brand: nothing is sent and only the silence counter moves. The
                        // same holds for the branches below, except 大华_ACS and 映拓, which send a
                        // request.
                        if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                        {
                            Status = WeightStatusEnum.异常;
                            Weight = 0.000M;
                            ps1xQueryTimes = 0;
                            LogUtil.Error("顶尖PBX一秤主动发超过5次未获取到重量，上报异常");
                        }
                        ps1xQueryTimes++;
                        break;
                    case SteelyardBrandEnum.大华_ACS:
                        if (serialPort != null)
                        {
                            byte[] sendData = new byte[1] { 0x50 };
                            serialPort.Send(sendData);

                            if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                            {
                                Status = WeightStatusEnum.异常;
                                Weight = 0.000M;
                                ps1xQueryTimes = 0;
                                LogUtil.Error("大华ACS15Ab超过5次未获取到重量，上报异常");
                            }
                            ps1xQueryTimes++;
                        }
                        break;
                    case SteelyardBrandEnum.大华_ACS_A:
                    case SteelyardBrandEnum.建宇_TCS_15:
                        if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                        {
                            Status = WeightStatusEnum.异常;
                            Weight = 0.000M;
                            ps1xQueryTimes = 0;
                            LogUtil.Error("大华ACS一A系列超过5次未获取到重量，上报异常");
                        }
                        ps1xQueryTimes++;
                        break;
                    case SteelyardBrandEnum.大华_DB:
                        if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                        {
                            Status = WeightStatusEnum.异常;
                            Weight = 0.000M;
                            ps1xQueryTimes = 0;
                            LogUtil.Error("大华地磅超过5次未获取到重量，上报异常");
                        }
                        ps1xQueryTimes++;
                        break;
                    case SteelyardBrandEnum.大华_ACS30_Ab:
                        if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                        {
                            Status = WeightStatusEnum.异常;
                            Weight = 0.000M;
                            ps1xQueryTimes = 0;
                            LogUtil.Error("大华ACS一30Ab超过5次未获取到重量，上报异常");
                        }
                        ps1xQueryTimes++;
                        break;
                    case SteelyardBrandEnum.大华_TCS300_Ab:
                        if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                        {
                            Status = WeightStatusEnum.异常;
                            Weight = 0.000M;
                            ps1xQueryTimes = 0;
                            LogUtil.Error("大华TCS一300Ab超过5次未获取到重量，上报异常");
                        }
                        ps1xQueryTimes++;
                        break;
                    case SteelyardBrandEnum.映拓:
                        if (serialPort != null)
                        {
                            byte[] sendGetBytes = new byte[5] { 0x55, 0xAA, 0x02, 0x67, 0x69 };
                            serialPort.Send(sendGetBytes);
                            if (ps1xQueryTimes >= ps1xMaxErrorTimes)
                            {
                                Status = WeightStatusEnum.异常;
                                Weight = 0.000M;
                                ps1xQueryTimes = 0;
                                LogUtil.Error("映拓超时5次未获取到重量，上报异常");
                            }
                            ps1xQueryTimes++;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "轮询获取allvalue异常");
            }
            finally
            {
                // Runs even when a send throws, so a tick slower than 300 ms is still logged and
                // the re-entry flag is released.
                double total = System.Diagnostics.Stopwatch.GetElapsedTime(start).TotalMilliseconds;
                if (total > 300)
                {
                    LogUtil.Error($"称重获取重量执行耗时<{total}>");
                }
                _isQuerying = false;
            }
        }
        #endregion

        #region 耐克斯ADSP
        
        /// <summary>
        /// Handles two kinds of ADSP traffic. Any chunk containing 0x7E is treated as a command
        /// reply and dispatched on its command byte. Anything else is appended to adspSerialBytes
        /// until a 26-byte weight frame starting 0x01 and ending 0x04 is complete.
        /// </summary>
        private void ADSPReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            // Reset on any chunk, including command replies, so the watchdog trips only when the
            // port stays silent.
            ps1xQueryTimes = 0;
            try
            {
                var ReceivedBytes = e.ReceivedBytes;
                if (ReceivedBytes.Length == 0)
                    return;
                // A 0x7E anywhere in the chunk sends the whole chunk down the reply path, and none
                // of it is added to the weight buffer.
                if (ReceivedBytes.Contains((byte)0x7E))
                {
                    // The reply is taken from the first 0x7E onward; any bytes before it in the
                    // chunk are dropped.
                    var confimNewList = ReceivedBytes.Skip(Array.FindIndex(ReceivedBytes, x => x == 0x7E)).ToArray();
                    // At least four bytes are needed because the command is read at index 2 and
                    // the reply parsers look at index 3.
                    if (confimNewList.Length <= 3)
                    {
                        return;
                    }
                    // 0xE6 and 0xE7 replies are accepted and ignored; 0x13 is routed to the
                    // clear-zero parser, the same as 0xE4.
                    switch (confimNewList[2])
                    {
                        case 0xE6:
                        case 0xE7:
                            break;
                        case 0xE8: //开钱箱
                            {
                                ParseADSPReceiveOpenCashBoxData(confimNewList);
                                break;
                            }
                        case 0x13:
                        case 0xE4: //清零
                            {
                                ParseADSPReceiveClearZeroData(confimNewList);
                                break;
                            }
                        case 0xE5: //我们老版向这个指令发送
                            {
                                ParseADSPReceivePeelSkinData(confimNewList);
                                break;
                            }
                        default:
                            break;
                    };
                }
                else
                {
                    // A lone 0x06 empties the buffer. Because it does not start with 0x01, it is
                    // then appended by the else branch below, leaving a one-byte buffer that the
                    // next 0x01 chunk replaces.
                    if (ReceivedBytes.Length == 1 && ReceivedBytes[0] == 0x06)
                    {
                        adspSerialBytes = new byte[] { };
                    }
                    // A chunk starting with 0x01 begins a new frame and discards anything
                    // collected so far.
                    if (ReceivedBytes.Length > 0 && ReceivedBytes[0] == 0x01)
                    {
                        adspSerialBytes = new byte[] { };
                        adspSerialBytes = adspSerialBytes.Concat(ReceivedBytes).ToArray();
                    }
                    else
                    {
                        adspSerialBytes = adspSerialBytes.Concat(ReceivedBytes).ToArray();
                    }
                    // A frame is parsed when the buffer is exactly 26 bytes, with 0x01 first and
                    // 0x04 last. The buffer is not emptied afterwards, so it is either replaced by
                    // the next 0x01 chunk or discarded once appended bytes take it past 26.
                    if (adspSerialBytes.Length == 26 && adspSerialBytes[0] == 0x01 && adspSerialBytes[25] == 0x04)
                    {
                        //以太网仪表连接软 读取最多帧数是1024 轮询太快 或者网络不稳定 返回的数据校验码不稳定问题，此问题目前可以归结为偶现
                        byte[] confimNewList = (byte[])adspSerialBytes.Clone();
                        ParseADSPData(confimNewList);
                    }
                    else if (adspSerialBytes.Length > 26)
                    {
                        // Past 26 bytes the frame boundary is lost, so everything is dropped and
                        // collection starts over.
                        LogUtil.Info("秤堆积长度超过26");
                        adspSerialBytes = new byte[] { };
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "耐克斯ADSP接收数据处理异常");
            }
        }
        /// <summary>
        /// Reads one 26-byte ADSP frame. Byte 13 holds status bits, byte 14 a sign character and
        /// bytes 15–20 the weight text that becomes Weight; bytes 3–9 and 21–22 are also decoded as
        /// text. Status is decided by the sign, then bit 1 of byte 13, then a zero weight, then bit
        /// 0 of byte 13, in that order.
        /// </summary>
        private void ParseADSPData(byte[] data)
        {
            //beginByte码不变，设备返回数据为26位
            if (data.Length == 26 && data[0] == 0x01 && data[25] == 0x04)
            {
                string StrWeight = Encoding.ASCII.GetString(data.Skip(3).Take(7).ToArray());
                decimal weight = TryConvertUtil.ToDecimal(StrWeight);
                byte[] StatusOneByte = data.Skip(13).Take(1).ToArray();
                string StatusShortStr = Encoding.ASCII.GetString(data.Skip(14).Take(1).ToArray());
                string WeightStr = Encoding.ASCII.GetString(data.Skip(15).Take(6).ToArray());
                string dw = Encoding.ASCII.GetString(data.Skip(21).Take(2).ToArray());
                decimal weight2 = TryConvertUtil.ToDecimal(WeightStr);
                // Convert.ToString(b, 2) gives the binary digits most significant first, padded to
                // eight, so character 0 is bit 7 and character 7 is bit 0. Example: byte 0x41
                // gives 01000001, so TareRezeroStatus is 0 and PositiveOrNegativse is 1.
                string StatusTwoStr = Convert.ToString(StatusOneByte[0], 2).PadLeft(8, '0');
                string SignalStrength = StatusTwoStr.Substring(0, 1);
                //静止状态
                string QuietStatus = StatusTwoStr.Substring(1, 1);
                //单片机状态异常（单片机无数据发出或数据过长），
                string MicrocontrollerAbnormal = StatusTwoStr.Substring(2, 1);
                //超载状态
                string OverloadStatus = StatusTwoStr.Substring(3, 1);
                //AD故障状态
                string ADFault = StatusTwoStr.Substring(4, 1);
                //无效重量
                string InvalidWeight = StatusTwoStr.Substring(5, 1);
                string TareRezeroStatus = StatusTwoStr.Substring(6, 1);
                string PositiveOrNegativse = StatusTwoStr.Substring(7, 1);
                // A minus sign overrides every status bit: the frame is reported as 负数, and Weight
                // is negated below.
                if (StatusShortStr == "-")
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    // flag marks that no status has been chosen yet. Example: with no minus sign
                    // and bit 1 clear, a non-zero weight with bit 0 set gives 去皮 and with bit 0
                    // clear gives 不稳定; a zero weight gives 稳定 whatever bit 0 says; bit 1 set gives
                    // 不准确 first.
                    bool flag = true;
                    if (TareRezeroStatus == "1")
                    {
                        Status = WeightStatusEnum.不准确;
                        flag = false;
                    }
                    if (flag && weight2 == 0)
                    {
                        Status = WeightStatusEnum.稳定;
                        flag = false;
                    }
                    if (flag)
                    {
                        if (PositiveOrNegativse == "1")
                        {
                            Status = WeightStatusEnum.去皮;
                        }
                        else
                        {
                            Status = WeightStatusEnum.不稳定;
                        }
                    }
                }

                // The sign comes from byte 14: a '-' with text converting to 1.25 gives Weight
                // -1.25, before the jin doubling in the setter.
                if (StatusShortStr == "-")
                {
                    Weight = 0 - weight2;
                }
                else
                {
                    Weight = weight2;
                }
            }
            else
            {
                Status = WeightStatusEnum.异常;
            }
        }
        /// <summary>
        ///  清零指令
        /// </summary>
        private async Task<bool> ClearZeroADSP()
        {
            // Clears the result, then sends the clear-zero command up to three times, 100 ms
            // apart, stopping early if a send fails. The awaits give
            // ParseADSPReceiveClearZeroData, running from the receive event, time to set
            // _clearZeroResult from the scale's reply before the field is returned.
            _clearZeroResult = false;
            try
            {
                if (serialPort != null)
                {
                    if (!serialPort.IsOpen)
                    {
                        // A closed port is reopened with the saved port and baud but a null
                        // reader, unlike StartEngine, which passes a brand reader.
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        // Bytes still waiting in the output buffer are discarded before the
                        // command is written.
                        serialPort.DiscardOutBuffer();
                        byte[] OldSendBytes = new byte[] { 0x7E, 0x00, 0xE4, 0x9A, 0x7F };
                        bool state = serialPort.Send(OldSendBytes);

                        //PBL指令延时。为兼容设备，重新写了一套旧指令
                        if (state)
                        {
                            await Task.Delay(100);
                            state = serialPort.Send(OldSendBytes);
                        }

                        if (state)
                        {
                            await Task.Delay(100);
                            serialPort.Send(OldSendBytes);
                        }
                    }
                    else
                    {
                        LogUtil.Error("清零失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "清零异常");
            }
            finally
            {
                // Runs after an exception too, so the port is reopened if it is found closed.
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            // Returns the shared field, not the send result: it is true only if a matching reply
            // was parsed during the delays.
            return _clearZeroResult;
        }
        /// <summary>
        /// 读取清零数据
        /// </summary>
        /// <param name="data"></param>
        private void ParseADSPReceiveClearZeroData(byte[] data)
        {
            /**
            *命令格式：
            *帧起始｜地址｜命令｜数据｜校验｜帧结束
            *帧起始：0x7E
            *帧结束：0x7F
            */
            if (data.Length == 6 && data[0] == 0x7E)
            {
                // Success requires the reply to be exactly six bytes, starting 0x7E, with 0x00 at
                // index 3 (the data position in the frame layout above); any other reply sets the
                // flag false.
                if (data[3] == 0x00)
                {
                    _clearZeroResult = true;
                }
                else
                {
                    _clearZeroResult = false;
                }
            }
            else
            {
                _clearZeroResult = false;
            }
        }
        /// <summary>
        ///  去皮指令
        /// </summary>
        private async Task<bool> PeelSkinADSP()
        {
            // Same three-send pattern as ClearZeroADSP, using the peel command and without
            // discarding pending output first; the result is whatever ParseADSPReceivePeelSkinData
            // set in the meantime.
            _peelSkinResult = false;
            try
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        byte[] OldSendBytes = new byte[] { 0x7E, 0x00, 0xE5, 0x9B, 0x7F };
                        bool state = serialPort.Send(OldSendBytes);

                        if (state)
                        {
                            await Task.Delay(100);
                            state = serialPort.Send(OldSendBytes);
                        }

                        if (state)
                        {
                            await Task.Delay(100);
                            serialPort.Send(OldSendBytes);
                        }
                    }
                    else
                    {
                        LogUtil.Error("去皮失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "去皮异常");
            }
            finally
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            return _peelSkinResult;
        }
        /// <summary>
        /// 读取去皮数据
        /// </summary>
        /// <param name="data"></param>
        private void ParseADSPReceivePeelSkinData(byte[] data)
        {
            // Looser than the clear-zero check: any reply longer than four bytes that starts with
            // 0x7E is examined, and 0x00 at index 3 means success.
            if (data.Length > 4 && data[0] == 0x7E)
            {
                if (data[3] == 0x00)
                {
                    _peelSkinResult = true;
                }
                else
                {
                    _peelSkinResult = false;
                }
            }
            else
            {
                _peelSkinResult = false;
            }
        }
        /// <summary>
        /// 开钱箱指令
        /// </summary>
        private void ParseADSPReceiveOpenCashBoxData(byte[] data)
        {
            // Reached only for replies with command byte 0xE8, under the same exact-six-byte rule
            // as clear zero; the outcome is read through OpenCashBoxResult.
            if (data.Length == 6 && data[0] == 0x7E)
            {
                if (data[3] == 0x00)
                {
                    _openCashBoxResult = true;
                }
                else
                {
                    _openCashBoxResult = false;
                }
            }
            else
            {
                _openCashBoxResult = false;
            }
        }
        #endregion

        #region 大华地磅
        /// <summary>
        /// Collects a 13-byte frame that starts with 0x77 and has 0x0A at index 12. If a chunk
        /// contains no 0x77, FindIndex returns -1 and Skip(-1) skips nothing, so the whole chunk is
        /// kept.
        /// </summary>
        void DHDBReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length == 0)
                return;
            // 找到第一个0x77的位置，从该位置开始取数据
            var validBytes = receivedBytes.Skip(Array.FindIndex(receivedBytes, x => x == 0x77)).ToArray();
            // Chunks are appended as received; an empty buffer starts at the chunk's first 0x77.
            // After a parse, or once the buffer passes 13 bytes, it is emptied to resync.
            serialBytes = serialBytes.Length == 0 ? validBytes : serialBytes.Concat(receivedBytes).ToArray();
            // After a parse, the buffer is emptied in finally even if parsing threw, so one bad
            // frame cannot block the next.
            if (serialBytes.Length >= 13 && serialBytes[0] == 0x77 && serialBytes[12] == 0x0A)
            {
                try
                {
                    ParseDHDBData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "大华地磅重异常");
                }
                finally
                {
                    serialBytes = new byte[] { };
                }
            }
            if (serialBytes.Length > 13)
            {
                serialBytes = new byte[] { };
            }
        }
        /// <summary>
        /// Bytes 2–7 give the weight text and byte 8 a sign character; bytes 0–1 and 9–10 are also
        /// decoded. Example: text converting to 12.5 with '-' at byte 8 gives -12.5, status 负数 and
        /// Weight -12.500.
        /// </summary>
        void ParseDHDBData(byte[] data)
        {
            if (serialBytes.Length >= 13 && serialBytes[0] == 0x77 && serialBytes[12] == 0x0A)
            {
                string bcc = Encoding.Default.GetString(data.Take(2).ToArray());
                string str = Encoding.Default.GetString(data.Skip(2).Take(6).ToArray());
                string zf = Encoding.Default.GetString(data.Skip(8).Take(1).ToArray());
                string jl = Encoding.Default.GetString(data.Skip(9).Take(2).ToArray());
                decimal val = TryConvertUtil.ToDecimal(str);
                if (zf == "-")
                {
                    val = 0 - val;
                }
                // This mapping of zero, negative and positive values to 稳定, 负数 and 去皮 is shared by
                // most parsers in this class.
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                // decimal.Round keeps three places here; the Weight setter rounds again after any
                // jin doubling.
                Weight = decimal.Round(val, 3);
            }
        }
        #endregion

        #region 大华ACS
        /// <summary>
        /// A chunk containing 0x02 restarts the buffer at its first 0x02, discarding older bytes. A
        /// frame is parsed once it is at least 11 bytes, starts with 0x02 and has 0x20 0x4B 0x47 at
        /// bytes 8–10.
        /// </summary>
        void DHACSReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length == 0)
                return;
            if (receivedBytes.Contains((byte)0x02))
            {
                serialBytes = new byte[] { };
                // 找到第一个0x02的位置，从该位置开始取数据
                var validBytes = receivedBytes.Skip(Array.FindIndex(receivedBytes, x => x == 0x02)).ToArray();
                serialBytes = serialBytes.Concat(validBytes).ToArray();
            }
            else
            {
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            if (serialBytes.Length >= 11 && serialBytes[0] == 0x02 && serialBytes[8] == 0x20 && serialBytes[9] == 0x4B && serialBytes[10] == 0x47)
            {
                try
                {
                    ParseDHACSData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "大华ACS称重异常");
                }
                finally
                {
                    serialBytes = new byte[] { };
                }
            }
            // A buffer past 33 bytes without a match is dropped to resynchronise.
            if (serialBytes.Length > 33)
            {
                serialBytes = new byte[] { };
            }
        }
        void ParseDHACSData(byte[] data)
        {
            if (serialBytes.Length >= 11 && serialBytes[0] == 0x02 && serialBytes[8] == 0x20 && serialBytes[9] == 0x4B && serialBytes[10] == 0x47)
            {
                // Weight comes from the five characters at bytes 3–7, and no separate sign byte is
                // read, so a negative value appears only if the text itself converts to a negative
                // number.
                string str = Encoding.Default.GetString(data.Skip(3).Take(5).ToArray());
                decimal val = TryConvertUtil.ToDecimal(str);
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                Weight = decimal.Round(val, 3);
            }
        }
        #endregion

        #region 大华ACS-A系列

        /// <summary>
        /// A chunk containing 0x0A restarts the buffer at its first 0x0A. A frame is parsed once 22
        /// bytes have collected that begin 0x0A 0x0D, and the buffer is dropped past 44 bytes.
        /// </summary>
        void DHACSAReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length == 0)
                return;
            if (receivedBytes.Contains((byte)0x0A))
            {
                serialBytes = new byte[] { };
                // 找到第一个0x0A的位置，从该位置开始取数据
                var validBytes = receivedBytes.Skip(Array.FindIndex(receivedBytes, x => x == 0x0A)).ToArray();
                serialBytes = serialBytes.Concat(validBytes).ToArray();
            }
            else
            {
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            if (serialBytes.Length >= 22 && serialBytes[0] == 0x0A && serialBytes[1] == 0x0D)
            {
                try
                {
                    ParseDHACSAData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "大华ACS-A系列称重异常");
                }
                finally
                {
                    serialBytes = new byte[] { };
                }
            }
            if (serialBytes.Length > 44)
            {
                serialBytes = new byte[] { };
            }
        }
        void ParseDHACSAData(byte[] data)
        {
            if (serialBytes.Length >= 22 && serialBytes[0] == 0x0A && serialBytes[1] == 0x0D)
            {
                // The weight is the five characters at bytes 2–6; the rest of the 22-byte frame is
                // not read.
                string str = Encoding.Default.GetString(data.Skip(2).Take(5).ToArray());
                decimal val = TryConvertUtil.ToDecimal(str);
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                Weight = decimal.Round(val, 3);
            }
        }
        #endregion

        #region 迪宝G

        /// <summary>
        /// No reassembly: each chunk of eight or more bytes is decoded whole and passed to
        /// StringUtils.GetDecimal, while shorter chunks only reset the silence counter.
        /// </summary>
        void DBACSGReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes= 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length >= 8)
            {

                try
                {
                    string str = Encoding.Default.GetString(receivedBytes);
                    decimal val = StringUtils.GetDecimal(str);
                    Console.WriteLine("weight=======>" + str);
                    if (val == 0)
                    {
                        Status = WeightStatusEnum.稳定;
                    }
                    else if (val < 0)
                    {
                        Status = WeightStatusEnum.负数;
                    }
                    else
                    {
                        Status = WeightStatusEnum.去皮;
                    }
                    Weight = decimal.Round(val, 3);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "迪宝G系列称重异常");
                }
            }
        }

        #endregion

        #region 建宇TCS一15系列
        /// <summary>
        /// Framing is the same as in DHACSAReceiveDataEvent, including the 44-byte limit; only the
        /// parser differs.
        /// </summary>
        void JYTCSReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length == 0)
                return;

            if (receivedBytes.Contains((byte)0x0A))
            {
                serialBytes = new byte[] { };
                // 找到第一个0x0A的位置，从该位置开始取数据
                var validBytes = receivedBytes.Skip(Array.FindIndex(receivedBytes, x => x == 0x0A)).ToArray();
                serialBytes = serialBytes.Concat(validBytes).ToArray();
            }
            else
            {
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            if (serialBytes.Length >= 22 && serialBytes[0] == 0x0A && serialBytes[1] == 0x0D)
            {
                try
                {
                    ParseJYTCSData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "大华ACS-A系列称重异常");
                }
                finally
                {
                    serialBytes = new byte[] { };
                }
            }

            if (serialBytes.Length > 44)
            {
                serialBytes = new byte[] { };
            }
        }
        void ParseJYTCSData(byte[] data)
        {
            if (serialBytes.Length >= 22 && serialBytes[0] == 0x0A && serialBytes[1] == 0x0D &&
                serialBytes.Length >= 22 && serialBytes[0] == 0x0A && serialBytes[1] == 0x0D)
            {
                // The integer part is the single character at byte 3 when byte 2 is 0x20,
                // otherwise the two characters at bytes 2–3; the fraction is bytes 4–6, with blank
                // text replaced by 0. Example: '12' and '345' give 12.345; byte 2 as 0x20, byte 3
                // '5' and a blank fraction give 5.0.
                string sign = "0";
                if (serialBytes[2] == 0x20)
                {
                    sign = Encoding.Default.GetString(data.Skip(3).Take(1).ToArray()).Trim();
                }
                else
                {
                    sign = Encoding.Default.GetString(data.Skip(2).Take(2).ToArray()).Trim();
                }
                string xs = Encoding.Default.GetString(data.Skip(4).Take(3).ToArray()).Trim();
                if (string.IsNullOrEmpty(xs))
                {
                    xs = "0";
                }
                decimal val = TryConvertUtil.ToDecimal($"{sign}.{xs}");
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                Weight = decimal.Round(val, 3);
            }
        }
        #endregion

        #region 大华ACS-30Ab系列

        /// <summary>
        /// Appends every chunk without looking for a start byte. A frame is recognised when the
        /// buffer holds at least 22 bytes and bytes 20–21 are 0x0A 0x0D, so the frame has to begin
        /// exactly at the start of the buffer.
        /// </summary>
        void DHACS30AbReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length == 0)
                return;

            serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            if (serialBytes.Length >= 22 && serialBytes[20] == 0x0A && serialBytes[21] == 0x0D)
            {
                try
                {
                    ParseDHACS30AbData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "大华ACS-30Ab系列称重异常");
                }
                finally
                {
                    serialBytes = new byte[] { };
                }
            }

            // Reached with unparsed bytes only. A 0x0D anywhere means a terminator arrived out of
            // position, so the buffer is dropped and the next chunk starts fresh.
            if (serialBytes.Contains((byte)0x0D))
            {
                serialBytes = new byte[] { };
            }
        }
        void ParseDHACS30AbData(byte[] data)
        {
            if (serialBytes.Length >= 22 && serialBytes[20] == 0x0A && serialBytes[21] == 0x0D)
            {
                // Bytes 0–1 give the integer part and bytes 2–4 the fraction, with blanks becoming
                // 0, joined by a dot. Example: ' 3' and '250' give 3.250.
                string zS = Encoding.Default.GetString(data.Take(2).ToArray()).Trim();
                if (string.IsNullOrEmpty(zS))
                {
                    zS = "0";
                }
                string xS = Encoding.Default.GetString(data.Skip(2).Take(3).ToArray()).Trim();
                if (string.IsNullOrEmpty(xS))
                {
                    xS = "0";
                }
                decimal val = TryConvertUtil.ToDecimal($"{zS}.{xS}");
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                Weight = decimal.Round(val, 3);
            }
        }
        #endregion

        #region 大华TCS-300Ab系列
        /// <summary>
        /// Same framing as the ACS30_Ab handler; only the way the value is assembled differs.
        /// </summary>
        void DHTCS300AbReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length == 0)
                return;

            serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            if (serialBytes.Length >= 22 && serialBytes[20] == 0x0A && serialBytes[21] == 0x0D)
            {
                try
                {
                    ParseDHTCS300AbReceiveData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "大华TCS-300Ab系列称重异常");
                }
                finally
                {
                    serialBytes = new byte[] { };
                }
            }

            if (serialBytes.Contains((byte)0x0D))
            {
                serialBytes = new byte[] { };
            }
        }
        void ParseDHTCS300AbReceiveData(byte[] data)
        {
            if (serialBytes.Length >= 22 && serialBytes[20] == 0x0A && serialBytes[21] == 0x0D)
            {
                string zS = Encoding.Default.GetString(data.Take(2).ToArray()).Trim();
                if (string.IsNullOrEmpty(zS))
                {
                    zS = "0";
                }
                string xS = Encoding.Default.GetString(data.Skip(2).Take(3).ToArray()).Trim();
                if (string.IsNullOrEmpty(xS))
                {
                    xS = "0";
                }
                // The two fields are concatenated without a dot and divided by 100. Example: '12'
                // and '345' give 12345 / 100 = 123.45, where the ACS30_Ab parser would read
                // 12.345.
                decimal val = TryConvertUtil.ToDecimal($"{zS}{xS}")/100;
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                Weight = decimal.Round(val, 3);
            }
        }
        #endregion

        #region 顶尖PBX一秤主动发
        /// <summary>
        /// Serves the three 顶尖 PBX modes. A chunk containing 0x3C is a command reply: from its
        /// first 0x3C, eight or more bytes are dispatched on byte 1 (0x54 peel, 0x5A clear zero)
        /// and the buffer is emptied; a shorter piece is appended to the buffer and the call ends.
        /// Other chunks build a 15-byte weight frame framed 0x01 0x02 … 0x03 0x04.
        /// </summary>
        void PBXReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            var hex = BitConverter.ToString(receivedBytes, 0);
            if (receivedBytes.Length == 0)
                return;
            // 找到第一个0x3C的位置，从该位置开始取数据
            if (receivedBytes.Contains((byte)0x3C))
            {
                var validBytes = receivedBytes.Skip(Array.FindIndex(receivedBytes, x => x == 0x3C)).ToArray();
                if (validBytes.Length >= 8)
                {
                    switch (validBytes[1])
                    {
                        case 0x54:  //去皮
                            ParsePBXReceivePeelSkinData(validBytes);
                            break;
                        case 0x5A:  //清零
                            ParsePBXReceiveClearZeroData(validBytes);
                            break;
                    }
                    serialBytes = new byte[] { };
                    return;
                }
                else
                {
                    // A short reply fragment stays in the weight buffer until a later chunk
                    // starting with 0x01 clears it or the buffer reaches 15 bytes and is dropped.
                    serialBytes = serialBytes.Concat(receivedBytes).ToArray();
                    return;
                }
            }
            else
            {
                // 处理0x01开头数据
                if (receivedBytes[0] == 0x01 && serialBytes != null && serialBytes.Length > 0)
                {
                    serialBytes = new byte[] { };
                }
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            // A 15-byte frame is recognised only when it starts at index 0; ParsePbxData re-checks
            // the same markers.
            if (serialBytes.Length >= 15 && serialBytes[0] == 0x01 && serialBytes[1] == 0x02 && serialBytes[13] == 0x03 && serialBytes[14] == 0x04)
            {
                try
                {
                    ParsePbxData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "顶尖PBX称重异常");
                }
            }
            // Once the buffer reaches 15 bytes it is emptied, whether or not a frame was parsed.
            if (serialBytes.Length >= 15)
            {
                serialBytes = new byte[] { };
            }
        }
        /// <summary>
        /// Layout: byte 2 is a stability character, bytes 3–9 the weight text and bytes 10–11 the
        /// unit. Spaces are removed and a comma becomes a decimal point, so ' 1,250' reads as
        /// 1.250. The value is converted by unit before the status is chosen, and exceptions are
        /// logged here rather than reaching the caller.
        /// </summary>
        void ParsePbxData(byte[] data)
        {
            try
            {
                if (data.Length >= 15 && data[0] == 0x01 && data[1] == 0x02 && data[13] == 0x03 && data[14] == 0x04)
                {
                    string st = Encoding.Default.GetString(data.Skip(2).Take(1).ToArray());
                    string unit = Encoding.Default.GetString(data.Skip(10).Take(2).ToArray());
                    string weightvalue = Encoding.Default.GetString(data.Skip(3).Take(7).ToArray()).Replace(" ", string.Empty).Replace(",", ".");
                    decimal val = TryConvertUtil.ToDecimal(weightvalue);
                    decimal weight = 0.000m;
                    // The unit is trimmed and upper-cased first, so 'kg' matches KG. Worked
                    // values: G 1500 gives 1.5; TJ 10 gives 6; TL 16 gives 16 × 37.5 / 500 = 1.2;
                    // SJ 3 gives 1.5; LB 2 gives 0.908. Any other unit is taken as is.
                    switch (unit.Trim().ToUpper())
                    {
                        case "G":
                            weight = val / 1000m;
                            break;
                        case "KG":
                            weight = val;
                            break;
                        case "TJ":
                            weight = val * 0.6m;
                            break;
                        case "TL":
                            weight = val * 37.5M / 500M;
                            break;
                        case "SJ":
                            weight = val / 2m;
                            break;
                        case "LB":
                            weight = val * 0.454m;
                            break;
                        default:
                            weight = val;
                            break;
                    }
                    if (weight == 0)
                    {
                        Status = WeightStatusEnum.稳定;
                    }
                    else if (weight < 0)
                    {
                        Status = WeightStatusEnum.负数;
                    }
                    else
                    {
                        // For a positive weight the status character decides: S gives 去皮, U 不稳定, F
                        // 不准确 and anything else 异常. Zero and negative weights ignore it.
                        switch (st)
                        {
                            case "S":
                                Status = WeightStatusEnum.去皮;
                                break;
                            case "U":
                                Status = WeightStatusEnum.不稳定;
                                break;
                            case "F":
                                Status = WeightStatusEnum.不准确;
                                break;
                            default:
                                Status = WeightStatusEnum.异常;
                                break;
                        }
                    }
                    Weight = decimal.Round(weight, 3);
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "pbx接收数据处理异常");
            }
        }
        /// <summary>
        /// Sends the clear-zero command up to three times, 100 ms apart, after discarding pending
        /// output. The reply, parsed by ParsePBXReceiveClearZeroData through PBXReceiveDataEvent,
        /// sets _clearZeroResult, which is what is returned. A closed port is reopened before and
        /// after with a null reader.
        /// </summary>
        private async Task<bool> ClearZeroPBX()
        {
            _clearZeroResult = false;
            try
            {
                if (serialPort != null)
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        serialPort.DiscardOutBuffer();
                        byte[] OldSendBytes = new byte[] { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 };
                        bool state = serialPort.Send(OldSendBytes);

                        //PBL指令延时。为兼容设备，重新写了一套旧指令
                        {
                            if (state)
                            {
                                await Task.Delay(100);
                                state = serialPort.Send(OldSendBytes);
                            }
                        }

                        if (state)
                        {
                            await Task.Delay(100);
                            serialPort.Send(OldSendBytes);
                        }
                    }
                    else
                    {
                        LogUtil.Error("清零失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "清零异常");
            }
            finally
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            return _clearZeroResult;
        }
        /// <summary>
        /// A reply counts when it is at least eight bytes, starts 0x3C 0x5A and has 0x0E or 0x0D at
        /// index 6; anything else sets the result false.
        /// </summary>
        private void ParsePBXReceiveClearZeroData(byte[] data)
        {
            if (data.Length >= 8 && data[0] == 0x3C && data[1] == 0x5A)
            {
                if (data[6] == 0x0E || data[6] == 0x0D)
                {
                    _clearZeroResult = true;
                }
                else
                {
                    _clearZeroResult = false;
                }
            }
            else
            {
                _clearZeroResult = false;
            }
        }
        /// <summary>
        /// Peel counterpart of ClearZeroPBX with its own command and no output discard; success is
        /// decided by ParsePBXReceivePeelSkinData.
        /// </summary>
        private async Task<bool> PeelSkinPBX()
        {
            _peelSkinResult = false;
            try
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        byte[] OldSendBytes = new byte[] { 0x3C, 0x54, 0x4B, 0x3E, 0x09 };
                        bool state = serialPort.Send(OldSendBytes);
                        if (state)
                        {
                            await Task.Delay(100);
                            state = serialPort.Send(OldSendBytes);
                        }
                        if (state)
                        {
                            await Task.Delay(100);
                            serialPort.Send(OldSendBytes);
                        }
                    }
                    else
                    {
                        LogUtil.Error("去皮失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "去皮异常");
            }
            finally
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            return _peelSkinResult;
        }
        /// <summary>
        /// Same acceptance rule as the clear-zero reply, but with 0x54 at index 1.
        /// </summary>
        private void ParsePBXReceivePeelSkinData(byte[] data)
        {
            if (data.Length >= 8 && data[0] == 0x3C && data[1] == 0x54)
            {
                if (data[6] == 0x0E || data[6] == 0x0D)
                {
                    _peelSkinResult = true;
                }
                else
                {
                    _peelSkinResult = false;
                }
            }
            else
            {
                _peelSkinResult = false;
            }
        }
        #endregion

        #region 顶尖PS1X当前选择参数为多值 输出待机OK 重量：秤稳定输出00060.yyyykg,动态不稳定输出11860.yyyykg.超载OL

        /// <summary>
        /// Buffers 15-byte frames framed 0x01 0x02 … 0x03 0x04. A single-byte chunk of 0x06 or 0x15
        /// empties the buffer, and any other single byte is appended. Parsing empties the buffer,
        /// which is also dropped past 45 bytes.
        /// </summary>
        void PS1XReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            var hex = BitConverter.ToString(receivedBytes, 0);
            var str = BitConverter.ToString(receivedBytes).Replace("-", string.Empty);
            if (receivedBytes.Length == 0)
                return;

            if (receivedBytes.Length == 1)
            {
                if (receivedBytes[0] == 0x06 || receivedBytes[0] == 0x15)
                {
                    serialBytes = new byte[] { };
                }
                else
                {
                    serialBytes = serialBytes.Concat(receivedBytes).ToArray();
                }
            }
            else
            {
                // Longer chunks are appended from their first 0x01. With no 0x01, FindIndex
                // returns -1 and Skip(-1) keeps the whole chunk.
                var validBytes = receivedBytes.Skip(Array.FindIndex(receivedBytes, x => x == 0x01)).ToArray();
                serialBytes = serialBytes.Concat(validBytes).ToArray();
            }
            if (serialBytes.Length >= 15 && serialBytes[0] == 0x01 && serialBytes[1] == 0x02 && serialBytes[13] == 0x03 && serialBytes[14] == 0x04)
            {
                try
                {
                    ParsePs1xData(serialBytes);
                }
                catch (Exception ex)
                {
                    LogUtil.Error(ex, "顶尖PS1X称重异常");
                }
                finally
                {
                    serialBytes = new byte[] { };
                }
            }
            // A buffer past 45 bytes without a matching frame is treated as lost framing and
            // dropped.
            if (serialBytes.Length > 45)
            {
                serialBytes = new byte[] { };
            }
        }
        /// <summary>
        /// Same layout and unit handling as ParsePbxData, but the unit switch has no default
        /// branch: an unrecognised unit leaves weight at 0, so the frame reports 稳定 with Weight 0.
        /// There is no F case, so F gives 异常, and exceptions propagate to the handler's catch.
        /// </summary>
        void ParsePs1xData(byte[] data)
        {
            if (data.Length >= 15 && data[0] == 0x01 && data[1] == 0x02 && data[13] == 0x03 && data[14] == 0x04)
            {
                string st = Encoding.Default.GetString(data.Skip(2).Take(1).ToArray());
                string unit = Encoding.Default.GetString(data.Skip(10).Take(2).ToArray());
                string weightvalue = Encoding.Default.GetString(data.Skip(3).Take(7).ToArray()).Replace(" ", string.Empty).Replace(",", ".");
                decimal val = TryConvertUtil.ToDecimal(weightvalue);
                decimal weight = 0.000m;
                switch (unit.Trim().ToUpper())
                {
                    case "G":
                        weight = val / 1000m;
                        break;
                    case "KG":
                        weight = val;
                        break;
                    case "TJ":
                        weight = val * 0.6m;
                        break;
                    case "TL":
                        weight = val * 37.5M / 500M;
                        break;
                    case "SJ":
                        weight = val / 2m;
                        break;
                    case "LB":
                        weight = val * 0.454m;
                        break;
                }
                if (weight == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (weight < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    switch (st)
                    {
                        case "S":
                            Status = WeightStatusEnum.去皮;
                            break;
                        case "U":
                            Status = WeightStatusEnum.不稳定;
                            break;
                        default:
                            Status = WeightStatusEnum.异常;
                            break;
                    }
                }
                Weight = decimal.Round(weight, 3);
            }
        }
        /// <summary>
        /// The result is set true up front, and the PS1X receive handler does not change it. The
        /// command bytes and the three-send pattern match ClearZeroPBX.
        /// </summary>
        private async Task<bool> ClearZeroPs1x()
        {
            _clearZeroResult = true;
            try
            {
                if (serialPort != null)
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        serialPort.DiscardOutBuffer();
                        byte[] OldSendBytes = new byte[] { 0x3C, 0x5A, 0x4B, 0x3E, 0x09 };
                        bool state = serialPort.Send(OldSendBytes);

                        //PBL指令延时。为兼容设备，重新写了一套旧指令
                        {
                            if (state)
                            {
                                await Task.Delay(100);
                                state = serialPort.Send(OldSendBytes);
                            }
                        }

                        if (state)
                        {
                            await Task.Delay(100);
                            serialPort.Send(OldSendBytes);
                        }
                    }
                    else
                    {
                        LogUtil.Error("清零失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "清零异常");
            }
            finally
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            return _clearZeroResult;
        }

        /// <summary>
        /// As with ClearZeroPs1x, the result starts true and no PS1X reply path changes it; the
        /// command matches PeelSkinPBX.
        /// </summary>
        private async Task<bool> PeelSkinPs1x()
        {
            _peelSkinResult = true;
            try
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        byte[] OldSendBytes = new byte[] { 0x3C, 0x54, 0x4B, 0x3E, 0x09 };
                        bool state = serialPort.Send(OldSendBytes);

                        //PBL指令延时。为兼容设备，重新写了一套旧指令
                        {
                            if (state)
                            {
                                await Task.Delay(100);
                                state = serialPort.Send(OldSendBytes);
                            }
                        }
                        if (state)
                        {
                            await Task.Delay(100);
                            serialPort.Send(OldSendBytes);
                        }
                    }
                    else
                    {
                        LogUtil.Error("去皮失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "去皮异常");
            }
            finally
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            return _peelSkinResult;

        }
        #endregion

        #region 凯士系列

        /// <summary>
        /// A chunk beginning 0x0A 0x0D starts a new buffer, and other chunks are appended. This
        /// handler does not touch ps1xQueryTimes, since these models have no timer.
        /// </summary>
        void CasReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            byte[] receivedBytes = e.ReceivedBytes;
            var hex = BitConverter.ToString(receivedBytes, 0);
            if (receivedBytes.Length == 0)
                return;


            if (receivedBytes.Length > 1 && receivedBytes[0] == 0x0A && receivedBytes[1] == 0x0D)
            {
                serialBytes = new byte[] { };
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            else
            {
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            // Only the exact buffer length triggers a parse: 25 bytes for PRPLUS and 7 for
            // PRPLUS216. The buffer is not reset here, so a longer buffer waits until the next
            // chunk beginning 0x0A 0x0D replaces it.
            switch (steelyardParam.Name)
            {
                case SteelyardBrandEnum.凯士_PRPLUS:
                    if (serialBytes.Length == 25)
                        ParseCas404Data(serialBytes);
                    break;
                case SteelyardBrandEnum.凯士_PRPLUS216:
                    if (serialBytes.Length == 7)
                        ParseCas216Data(serialBytes);
                    break;
            }
        }

        /// <summary>
        /// Take(6) from index 2 of a 7-byte frame yields five bytes of weight text, which is
        /// divided by 1000 and rounded to three places: text converting to 1500 gives 1.5.
        /// </summary>
        void ParseCas216Data(byte[] data)
        {
            if (data.Length == 7 && data[0] == 0x0A && data[1] == 0x0D)
            {
                string str = Encoding.Default.GetString(data.Skip(2).Take(6).ToArray());

                decimal val = TryConvertUtil.ToDecimal(str);
                val = decimal.Round(val / 1000, 3);
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                Weight = Convert.ToDecimal(val);
            }
        }
        /// <summary>
        /// The weight is bytes 2–7, used as is with no scaling; bytes 10–15 and 18 onward are
        /// decoded as text too.
        /// </summary>
        void ParseCas404Data(byte[] data)
        {
            if (data.Length == 25 && data[0] == 0x0A && data[1] == 0x0D)
            {
                string weightVal = Encoding.Default.GetString(data.Skip(2).Take(6).ToArray());
                string tareVal = Encoding.Default.GetString(data.Skip(10).Take(6).ToArray());
                //选项标志 
                string optionFlag = Encoding.Default.GetString(data.Skip(18).ToArray());
                decimal val = TryConvertUtil.ToDecimal(weightVal);
                if (val == 0)
                {
                    Status = WeightStatusEnum.稳定;
                }
                else if (val < 0)
                {
                    Status = WeightStatusEnum.负数;
                }
                else
                {
                    Status = WeightStatusEnum.去皮;
                }
                Weight = Convert.ToDecimal(val);
            }
        }
        #endregion

        #region 映拓

        /// <summary>
        /// A chunk starting 0x55 0xAA starts a new buffer, and other chunks are appended. Parsing
        /// happens only when the buffer is exactly 10 or 18 bytes and begins 0x55 0xAA, after which
        /// it is emptied; a buffer of any other length waits for the next 0x55 0xAA chunk.
        /// </summary>
        void YTReceiveDataEvent(object sender, SerialPortEventArgs e)
        {
            ps1xQueryTimes = 0;
            byte[] receivedBytes = e.ReceivedBytes;
            if (receivedBytes.Length == 0)
                return;


            if (receivedBytes.Length > 1 && receivedBytes[0] == 0x55 && receivedBytes[1] == 0xAA)
            {
                serialBytes = new byte[] { };
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            else
            {
                serialBytes = serialBytes.Concat(receivedBytes).ToArray();
            }
            if (serialBytes.Length == 10 || serialBytes.Length == 18)
            {
                if (serialBytes[0] == 0x55 && serialBytes[1] == 0xAA)
                {
                    try
                    {
                        // The bytes as hex text joined by '-', which ParseYTData indexes by byte
                        // position.
                        string hex = BitConverter.ToString(serialBytes, 0);
                        ParseYTData(serialBytes, hex);
                    }
                    catch (Exception ex)
                    {
                        LogUtil.Error(ex, "映拓系列称重异常");
                    }
                    finally
                    {
                        serialBytes = new byte[] { };
                    }
                }
            }

        }
        /// <summary>
        /// Works on the hex string: element 4 is the status byte and elements 5–8 the weight. Bit 0
        /// of the status byte selects 不稳定, bit 1 forces 不准确, and bits 4 to 2 choose the unit
        /// conversion.
        /// </summary>
        void ParseYTData(byte[] data, string hex2)
        {
            try
            {
                if (data.Length == 10 || data.Length == 18)
                {
                    if (serialBytes[0] == 0x55 && serialBytes[1] == 0xAA)
                    {
                        string[] hex1 = hex2.Split('-');
                        // Example: status byte 0x09 is 00001001, so dw is 1 and dwOne is 010.
                        // Weight bytes 00 00 04 D2 give 1234 / 1000 = 1.234, which is multiplied
                        // by 0.454 to 0.560236 and rounded to 0.560, with status 不稳定.
                        string status = Convert.ToString(Convert.ToInt32(hex1[4], 16), 2).PadLeft(8, '0');
                        string dw = status.Substring(status.Length - 1);
                        if (status.Substring(status.Length - 2, 1) == "1")
                        {
                            dw = "2";
                        }
                        string dwOne = status.Substring(status.Length - 5, 3);
                        string weightHex = string.Join("", hex1.Skip(5).Take(4));
                        decimal val;
                        // A first weight byte of 80 marks a negative value, and the remaining
                        // three bytes give its magnitude: 80 00 04 D2 gives -1.234. Otherwise all
                        // four bytes are parsed as a single hex number.
                        if (weightHex.Substring(0, 2) == "80")
                        {
                            val = -int.Parse(weightHex.Substring(2), System.Globalization.NumberStyles.HexNumber) / 1000m;
                        }
                        else
                        {
                            val = int.Parse(weightHex, System.Globalization.NumberStyles.HexNumber) / 1000m;
                        }
                        decimal weight = 0;

                        // "000" is kilograms as read. "001" is halved to convert to kilograms.
                        // "010" and "100" are converted from pounds and ounces. Any other pattern
                        // is taken as kilograms.
                        switch (dwOne)
                        {
                            case "000":
                                weight = val;
                                break;
                            case "001":
                                weight = val / 2;
                                break;
                            case "010":
                                weight = val * 0.454m;
                                break;
                            case "100":
                                weight = val * 0.028m;
                                break;
                            default:
                                weight = val;
                                break;
                        }
                        if (weight == 0)
                        {
                            Status = WeightStatusEnum.稳定;
                        }
                        else if (weight < 0)
                        {
                            Status = WeightStatusEnum.负数;
                        }
                        else
                        {
                            switch (dw)
                            {
                                case "0":
                                    Status = WeightStatusEnum.去皮;
                                    break;
                                case "1":
                                    Status = WeightStatusEnum.不稳定;
                                    break;
                                case "2":
                                    Status = WeightStatusEnum.不准确;
                                    break;
                                default:
                                    Status = WeightStatusEnum.异常;
                                    break;
                            }
                        }
                        Weight = decimal.Round(weight, 3);
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "映拓接收数据处理异常");
            }
        }
        /// <summary>
        /// Sends the clear-zero request once with no reply wait; the result is simply whether Send
        /// reported success.
        /// </summary>
        private bool ClearZeroYT()
        {
            _clearZeroResult = false;
            try
            {
                if (serialPort != null)
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        serialPort.DiscardOutBuffer();
                        byte[] OldSendBytes = new byte[] { 0x55, 0xAA, 0x02, 0x04, 0x06 };
                        _clearZeroResult = serialPort.Send(OldSendBytes);
                    }
                    else
                    {
                        LogUtil.Error("清零失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "清零异常");
            }
            finally
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            return _clearZeroResult;
        }
        /// <summary>
        /// Accepts a reply of at least eight bytes starting 0x3C 0x5A with 0x0E or 0x0D at index 6,
        /// the same rule as ParsePBXReceiveClearZeroData.
        /// </summary>
        private void ParseYTReceiveClearZeroData(byte[] data)
        {
            if (data.Length >= 8 && data[0] == 0x3C && data[1] == 0x5A)
            {
                if (data[6] == 0x0E || data[6] == 0x0D)
                {
                    _clearZeroResult = true;
                }
                else
                {
                    _clearZeroResult = false;
                }
            }
            else
            {
                _clearZeroResult = false;
            }
        }
        /// <summary>
        /// Sends the peel request once; the result is whether Send reported success.
        /// </summary>
        private bool PeelSkinYT()
        {
            _peelSkinResult = false;
            try
            {
                if (serialPort != null)
                {

                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                    if (serialPort.IsOpen)
                    {
                        byte[] OldSendBytes = new byte[] { 0x55, 0xAA, 0x02, 0x03, 0x05 };
                        _peelSkinResult = serialPort.Send(OldSendBytes);
                    }
                    else
                    {
                        LogUtil.Error("去皮失败：未打开端口");
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "去皮异常");
            }
            finally
            {
                if (serialPort != null)
                {
                    if (!serialPort.IsOpen)
                    {
                        serialPort.Open(steelyardParam.Port, steelyardParam.Baud.ToString(), "8", "1", "0", "None", null);
                    }
                }
            }
            return _peelSkinResult;
        }
        /// <summary>
        /// Same acceptance rule as ParsePBXReceivePeelSkinData.
        /// </summary>
        private void ParseYTReceivePeelSkinData(byte[] data)
        {
            if (data.Length >= 8 && data[0] == 0x3C && data[1] == 0x54)
            {
                if (data[6] == 0x0E || data[6] == 0x0D)
                {
                    _peelSkinResult = true;
                }
                else
                {
                    _peelSkinResult = false;
                }
            }
            else
            {
                _peelSkinResult = false;
            }
        }
        #endregion

        #region 清零去皮
        /// <summary>
        /// 清零
        /// </summary>
        /// <returns>清零是否成功</returns>
        public async Task<bool> ClearZero()
        {
            // Entry point for clear zero: resets the shared result, dispatches on the configured
            // brand and returns the shared field. Brands with a command stop the timer first, so
            // no poll is written while the command sequence runs, and restart it afterwards.
            // Brands without a command, and a missing configuration, report false.
            _clearZeroResult = false;
            try
            {
                if (steelyardParam != null)
                {
                    switch (steelyardParam.Name)
                    {
                        case SteelyardBrandEnum.顶尖_PS1:
                            // timer is used without a null check, so these branches rely on
                            // StartEngine having created it; an exception here is logged by the
                            // catch below.
                            timer.Stop();
                            _clearZeroResult = await ClearZeroPs1x();
                            timer.Start();
                            break;
                        case SteelyardBrandEnum.耐克斯_ADSP:
                            timer.Stop();
                            // The result is read from _clearZeroResult after the await, where
                            // ParseADSPReceiveClearZeroData may have set it.
                            await ClearZeroADSP();
                            timer.Start();
                            break;
                        case SteelyardBrandEnum.顶尖_PBX_AL:
                        case SteelyardBrandEnum.顶尖_PBX:
                        case SteelyardBrandEnum.顶尖_PBX_B_AL:
                            timer.Stop();
                            await ClearZeroPBX();
                            timer.Start();
                            break;
                        case SteelyardBrandEnum.大华_ACS:
                            _clearZeroResult = false;
                            break;
                        case SteelyardBrandEnum.大华_DB:
                        case SteelyardBrandEnum.大华_ACS30_Ab:
                        case SteelyardBrandEnum.建宇_TCS_15:
                        case SteelyardBrandEnum.大华_TCS300_Ab:
                        case SteelyardBrandEnum.迪宝_G4_100KG:
                            _clearZeroResult = false;
                            break;
                        case SteelyardBrandEnum.映拓:
                            timer.Stop();
                            // ClearZeroYT stores the Send result in _clearZeroResult itself, and
                            // that is the value returned.
                            ClearZeroYT();
                            timer.Start();
                            break;
                        // The 凯士 models are not listed above, so they land here and report false.
                        default:
                            break;
                    }
                }
                else
                {
                    _clearZeroResult = false;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "清零异常");
            }
            return _clearZeroResult;
        }

        /// <summary>
        /// 去皮
        /// </summary>
        /// <returns>去皮是否成功</returns>
        public async Task<bool> PeelSkin()
        {
            // Mirrors ClearZero for the peel command, but assigns each helper's return value to
            // _peelSkinResult; the 凯士 models again fall through to default and report false.
            _peelSkinResult = false;
            try
            {
                if (steelyardParam != null)
                {
                    switch (steelyardParam.Name)
                    {
                        case SteelyardBrandEnum.顶尖_PS1:
                            timer.Stop();
                            _peelSkinResult = await PeelSkinPs1x();
                            timer.Start();
                            break;
                        case SteelyardBrandEnum.耐克斯_ADSP:
                            timer.Stop();
                            _peelSkinResult = await PeelSkinADSP();
                            timer.Start();
                            break;
                        case SteelyardBrandEnum.顶尖_PBX_AL:
                        case SteelyardBrandEnum.顶尖_PBX:
                        case SteelyardBrandEnum.顶尖_PBX_B_AL:
                            timer.Stop();
                            _peelSkinResult = await PeelSkinPBX();
                            timer.Start();
                            break;
                        case SteelyardBrandEnum.大华_ACS:
                            _peelSkinResult = false;
                            break;
                        case SteelyardBrandEnum.大华_DB:
                        case SteelyardBrandEnum.大华_ACS30_Ab:
                        case SteelyardBrandEnum.建宇_TCS_15:
                        case SteelyardBrandEnum.大华_TCS300_Ab:
                        case SteelyardBrandEnum.迪宝_G4_100KG:
                            _peelSkinResult = false;
                            break;
                        case SteelyardBrandEnum.映拓:
                            timer.Stop();
                            _peelSkinResult = PeelSkinYT();
                            timer.Start();
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    _peelSkinResult = false;
                }
            }
            catch (Exception ex)
            {
                LogUtil.Error(ex, "去皮异常");
            }
            return _peelSkinResult;
        }
        #endregion

        #region 属性
        /// <summary>
        /// Last clear-zero outcome, as left by ClearZero or by any later scale reply that reached a
        /// clear-zero reply parser.
        /// </summary>
        public bool ClearZeroResult
        {
            get { return _clearZeroResult; }
        }

        public bool PeelSkinResult
        {
            get { return _peelSkinResult; }
        }

        /// <summary>
        /// Set only from ADSP replies with command byte 0xE8.
        /// </summary>
        public bool OpenCashBoxResult
        {
            get { return _openCashBoxResult; }
        }

        /// <summary>
        /// True from the moment StartEngine passes its guards until CloseEngine finishes without an
        /// exception; StartEngine refuses to run while it is true.
        /// </summary>
        public bool StartingFlag { get; set; }
        #endregion
    }
}

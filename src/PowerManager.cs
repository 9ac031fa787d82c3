/*
 * Tracks stamina that regenerates one point per resume interval up to a maximum, and persists the
 * count with a Unix-seconds timestamp in PlayerPrefs. On Awake and on resume from pause it reloads
 * the saved value and credits the points earned while away; on pause it saves. While the game
 * runs, Update calls PerSecondUpdate once per accumulated second, which counts CurResumeTime down
 * and adds a point when it reaches zero. Each change in the count goes through AddPower, which
 * clamps, raises PowerChange and saves.
 */
using Newtonsoft.Json;
using UnityEngine;

[MonoSingletonPath("[GameManager]/PowerManager")]
public class PowerManager : MonoSingleton<PowerManager>
{
    private const string POWER_DATA_SAVE_KEY = "POWER_DATA_SAVE_KEY";

    private PowerData _powerData;

    private float _calcTime;

    public int PowerNum
    {
        get
        {
            if (_powerData != null)
            {
                return _powerData.PowerNum;
            }

            return 0;
        }
    }

    
    /// <summary>
    /// Seconds left until the next point. It is reset to the full interval whenever power drops
    /// from the maximum or above to below it.
    /// </summary>
    public int CurResumeTime { get; private set; } = GameConst.RESUME_POWER_COST_TIME;


    class PowerData
    {
        public int PowerNum;

        public long SaveTimeStamp;
    }

    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SavePowerNum();
        }
        else
        {
            RefreshPowerAddNum();
        }
    }

    // 刷新体力，每次设置游戏，或者游戏获取焦点时
    private void RefreshPowerAddNum()
    {
        var data = PlayerPrefs.GetString(POWER_DATA_SAVE_KEY);
        if (string.IsNullOrEmpty(data))
        {
            _powerData = new PowerData();
            _powerData.PowerNum = GameConst.GAME_POWER_MAX_NUM;
            SavePowerNum();
        }
        else
        {
            _powerData = JsonConvert.DeserializeObject<PowerData>(data);
            long spaceTime = GetTimeStamp() - _powerData.SaveTimeStamp;
            // Splits the time away into whole intervals and a remainder, then spends the remainder
            // against the current countdown. Example with a 300-second interval, 700 seconds away
            // and 120 left on the countdown: 2 points, remainder 100, countdown now 20. Had only
            // 80 been left, the remainder would cover it, giving 3 points and a countdown of 80 -
            // 100 + 300 = 280.
            int remainSec = (int) (spaceTime % GameConst.RESUME_POWER_COST_TIME);
            int addTime = Mathf.FloorToInt(spaceTime / GameConst.RESUME_POWER_COST_TIME);
            if (remainSec >= CurResumeTime)
            {
                addTime += 1;
                CurResumeTime = CurResumeTime - remainSec + GameConst.RESUME_POWER_COST_TIME;
            }
            else
            {
                CurResumeTime -= remainSec;
            }
            // notOver keeps the offline gain from pushing power past the maximum.
            AddPower(addTime, true);
        }
    }

    private void Awake()
    {
        RefreshPowerAddNum();
    }

    public void ShowAdResumePower(string desc = "")
    {
        if (string.IsNullOrEmpty(desc))
        {
            // 无体力
            desc = "观看视频获得 " + GameConst.AD_RESUME_POWER_NUM + " 体力";
        }

        MonoSingleton<AdManager>.Instance.PlayAd(desc, delegate
        {
            Singleton<EventManager>.Instance.Send(EventID.ShowTip, "恭喜你，获得" + GameConst.AD_RESUME_POWER_NUM + "体力!");
            MonoSingleton<PowerManager>.Instance.AddPower(GameConst.AD_RESUME_POWER_NUM);
        });
    }

    public bool IsPowerEnough(int power, bool isShowAd = true)
    {
        bool isEnough = PowerNum >= power;
        if (!isEnough)
        {
            if (isShowAd)
            {
                MonoSingleton<PowerManager>.Instance.ShowAdResumePower("体力不足，观看视频后，奖励 " + GameConst.AD_RESUME_POWER_NUM + " 体力");
            }
                
        }

        return isEnough;
    }

    private void SavePowerNum()
    {
        _powerData.SaveTimeStamp = GetTimeStamp();
        PlayerPrefs.SetString(POWER_DATA_SAVE_KEY, JsonConvert.SerializeObject(_powerData));
    }

    public void EnableResumePower(bool enable)
    {
        CurResumeTime = GameConst.RESUME_POWER_COST_TIME;
    }

    public void SubPower(int power)
    {
        if (power <= 0)
        {
            return;
        }

        AddPower(-power);
    }

    /// <summary>
    /// A negative result clamps to 0. With notOver, an overflow is cut back to the maximum, or to
    /// the previous value if that was already higher, so power already above the cap is kept.
    /// Example with a maximum of 30: 28 plus 5 gives 30, and 35 plus 2 gives 35.
    /// </summary>
    public void AddPower(int power, bool notOver = false)
    {
        int lastPower = PowerNum;
        _powerData.PowerNum += power;
        if (PowerNum < 0)
        {
            _powerData.PowerNum = 0;
        }

        if (notOver)
        {
            if (PowerNum > GameConst.GAME_POWER_MAX_NUM)
            {
                _powerData.PowerNum = Mathf.Max(lastPower, GameConst.GAME_POWER_MAX_NUM);
            }
        }
        
        int curPower = PowerNum;
        if (lastPower >= GameConst.GAME_POWER_MAX_NUM && curPower < GameConst.GAME_POWER_MAX_NUM)
        {
            EnableResumePower(true);
        }

        Singleton<EventManager>.Instance.Send(EventID.PowerChange);
        
        SavePowerNum();
    }

    public long GetTimeStamp(bool isSeconds = true)
    {
        // Counts seconds or milliseconds since the Unix epoch, measured from UtcNow.
        // Convert.ToInt64 rounds to the nearest whole unit rather than truncating.
        var ts = System.DateTime.UtcNow - new System.DateTime(1970, 1, 1, 0, 0, 0);
        long timeStamp;
        if (isSeconds)
        {
            timeStamp = System.Convert.ToInt64(ts.TotalSeconds);
        }
        else
        {
            timeStamp = System.Convert.ToInt64(ts.TotalMilliseconds);
        }

        return timeStamp;
    }

    public void PerSecondUpdate()
    {
        // 每秒刷新， 刷新体力回复
        if (PowerNum < GameConst.GAME_POWER_MAX_NUM)
        {
            // The countdown runs only while power is below the maximum.
            CurResumeTime--;
            if (CurResumeTime <= 0)
            {
                AddPower(1);
                CurResumeTime = GameConst.RESUME_POWER_COST_TIME;
            }
            
            Singleton<EventManager>.Instance.Send(EventID.PowerChange);
        }
    }

    private void Update()
    {
        _calcTime += Time.deltaTime;
        // Fires at most one tick per frame. Subtracting 1 instead of zeroing keeps the leftover
        // fraction, so time from a long frame is caught up over the following frames.
        if (_calcTime > 1)
        {
            _calcTime -= 1;
            PerSecondUpdate();
        }
    }
}

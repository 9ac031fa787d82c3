using UnityEngine;

/// <summary>
/// Settings: quality, frame rate, vibration, music and sound volume. Sure saves them; Cancel and
/// Close put the saved ones back.
/// </summary>
public class UI_Setting : Base_Setting
{
    private float _openBgmVolume;
    private float _openSfxVolume;

    private void Awake()
    {
        InitBtnListener();
        Slider_Bgm.onValueChanged.AddListener(volume =>
            MonoSingleton<AudioManager>.Instance.SetVolume(volume, AudioType.Bgm));
        Slider_Sfx.onValueChanged.AddListener(volume =>
            MonoSingleton<AudioManager>.Instance.SetVolume(volume, AudioType.Sfx));
    }

    private void OnEnable()
    {
        var audioSetting = MonoSingleton<AudioManager>.Instance.GetAudioSetting();
        _openBgmVolume = audioSetting[AudioType.Bgm].Volume;
        _openSfxVolume = audioSetting[AudioType.Sfx].Volume;
        RefreshShow();
    }

    private void RefreshShow()
    {
        var data = Singleton<PlayerDataManager>.Instance;
        LowOn.gameObject.SetActive(data.GameQuality == GameQuality.Low);
        MidOn.gameObject.SetActive(data.GameQuality == GameQuality.Mid);
        HighOn.gameObject.SetActive(data.GameQuality == GameQuality.High);
        FpsOn30.gameObject.SetActive(data.GameFps == GameFps.Low);
        FpsOn45.gameObject.SetActive(data.GameFps == GameFps.Mid);
        FpsOn60.gameObject.SetActive(data.GameFps == GameFps.High);
        ShockOpenIcon.gameObject.SetActive(data.SettingShock != 0);
        ShockCloseIcon.gameObject.SetActive(data.SettingShock == 0);
        var audioSetting = MonoSingleton<AudioManager>.Instance.GetAudioSetting();
        Slider_Bgm.value = audioSetting[AudioType.Bgm].Volume;
        Slider_Sfx.value = audioSetting[AudioType.Sfx].Volume;
    }

    private void ChangeQuality(GameQuality quality)
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Singleton<PlayerDataManager>.Instance.SetGameQuality(quality);
        RefreshShow();
    }

    private void ChangeFps(GameFps fps)
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Singleton<PlayerDataManager>.Instance.SetGameFps(fps);
        RefreshShow();
    }

    protected override void OnClick_Btn_Low()
    {
        ChangeQuality(GameQuality.Low);
    }

    protected override void OnClick_Btn_Mid()
    {
        ChangeQuality(GameQuality.Mid);
    }

    protected override void OnClick_Btn_High()
    {
        ChangeQuality(GameQuality.High);
    }

    protected override void OnClick_Btn_30Fps()
    {
        ChangeFps(GameFps.Low);
    }

    protected override void OnClick_Btn_45Fps()
    {
        ChangeFps(GameFps.Mid);
    }

    protected override void OnClick_Btn_60Fps()
    {
        ChangeFps(GameFps.High);
    }

    protected override void OnClick_Btn_Shock()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Singleton<PlayerDataManager>.Instance.ChangeSettingShock();
        RefreshShow();
    }

    protected override void OnClick_Btn_Sure()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Singleton<PlayerDataManager>.Instance.SaveGameSetting();
        Hide();
    }

    protected override void OnClick_Btn_Cancel()
    {
        RestoreSaved();
    }

    protected override void OnClick_Btn_Close()
    {
        RestoreSaved();
    }

    /// <summary>
    /// Reloads the saved settings. Volumes are saved only once Sure was pressed, so the sliders go
    /// back to the volumes the panel opened with, which also resets the music playing.
    /// </summary>
    private void RestoreSaved()
    {
        MonoSingleton<AudioManager>.Instance.Play("UIClick");
        Singleton<PlayerDataManager>.Instance.LoadGameSetting();
        Slider_Bgm.value = _openBgmVolume;
        Slider_Sfx.value = _openSfxVolume;
        Hide();
    }
}

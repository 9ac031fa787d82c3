using DG.Tweening;
#if UNITY_2018_3_OR_NEWER
using UnityEngine.U2D;
#endif
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.PostProcessing;
using UnityEngine.Rendering;

public class MainSceneController : MonoBehaviour
{

    public GameObject[] LevelGoArr;
    public GameObject MarkGo;
    public Material GrayMaterial;
    public Material RedMaterial;
    public Light SunLight;
    public PostProcessingBehaviour PostBehaviour;

    private Dictionary<string, LevelComponentData> _componentDic = new();

    private string _selectGoName = "";

    private Sequence _markSequence;

    private class LevelComponentData
    {
        public GameObject Go;
        public Transform Trans;
        public MeshRenderer Mesh;
        public BoxCollider Collider;
    }

    private void Awake()
    {
        for (int i = 0; i < LevelGoArr.Length; i++)
        {
            var go = LevelGoArr[i];
            var data = new LevelComponentData();
            data.Go = go;
            data.Trans = go.transform;
            data.Mesh = go.GetComponentInChildren<MeshRenderer>();
            data.Collider = go.GetComponentInChildren<BoxCollider>();

            _componentDic.Add(go.name, data);
        }

        RefreshMarkState();
        RefreshLevelMaterial();
    }

    /// <summary>
    /// 刷新关卡的材质显示
    /// </summary>
    private void RefreshLevelMaterial()
    {
        _componentDic["Hard"].Mesh.material = PDM.IsOpenMode(GameDifficulty.Hard) ? RedMaterial : GrayMaterial;
    }

    /// <summary>
    /// 当某个模式被完成后，需要在完成的下一个模式上放置一个标记
    /// </summary>
    private void RefreshMarkState()
    {
        LevelComponentData levelComponentData = null;
        var complete = PDM.IsPassMode(GameDifficulty.Base);
        levelComponentData = _componentDic["Hard"];
        if (!complete)
        {
            levelComponentData = _componentDic["Base"];
        }

        var offsetYDis = 0.8f;
        var pos = levelComponentData.Trans.position;
        pos.y += 0.3f + offsetYDis;
        MarkGo.transform.position = pos;

        var rotation = MarkGo.transform.eulerAngles + new Vector3(0, 180, 0);

        var speed = 0.6f;

        _markSequence = DOTween.Sequence();
        _markSequence.Append(MarkGo.transform.DOMoveY(pos.y - offsetYDis, speed).SetEase(Ease.InQuint));
        _markSequence.Append(MarkGo.transform.DOMoveY(pos.y, speed).SetEase(Ease.OutQuint));
        _markSequence.Append(MarkGo.transform.DOMoveY(pos.y - offsetYDis, speed).SetEase(Ease.InQuint));
        _markSequence.Append(MarkGo.transform.DOMoveY(pos.y, speed).SetEase(Ease.OutQuint));
        _markSequence.Join(MarkGo.transform.DORotate(rotation, speed, RotateMode.FastBeyond360).SetEase(Ease.OutQuint));
        _markSequence.SetLoops(-1);
        _markSequence.Play();

    }

    private void OnEnable()
    {
        EM.Register(EventID.ChangeQualitySetting, OnChangeQuality);

        RefreshQualityShow();
    }

    private void OnDisable()
    {
        EM.UnRegister(EventID.ChangeQualitySetting, OnChangeQuality);
    }

    private void OnChangeQuality(object[] param)
    {
        RefreshQualityShow();
    }

    /// <summary>
    /// 根据画质刷新显示
    /// </summary>
    private void RefreshQualityShow()
    {
        switch (PDM.GameQuality)
        {
            case GameQuality.Low:
                SunLight.shadows = LightShadows.None;
                PostBehaviour.enabled = false;
                break;
            case GameQuality.Mid:
                SunLight.shadows = LightShadows.Hard;
                SunLight.shadowResolution = LightShadowResolution.Medium;
                PostBehaviour.enabled = false;
                break;
            case GameQuality.High:
                SunLight.shadows = LightShadows.Soft;
                SunLight.shadowResolution = LightShadowResolution.VeryHigh;
                PostBehaviour.enabled = true;
                break;
        }
    }

    private void OnDestroy()
    {
        _markSequence.Kill();
    }

    /// <summary>
    /// 点击碰撞体后
    /// </summary>
    private void OnClickCollider(string colliderName)
    {
        switch (colliderName)
        {
            case "Base":
            {
                MSM.AudioM.Play("UIClick", AudioType.Sfx, MixerType.None);
                UM.Open<UI_SelectLevel>(UILayer.Common, level => { level.SetDifficultyType(GameDifficulty.Base); });
                break;
            }
            case "Hard":
            {
                if (PDM.IsOpenMode(GameDifficulty.Hard, true))
                {
                    MSM.AudioM.Play("UIClick", AudioType.Sfx, MixerType.None);
                    UM.Open<UI_SelectLevel>(UILayer.Common, level => { level.SetDifficultyType(GameDifficulty.Hard); });
                }
                else
                {
                    MSM.AudioM.Play("UIError", AudioType.Sfx, MixerType.None);
                }
                
                break;
            }
            case "TencentGroup":
            {
                break;
            }
            default:
            {
                CS.Error(colliderName + "-未处理");
                break;
            }
        }
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            //防止穿透
            if (GM.IsPointerOverGameObject)
            {
                return;
            }
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out var info, float.MaxValue))
            {
                foreach (var kv in _componentDic)
                {
                    if (kv.Value.Collider == info.collider)
                    {
                        _selectGoName = kv.Key;
                        break;
                    }
                }
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            if (!string.IsNullOrEmpty(_selectGoName))
            {
                if (_componentDic[_selectGoName].Collider.Raycast(ray, out var info, float.MaxValue))
                {
                    OnClickCollider(_selectGoName);
                }
            }
            
            _selectGoName = "";
        }
    }
}

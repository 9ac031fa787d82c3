/*
 * Shows a 3D model inside UI by rendering it with its own camera into a temporary RenderTexture
 * that a RawImage displays. UIModelManager.CreateUIMoel builds the image, camera and texture,
 * wraps them in a UIModelData and adds it to UIModelDataList. UIModelData.SetDefaultSetting then
 * parents the camera under the manager, spaces the cameras apart vertically and places the model
 * in front of its camera. DeleteSelf destroys these pieces, releases the texture and removes its
 * own entry from the list, and DeleteAll relies on that removal.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 非完全设计的管理类
/// </summary>
public class UIModelData
{
    public readonly int Index;

    public Camera Camera;

    public RawImage RawImage;

    public RenderTexture RenderTexture;

    public GameObject Model;

    private readonly float posY = 100f;

    private readonly float intervalY = 10f;

    public UIModelData(Camera camera, RawImage rawImage, GameObject model, RenderTexture rt, int index = -1)
    {
        Camera = camera;
        RawImage = rawImage;
        Model = model;
        RenderTexture = rt;
        Index = index;
    }

    // 设置大小
    public void SetRawImageSize(Vector2 size)
    {
        if (RawImage)
        {
            RawImage.rectTransform.sizeDelta = size;
        }
    }

    // 设置默认参数
    public void SetDefaultSetting()
    {
        if (Camera)
        {
            Camera.transform.SetParent(MonoSingleton<UIModelManager>.Instance.transform);
            // Index -1 skips naming and placement. Otherwise each camera sits at y = 100 + Index *
            // 10, for example y 130 for index 3, so the models rendered by different cameras stay
            // apart.
            if (Index != -1)
            {
                Camera.targetTexture.name = "ModelTexture_" + Index;
                Camera.name = "UIModelCamera_" + Index;
                // 一个3D显示的模型
                Camera.transform.position = new Vector3(0, posY + Index * intervalY, 0);
            }
        }

        if (Model)
        {
            if (Camera)
            {
                Model.transform.SetParent(Camera.transform);
            }
           
            // Parented to the camera, the model sits 3 units ahead and 0.5 units below, turned 180
            // degrees to face the camera.
            Model.transform.localPosition = new Vector3(0, -0.5f, 3);
            Model.transform.localEulerAngles = new Vector3(0, 180, 0);
        }
    }

    public bool IsInvalidData()
    {
        // Unity's null check also treats destroyed objects as null, so this becomes true once any
        // part has been destroyed elsewhere.
        return Model == null || RawImage == null || Camera == null;
    }

    public void DeleteSelf()
    {
        if (Model)
        {
            GameObject.Destroy(Model.gameObject);
        }

        if (RawImage)
        {
            GameObject.Destroy(RawImage.gameObject);
        }

        if (Camera)
        {
            // The camera lets go of the texture before the texture is returned with
            // ReleaseTemporary.
            Camera.targetTexture = null;
            GameObject.Destroy(Camera.gameObject);
        }

        if (RenderTexture)
        {
            RenderTexture.ReleaseTemporary(RenderTexture);
        }

        MonoSingleton<UIModelManager>.Instance.UIModelDataList.Remove(this);
    }
}

[MonoSingletonPath("[GameManager]/UIModelManager")]
public class UIModelManager : MonoSingleton<UIModelManager>
{
    public List<UIModelData> UIModelDataList = new List<UIModelData>();

    private int _createIndex;

    public void DeleteAll()
    {
        // Iterates backwards because each DeleteSelf removes its own entry from this list.
        for (int i = UIModelDataList.Count - 1; i >= 0; i--)
        {
            UIModelDataList[i].DeleteSelf();
        }
    }

    // 有这种封装类后，界面上实例化3D模型就不需要在这里添加相机和Plane了
    public UIModelData CreateUIMoel(GameObject model, int width, int height)
    {
        var uiModel = new GameObject();
        var rawImage = uiModel.AddComponent<RawImage>();

        // UIModelCamera
        var cameraContainer = new GameObject();
        var camera = cameraContainer.AddComponent<Camera>();

        var rt = RenderTexture.GetTemporary(width, height);
        // Incremented before use, so indices start at 1 and this path never produces -1.
        _createIndex++;
        model.SetLayer("UIModel", true);

        camera.targetTexture = rt;
        // A fully transparent solid clear and a culling mask limited to the UI model layer, which
        // the model was just moved to, make the texture show only the model over whatever UI lies
        // behind the RawImage.
        camera.clearFlags = CameraClearFlags.SolidColor;
        camera.backgroundColor = new Color(0, 0, 0, 0);
        camera.allowHDR = false;
        camera.cullingMask = LayerManager.UIModelMask;

        rawImage.texture = rt;
        rawImage.name = "UIRawImage";
        // The image object is not parented here, so it shows only once it is placed under a
        // canvas.
        uiModel.transform.localPosition = Vector3.zero;
        
        var createData = new UIModelData(camera, rawImage, model, rt, _createIndex);
        UIModelDataList.Add(createData);
        createData.SetRawImageSize(new Vector2(width, height));
        createData.SetDefaultSetting();

        return createData;
    }
}

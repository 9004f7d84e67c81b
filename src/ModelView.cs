/*
 * Shows one 3D model through its own camera for UI use, either straight into a screen viewport or
 * into a render texture. Each instance places its model, a background plane and its camera in its
 * own x slot (ID × 200) on the model-UI layer, which the main camera stops rendering while views
 * are live. SetModel saves the model's position, rotation and renderer layers, and a later
 * SetModel or Free restores them. Update lets a left-button drag inside the view rect spin the
 * model around y.
 */
using System;
using UnityEngine;

public class ModelView
{
    // 单例计数
    private static int InstanceCount = 0;
    // 下一个分配的id
    private static int NextInstanceID = 0;
    // 每个View 分配的不同id
    private int currInstaceID;

    // 观察模式
    private ViewMode viewMode;

    // 渲染目标纹理
    private RenderTexture renderTarget;

    // 角色观察摄像机
    private Camera viewCamera;

    // 观察的模型
    private GameObject modelObject;

    // 相机组件
    private GameObject cameraObject = new GameObject("ModelViewCamera");

    // 视口位置
    private Rect viewRect;

    // 模型位置
    private Vector3 modelPosition = Vector3.zero;

    // 模型朝向
    private Quaternion modelRotation = Quaternion.identity;


    // 渲染设备的最后一次位置
    private Vector3 lastMousePos = Vector3.zero;

    // 设备拖动按下
    private bool bMouseDown;
    // 角色围绕y轴旋转的角度
    private float fRotY;

    // 模型距离摄像机距离
    private float modelDistance = 5.5f;

    // 背景面板
    private GameObject backGroundPlane;

    // 模型渲染队列
    private Renderer[] renderers;

    // 渲染层
    private int[] layers;

    // 模型离地高度
    private float modelHeight = 0.7f;
    /// <summary>
    /// Shared by all views; it is loaded on first use and unloaded when the live count reaches zero
    /// in Free.
    /// </summary>
    private static Texture2D backGroundTexture;

    // 获得渲染缓存.
    public RenderTexture RenderTarget
    {
        get
        {
            return renderTarget;
        }
    }

    // 构造.
    public ModelView(Rect screenRect, GameObject gameObject, float modelDistance = 5.5f,
        ViewMode viewMode = ViewMode.ViewPortMode, float modelHeight = 0.7f)
    {
        // The live count is shared across instances. IDs come from a separate counter that only
        // grows, so a new view never reuses an ID still held by another live view.
        currInstaceID = NextInstanceID++;
        InstanceCount++;

        this.viewMode = viewMode;
        // Render-buffer mode falls back to viewport mode when render textures or the RGB565 format
        // are not supported.
        if (this.viewMode == ViewMode.RenderBufferMode)
        {
            if (!SystemInfo.supportsRenderTextures || !SystemInfo.SupportsRenderTextureFormat(RenderTextureFormat.RGB565))
            {   // 不支持该格式 // 不使用渲染贴图
                this.viewMode = ViewMode.ViewPortMode;
            }
        }

        // Height and distance are set before SetModel, which places the model with them.
        // SetScreenRect runs before LoadBackGround because the plane's scale reads viewRect.
        this.modelHeight = modelHeight;
        this.modelDistance = modelDistance;

        // 设置观察区域
        SetScreenRect(screenRect);

        // 背景贴图
        LoadBackGround();

        // 设置模型
        SetModel(gameObject);

        // Removes the model-UI layer from the main camera, so posed models are seen only through
        // this view's camera.
        Control.sceneManager.mainCamera.cullingMask &= ~(1 << (Config.LAYER_MODELUI & 31));

        Config.isDisableShowName = true;
    }

    public void Update()
    {
        // In render-buffer mode, the main camera is re-enabled each frame, and its rect is reset
        // whenever its width or height differs from the screen size.
        if (viewMode == ViewMode.RenderBufferMode && Control.sceneManager.mainCamera)
        {   // 进入渲染模式下， 要满足主摄像机宽高为全屏

            // 设置摄像机宽高
            if (Control.sceneManager.mainCamera.rect.width != Screen.width ||
                Control.sceneManager.mainCamera.rect.height != Screen.height)
            {
                Control.sceneManager.mainCamera.rect = new Rect(0, 0, Screen.width, Screen.height);
            }

            // 设置相机是否可见
            if (!Control.sceneManager.mainCamera.enabled)
            {
                Control.sceneManager.mainCamera.enabled = true;
            }
        }

        if (!modelObject)
            return;

        // Mouse y is flipped because Input uses a bottom-left origin, while viewRect is in
        // top-left GUI space.
        if (viewRect.Contains(new Vector2(Input.mousePosition.x, Screen.height - Input.mousePosition.y)))
        {
            if (Input.GetMouseButtonDown(0))
            {
                lastMousePos = Input.mousePosition;
            }

            // 摄像机控制
            if (Input.GetMouseButton(0))
            {
                // Dragging left raises fRotY by one degree per pixel moved; moving 30 pixels left
                // turns the model 30 degrees. The last position is refreshed every frame, so each
                // step adds only the new movement.
                fRotY += (lastMousePos.x - Input.mousePosition.x);
                modelObject.transform.rotation = Quaternion.Euler(
                    0,
                    fRotY,
                    0);

                lastMousePos = Input.mousePosition;
            }
        }
    }




    public void SetModelHeight(float height)
    {
        modelHeight = height;
        // 如果已经存在模型， 则更新模型位置
        if (modelObject != null)
        {
            modelObject.transform.position = 
                new Vector3(currInstaceID * 200, modelHeight, -modelDistance);
        }
    }

    // 设置观察区域
    public void SetScreenRect(Rect screenRect)
    {
        if (!viewCamera)
        {
            viewCamera = cameraObject.AddComponent<Camera>();
        }

        // The camera sits at z = 2, turned 180° to look along -z toward the model at
        // -modelDistance and the background plane at z = -100, all in the same x slot.
        cameraObject.transform.position = new Vector3(currInstaceID * 200, 2, 2);
        cameraObject.transform.rotation = Quaternion.Euler(0, 180, 0);

        viewCamera.backgroundColor = Color.clear;
        viewCamera.renderingPath = RenderingPath.UsePlayerSettings;
        viewCamera.cullingMask = 1 << Config.LAYER_MODELUI;

        if (viewMode == ViewMode.RenderBufferMode)
        {
            // A fixed 512×512 texture is used, with the camera aspect taken from the screen rect
            // rather than the texture's square shape.
            renderTarget = new RenderTexture(512, 512, 16, RenderTextureFormat.Default);
            renderTarget.Create();
            viewCamera.aspect = screenRect.width / screenRect.height;
            viewCamera.targetTexture = renderTarget;
        }
        else
        {
            // pixelRect uses a bottom-left origin, so GUI y is flipped: y 100 with height 200 on a
            // 720-high screen becomes y 420.
            viewCamera.pixelRect = new Rect(screenRect.x, Screen.height - screenRect.y - screenRect.height, screenRect.width, screenRect.height);
        }
        viewRect = screenRect;
    }

    // 设置背景图片
    public void LoadBackGround()
    {
        backGroundPlane = GameObject.CreatePrimitive(PrimitiveType.Plane);
        backGroundPlane.transform.position = new Vector3(currInstaceID * 200, 2, -100);

        float fRadio = 14.925374f;

        // The x scale is the view's aspect ratio times the z scale, so the plane takes the view's
        // shape.
        backGroundPlane.transform.localScale = new Vector3((viewRect.width / viewRect.height) * fRadio, 1, 1 * fRadio);

        backGroundPlane.transform.rotation = Quaternion.Euler(90, 0, 0);

        backGroundPlane.layer = Config.LAYER_MODELUI;

        if (backGroundTexture == null)
        {
             backGroundTexture = Resources.Load("UI3/sys1_shouhubeijing_001", typeof(Texture2D)) as Texture2D;
        }

        backGroundPlane.renderer.material.mainTexture = backGroundTexture;


        backGroundPlane.renderer.material.shader = Shader.Find("AnZhuoYi/UI Effect/ModelView BG");
    }

    //处理ModelView的可见
    public void Show()
    {
        if (viewCamera)
        {
            viewCamera.enabled = true;
        }

        Config.isDisableShowName = true;
    }

    // 处理ModelView的可见
    public void Hide()
    {
        if (viewCamera)
        {
            viewCamera.enabled = false;
        }

        Config.isDisableShowName = false;
    }

    // 设置需要观察的3d模型
    public void SetModel(GameObject gameObject)
    {
        // The previous model gets its layers, position and rotation back before the new one
        // replaces it.
        if (modelObject)
        {
            ResetGameObjectLayer();
            modelObject.transform.position = modelPosition;
            modelObject.transform.rotation = modelRotation;
        }

        modelObject = gameObject;

        if (!gameObject)
        {
            return;
        }

        modelPosition = gameObject.transform.position;
        modelRotation = gameObject.transform.rotation;

        NavMeshAgent navMesh = modelObject.GetComponent<NavMeshAgent>();

        // Any NavMeshAgent on the model is destroyed before the model is moved into the view slot.
        if (navMesh)
        {
            UnityEngine.Object.Destroy(navMesh);
        }

        modelObject.transform.position = new Vector3(currInstaceID * 200, modelHeight, -modelDistance);
        modelObject.transform.rotation = Quaternion.identity;

        SetGameObjectLayer(modelObject, Config.LAYER_MODELUI);
    }
    
    /// <summary>
    /// Restores and then reapplies the layers, so renderers added to the model since SetModel also
    /// move to the model-UI layer.
    /// </summary>
    public void UpdateToView()
    {
        ResetGameObjectLayer();
        SetGameObjectLayer(modelObject, Config.LAYER_MODELUI);
    }

    // 设置对象的层
    private void SetGameObjectLayer(GameObject gameObject, int layer)
    {
        // Saves each child renderer's current layer in matching order for ResetGameObjectLayer;
        // calling this again overwrites the saved layers.
        renderers = gameObject.GetComponentsInChildren<Renderer>();
        layers = new int[renderers.Length];
        for (int i = 0; i < renderers.Length; ++i)
        {
            layers[i] = renderers[i].gameObject.layer;
            renderers[i].gameObject.layer = layer;
        }
    }

    // 还原对象的层
    private void ResetGameObjectLayer()
    {
        if (renderers != null)
        {
            for (int i = 0; i < renderers.Length; i++)
            {
                // Renderers destroyed since they were recorded are skipped.
                if (renderers[i])
                {
                    renderers[i].gameObject.layer = layers[i];
                }
            }
        }
    }

    /// <summary>
    /// The main camera gets the layer back only once the live count reaches zero, so freeing one of
    /// several views leaves it hidden. The model then returns to where SetModel found it.
    /// </summary>
    public void Free()
    {
        //释放所有资源
        InstanceCount--;

        // 物体数为0时， 恢复相机
        if (InstanceCount <= 0)
        {
            Control.sceneManager.mainCamera.cullingMask |= (1 << (Config.LAYER_MODELUI & 31));
        }

        // 销毁背景图片
        if (backGroundPlane)
        {
            UnityEngine.Object.DestroyImmediate(backGroundPlane);
        }

        // 销毁相机
        viewCamera.targetTexture = null;
        UnityEngine.Object.DestroyImmediate(cameraObject);

        // 销毁渲染纹理
        if (renderTarget)
        {
            renderTarget.DiscardContents();
            renderTarget.Release();
            UnityEngine.Object.DestroyImmediate(renderTarget);
        }

        if (backGroundTexture && InstanceCount == 0)
        {
            Resources.UnloadAsset(backGroundTexture);
        }

        // 重置所有的模型的层
        ResetGameObjectLayer();

        // 重新启用头顶的名字显示.
        Config.isDisableShowName = false;

        // 模型复位
        if (!modelObject)
            return;
        
        modelObject.transform.position = modelPosition;
        modelObject.transform.rotation = modelRotation;    
    }
}

/*
 * Reads a window layout from a binary file under Layout: first a base size, then a table of
 * numbered rectangles, then a table of numbered textures, always in that order. The four-argument
 * constructor runs Load, which can scale the size and rectangles to the current screen and place
 * the window. The one-argument constructor keeps the file's raw values. Textures come from
 * Resource.uibaseTextureDict when that dictionary has the name, and otherwise from Resources under
 * UI3. freeFlag marks the textures loaded from Resources so that Free unloads only those, and
 * Replace can shift every rectangle after loading.
 */
using System.Collections.Generic;
using System;
using System.Text;
using UnityEngine;
using System.Xml.Serialization;

public class GUIResource
{
    /// <summary>
    /// Keyed by the number stored in the file. A repeated number overwrites the earlier rectangle.
    /// </summary>
    public Dictionary<int, Rect> rects;
    public Dictionary<int, Texture2D> images;
    /// <summary>
    /// Holds every texture in file order, including repeats that images maps to a single key.
    /// freeFlag runs parallel to it, index for index.
    /// </summary>
    public Texture2D[] images2;
    public bool[] freeFlag;
    public int width;
    public int height;
    public float ox;
    public float oy;
    /// <summary>
    /// These stay 1 unless Load runs with auto set, so by default rectangles and Replace use
    /// unscaled values.
    /// </summary>
    public float scale_x = 1;
    public float scale_y = 1;
    private bool isNeedSet = false;

    #region 初始化
    public GUIResource(string file, bool auto, int x = 0, int y = 0)
    {
        Load(file, auto, x, y);
    }

    /// <summary>
    /// Reads the same layout without any scaling or placement. The scale factors stay 1, ox and oy
    /// stay 0, and each rectangle keeps the values from the file.
    /// </summary>
    public GUIResource(string file)
    {

         ReadFile rf = new ReadFile("Layout/" + file); 

        // 载入基準窗體大小
        width = rf.GetInt();
        // If the file width is exactly one pixel narrower than the screen, it snaps to the screen
        // width. For example, 799 on an 800-wide screen becomes 800.
        if (Screen.width - width == 1)
        {
            width = Screen.width;
        }
        height = rf.GetInt();

        // The reads must match the file layout exactly: two ints, a short count, five ints per
        // rectangle, a short count, then an int and a string per texture.
        int count = rf.GetShort();
        rects = new Dictionary<int, Rect>();
        for (int i = 0; i < count; i++)
        {
            int n = rf.GetInt();
            int x = rf.GetInt();
            int y = rf.GetInt();
            int w = rf.GetInt();
            int h = rf.GetInt();
            rects[n] = new Rect(x, y, w, h);
        }

        int count2 = rf.GetShort();
        images = new Dictionary<int, Texture2D>();
        images2 = new Texture2D[count2];
        freeFlag = new bool[count2];

        for (int i = 0; i < count2; i++)
        {
            int n = rf.GetInt();
            string name = rf.GetString();
            // Shared textures are only borrowed and keep freeFlag false, so Free leaves them
            // loaded. Any other texture is loaded here and flagged for unloading.
            if (!Resource.uibaseTextureDict.ContainsKey(name))
            {
                images2[i] = (Texture2D)Resources.Load("UI3/" + name, typeof(Texture2D));
                freeFlag[i] = true;
            }
            else
                images2[i] = Resource.uibaseTextureDict[name];
            images[n] = images2[i];
        }
        rf.Close();
        rf = null;
    }

    private void Load(string file, bool auto, int ox, int oy)
    {
         ReadFile rf = new ReadFile("Layout/" + file); 

        // 载入基準窗體大小
        width = rf.GetInt();
        if (Screen.width - width == 1)
        {
            width = Screen.width;
        }
        height = rf.GetInt();

    

        int count = rf.GetShort();
        rects = new Dictionary<int, Rect>();

        int sw = 0;
        int sh = 0;
        if (auto)
        {
            // Picks the target size. On 4:3 screens, a layout narrower than 600 and at least 480
            // high uses a 15:9 box built from the screen height for four named layouts. For
            // example, height 768 gives 768/9*15 = 85*15 = 1275, because the integer division runs
            // first. Other cases use GUIManager's size or the full screen.
            if (GUIManager.is43Screen)
            {
                if (width < 600 && height >= 480)
                {
                    if (file.Equals("NPCTaskGUI") || file.Equals("TaskListGUI") || file.Equals("RoleListGUI") || file.Equals("CropLandGUI"))
                    {
                        sw = Screen.height / 9 * 15;
                        sh = Screen.height;
                    }
                    else
                    {
                        sw = (int)GUIManager.guiWidth;
                        sh = (int)GUIManager.guiHeight;
                    }
                }
                else
                {
                    sw = (int)GUIManager.guiWidth;
                    sh = (int)GUIManager.guiHeight;
                }
            }
            else
            {
                sw = Screen.width;
                sh = Screen.height;
            }
            // sw and sh are ints, so the int overload runs. It turns them into ratios and
            // publishes them to GUIManager instead of storing the raw numbers as factors.
            Scale(sw, sh);
            // 窗体尺寸缩放
            width = (int)(width * scale_x);
            height = (int)(height * scale_y);


        }
        // A -1 in either offset centres the scaled window. If both are 0, ox and oy are left
        // untouched, which means 0 on a new object. Otherwise the offsets are scaled, so ox 100
        // with scale_x 2 gives 200.
        if (ox == -1 || oy == -1)
        {
            this.ox = (Screen.width - width) / 2;
            this.oy = (Screen.height - height) / 2;
        }
        else if(ox!=0||oy!=0)
        {
            this.ox = ox * scale_x;
            this.oy = oy * scale_y;
        }
        float strPx = 0;
        float strPy = 0;
        // For these named layouts, the window origin is added into every rectangle, so their
        // rectangles hold screen positions. All other layouts keep rectangles relative to the
        // window.
        isNeedSet = file.Equals("PackageGUI") || file.Equals("PlayerAttributeGUI") || file.Equals("UnionPayGUI")
        || file.Equals("AliPayGUI") || file.Equals("ShenzhouPayGUI") || file.Equals("OtherPlayerAttributeGUI") || file.Equals("PlayerOfficerGUI");
            
        if (isNeedSet)
        {
            strPx = this.ox;
            strPy = this.oy;
        }
        // 载入个图片Rect区域
        for (int i = 0; i < count; i++)
        {
            int n = rf.GetInt();
            int x = rf.GetInt();
            int y = rf.GetInt();
            int w = rf.GetInt();
            int h = rf.GetInt();
            
            // Example: x 100, scale_x 1.5 and strPx 40 give a rectangle x of 190.
            rects[n] = new Rect(x * scale_x + strPx, y * scale_y + strPy, w * scale_x, h *scale_y);
        }
        

        int count2 = rf.GetShort();
        images = new Dictionary<int, Texture2D>();
        images2 = new Texture2D[count2];
        freeFlag = new bool[count2];
        // 载入个图片
        for (int i = 0; i < count2; i++)
        {
            int n = rf.GetInt();
            string name = rf.GetString();
            if (!Resource.uibaseTextureDict.ContainsKey(name))
            {
                images2[i] = (Texture2D)Resources.Load("UI3/" + name, typeof(Texture2D));
                freeFlag[i] = true;
            }
            else
                images2[i] = Resource.uibaseTextureDict[name];
            images[n] = images2[i];
        }
        rf.Close();
        rf = null;
    }
    #endregion

    public void Scale(float x, float y)
    {
        scale_x = x;
        scale_y = y;
        Action();
    }

    /// <summary>
    /// Example: a 1600 by 960 screen gives scale_x 2 and scale_y 2. The values also go to
    /// GUIManager's shared fields, so the last layout loaded with auto decides them.
    /// </summary>
    public void Scale(int screenw, int screenh)
    {
        scale_x = screenw / 800.0f;
        scale_y = screenh / 480.0f;
        GUIManager.scaleUIX = scale_x;
        GUIManager.scaleUIY = scale_y;
    }

    public void GetScale(out float x, out float y)
    {
        x = scale_x;
        y = scale_y;
    }

    private void Action()
    {
    
    }

    /// <summary>
    /// When ok is true, the shift is scaled by this object's factors; when false, rectangles move
    /// by raw pixels. For example, x 10 with scale_x 2 moves every rectangle 20 to the right when
    /// ok is true.
    /// </summary>
    public void Replace(bool ok, float x, float y)
    {
        float scalex2;
        float scaley2;

        if (ok)  // 由于相对移动无法自适应坐标点
        {
            scalex2 = scale_x;
            scaley2 = scale_y;
        }
        else
        {
            scalex2 = 1;
            scaley2 = 1;
        }

        // The keys are copied first because assigning into rects while enumerating its Keys would
        // make the enumerator throw.
        int[] keys = new int[rects.Count];
        int p = 0;
        foreach (int k in rects.Keys)
        {
            keys[p++] = k;
        }
        
        for (int i = 0; i < keys.Length; i++)
        {
            Rect rect = rects[keys[i]];
            rect.x += x * scalex2;
            rect.y += y * scaley2;
            rects[keys[i]] = new Rect(rect.x, rect.y, rect.width, rect.height);
        }
    }


    //释放资源使用  防止使用后的图片丢失
    public void Free()
    {
        // Unloads only the textures this object loaded itself, then drops both texture collections
        // and empties rects. Afterwards images2 and images are null.
        for (int i = 0; i < images2.Length; i++)
        {
            if (freeFlag[i]==true)
            {
		Resources.UnloadAsset(images2[i]);
		images2[i] = null;
            }
        }
        images2 = null;
        images.Clear();
        images = null;
        rects.Clear();
    }
	
	public void Free2() {
        // Same teardown as Free, but without Resources.UnloadAsset, so loaded textures are only
        // dereferenced.
        for (int i = 0; i < images2.Length; i++) {
            if(freeFlag[i] == true){
                images2[i] = null;
            }
        }
        
        images2 = null;
        images.Clear();
        images = null;
        rects.Clear();
    }
}

/*
 * Shows the icon of an item being dragged so that it follows the first touch. Update picks the
 * texture from the package manager's selected item when a prop or spirit move is active, then
 * tracks touch phases to move it. Draw renders a full-screen window with the icon centred on the
 * tracked point until the touch ends. Open must run first, since Draw uses the window data built
 * in Init.
 */
using UnityEngine;

public class HandleDragGUI : MonoBehaviour
{
    private GuiData gdata;
    private Texture2D DragingTexture = null;
    private Vector2 mouseposition = Vector2.zero;

    public void Open()
    {
        Init();
    }

    private void Init()
    {
        gdata = new GuiData();
        gdata.isShow = true;
        gdata.x = 0;
        gdata.y = 0;
        // Covers the whole screen so the icon can be drawn anywhere.
        gdata.width = Screen.width;
        gdata.height = Screen.height;
        gdata.id = GUIDef.GUI_HandleDragGUI;
    }

    void Update()
    {
        // Until a texture is chosen, it checks every frame; the spirit check runs second and can
        // overwrite the prop choice, falling back to texBigPicture.
        if (DragingTexture == null)
        {
            if (Control.packageManager.MoveProps != null && Control.packageManager.SelectProps != null && Control.packageManager.SelectProps.texPicture != null)
            {
                DragingTexture = Control.packageManager.SelectProps.texPicture;
            }
            if (Control.alphardSystemManager.MoveSpirit != null && Control.packageManager.SelectProps != null)
            {
                if (Control.packageManager.SelectProps.texPicture != null)
                {
                    DragingTexture = Control.packageManager.SelectProps.texPicture;
                }
                else if (Control.packageManager.SelectProps.texBigPicture != null)
                {
                    DragingTexture = Control.packageManager.SelectProps.texBigPicture;
                }
            }
        }
        else
        {
            if (Control.inputManager.GetTouchCount() <= 0)
                return;
            if (Control.inputManager.GetTouchStatus(0) == TouchPhase.Began)
            {
                // On touch start the point is parked off-screen, so no icon shows at a stale
                // position.
                mouseposition.x = -500.0f;
                mouseposition.y = -500.0f;
            }
            else if (Control.inputManager.GetTouchStatus(0) == TouchPhase.Stationary)
            {
                // Adds the GUIManager offsets to convert the input position into GUI coordinates.
                mouseposition.x = Control.inputManager.GetPosition().x + GUIManager.ox;
                mouseposition.y = Control.inputManager.GetPosition().y + GUIManager.oy;
            }
            else if (Control.inputManager.GetTouchStatus(0) == TouchPhase.Moved)
            {
                mouseposition.x = Control.inputManager.GetPosition().x + GUIManager.ox;
                mouseposition.y = Control.inputManager.GetPosition().y + GUIManager.oy;
            }
            else if (Control.inputManager.GetTouchStatus(0) == TouchPhase.Ended)
            {
                // Clearing the texture stops Draw and lets Update pick a new one next frame.
                DragingTexture = null;
                mouseposition.x = -500.0f;
                mouseposition.y = -500.0f;
            }
        }
    }

    public void Draw()
    {
        if (DragingTexture != null)
        {
            GUI.Window(gdata.id, new Rect(gdata.x, gdata.y, gdata.width, gdata.height), ShowWindow, string.Empty,
                GUIStyle.none);
            GUI.BringWindowToFront(gdata.id);
        }
    }

    private void ShowWindow(int windowID)
    {
        if (DragingTexture != null)
        {
            // A 64-unit square scaled by Utils.scaleX, offset by half its size so it is centred on
            // the touch.
            GUI.DrawTexture(
                new Rect(mouseposition.x - 64 * Utils.scaleX / 2, mouseposition.y - 64 * Utils.scaleX / 2,
                    64 * Utils.scaleX, 64 * Utils.scaleX), DragingTexture);
        }
    }

    /// <summary>
    /// Returns null when nothing is being dragged.
    /// </summary>
    public Texture2D GetDragTexture()
    {
        return DragingTexture;
    }
}

/// <summary>
/// Turns mouse drags inside a touch rectangle into a one-axis scroll offset, with fling inertia,
/// optional snapping to cells, and clamping to the content length. Update runs once per frame. It
/// reads the pointer, moves the offset while dragging, decays the release speed, snaps, clamps, and
/// returns an offset kept between (viewport length − MaxLength) and 0. SlideTo and SlideDistance
/// only set a speed and a target, which later Update calls play out. The Move methods jump at once.
/// DrawSlideBar draws a thumb from the same offset and MaxLength, and Update also writes two static
/// flags read through SceneManager and InputManager.
/// </summary>
public class Slide {
    private UnityEngine.Rect m_rcTouchRect;

    private float m_fSlideSpeed;

    private InputManager m_InputManager;

    private UnityEngine.Vector2 m_vLastMousePos;

    private float m_fMoveDistance;

    /// <summary>
    /// NaN means no pending target. Update compares against it only while a speed is running, and
    /// sets it back to NaN once the offset reaches or passes it.
    /// </summary>
    private float m_fTargetPos = float.NaN;

    private float m_fSlidePos;

    private bool m_bIsDraging;

    private UnityEngine.Vector2 m_vMouseScreenPos;

    /// <summary>
    /// Deceleration applied to any fling. Each frame the speed moves toward zero by this amount
    /// times deltaTime.
    /// </summary>
    private float m_fAttenuation = 1000f;

    /// <summary>
    /// Zero or less turns off the lower clamp in Update. Only the upper bound of 0 is then
    /// enforced.
    /// </summary>
    private float m_fMaxLength;

    /// <summary>
    /// True from a press inside the rectangle until the accumulated drag distance passes the
    /// threshold. Update publishes its inverse to InputManager.isInLimitArea.
    /// </summary>
    private bool m_bIsClick;

    private SlideType m_eSlideType = SlideType.UpDown;

    private bool m_bIsEnable = true;

    /// <summary>
    /// Zero or negative turns off snapping to cell multiples.
    /// </summary>
    private float m_fCellSize = -1f;

    public Slide(UnityEngine.Rect touchRect, InputManager inputManager, float cellSize = -1f, SlideType slideType = SlideType.UpDown, float attenuation = 1000f) {
        m_rcTouchRect = touchRect;
        m_InputManager = inputManager;
        m_eSlideType = slideType;
        m_fAttenuation = attenuation;
        m_fCellSize = cellSize;
    }

    public void ResizeTouchRect(UnityEngine.Rect touchRect) {
        m_rcTouchRect = touchRect;
    }

    public UnityEngine.Rect TouchRect {
        get {
            return m_rcTouchRect;
        }
    }

    public float MaxLength {
        get {
            return m_fMaxLength;
        }
        set {
            m_fMaxLength = value;
        }
    }

    public float Update() {
        // Flips Unity's bottom-left mouse position so y grows downward, matching the GUI-space
        // rectangle tested by Contains.
        m_vMouseScreenPos = new UnityEngine.Vector2(UnityEngine.Input.mousePosition.x, UnityEngine.Screen.height - UnityEngine.Input.mousePosition.y);
        if (m_bIsEnable) {
            // Only a press inside the rectangle starts a drag. Once started, the drag continues
            // even if the pointer leaves the rectangle.
            if (!m_bIsDraging && m_InputManager.GetMouseButtonDown(0) && m_rcTouchRect.Contains(m_vMouseScreenPos)) {
                m_vLastMousePos = m_vMouseScreenPos;
                m_fMoveDistance = 0f;
                m_bIsClick = true;
                m_bIsDraging = true;
            }
            // The release speed comes from the last frame's movement only. For example, 12 units
            // in a 0.02 s frame gives a fling of 600 units per second.
            if (m_bIsDraging && m_InputManager.GetMouseButtonUp(0)) {
                if (m_eSlideType == SlideType.UpDown) {
                    m_fSlideSpeed = (m_vMouseScreenPos.y - m_vLastMousePos.y) / UnityEngine.Time.deltaTime;
                } else {
                    m_fSlideSpeed = (m_vMouseScreenPos.x - m_vLastMousePos.x) / UnityEngine.Time.deltaTime;
                }
                m_bIsDraging = false;
            }
            if (m_bIsDraging) {
                float num = 0f;
                float num2 = Utils.scaleY;
                if (m_eSlideType == SlideType.UpDown) {
                    num = m_vMouseScreenPos.y - m_vLastMousePos.y;
                } else {
                    num = m_vMouseScreenPos.x - m_vLastMousePos.x;
                    num2 = Utils.scaleX;
                }
                // Sums absolute movement, so moving back and forth still counts toward cancelling
                // the click.
                m_fMoveDistance += UnityEngine.Mathf.Abs(num);
                // The click threshold scales with the screen factor. With a scale of 2, the drag
                // must exceed 10 units.
                if (m_bIsClick && m_fMoveDistance > 5f * num2) {
                    m_bIsClick = false;
                }
                m_fSlidePos += num;
                // Speed is held at zero while dragging, so inertia only comes from the movement
                // measured at release.
                m_fSlideSpeed = 0f;
                m_vLastMousePos = m_vMouseScreenPos;
            }
        }
        // This block sits outside the Enable check, so a fling or SlideTo already in motion keeps
        // running while disabled.
        if (m_fSlideSpeed != 0f) {
            float fSlidePos = m_fSlidePos;
            m_fSlidePos += m_fSlideSpeed * UnityEngine.Time.deltaTime;
            float num3 = m_fSlideSpeed;
            if (num3 > 0f) {
                num3 -= m_fAttenuation * UnityEngine.Time.deltaTime;
            } else {
                num3 += m_fAttenuation * UnityEngine.Time.deltaTime;
            }
            // If the decay would flip the sign, the speed stops at zero instead of reversing
            // direction.
            if ((m_fSlideSpeed < 0f && num3 > 0f) || (m_fSlideSpeed > 0f && num3 < 0f)) {
                m_fSlideSpeed = 0f;
            } else {
                m_fSlideSpeed = num3;
            }
            // The target counts as reached when this frame's step landed on or crossed it. The
            // offset is then set exactly to it and motion stops.
            if (!float.IsNaN(m_fTargetPos) && ((m_fTargetPos < fSlidePos && m_fTargetPos >= m_fSlidePos) || (m_fTargetPos > fSlidePos && m_fTargetPos <= m_fSlidePos))) {
                m_fSlidePos = m_fTargetPos;
                m_fTargetPos = float.NaN;
                m_fSlideSpeed = 0f;
            }
        }
        // Snapping uses the distance past the last cell boundary. With cell 100 and offset −130,
        // Modf gives 30, which is under half a cell. The offset then rises by clamp(30·dt·2, 1,
        // 30), about 1.2 at dt 0.02, each frame toward −100.
        if (m_fCellSize > 0f && !m_bIsDraging && m_fSlideSpeed == 0f) {
            float num4 = Modf(m_fSlidePos, m_fCellSize);
            if (num4 < 0f) {
                num4 += m_fCellSize;
            }
            // Within 1.5 units of a boundary counts as aligned. Otherwise each step is at least 1
            // unit and never more than the remainder.
            if (num4 > 1.5f || num4 < -1.5f) {
                float num5 = UnityEngine.Mathf.Clamp(num4 * UnityEngine.Time.deltaTime * 2f, 1f, num4);
                // A remainder of half a cell or more moves away from zero, to the next boundary. A
                // smaller remainder moves back toward the previous one.
                if (num4 >= m_fCellSize * 0.5f) {
                    m_fSlidePos -= num5;
                } else {
                    m_fSlidePos += num5;
                }
            }
        }
        float num6 = m_rcTouchRect.height;
        if (m_eSlideType == SlideType.LeftRight) {
            num6 = m_rcTouchRect.width;
        }
        // Lower bound example: with viewport 200 and MaxLength 800, the offset cannot go below
        // −600.
        if (m_fMaxLength > 0f && m_fSlidePos < num6 - m_fMaxLength) {
            m_fSlideSpeed = 0f;
            m_fSlidePos = num6 - m_fMaxLength;
        }
        if (m_fSlidePos > 0f) {
            m_fSlideSpeed = 0f;
            m_fSlidePos = 0f;
        }
        // These static flags are rewritten on every call, so the last Slide updated in a frame
        // decides their values.
        SceneManager.isTouchGUIButton = m_bIsDraging;
        InputManager.isInLimitArea = !m_bIsClick;
        return m_fSlidePos;
    }

    public void DrawSlideBar(UnityEngine.Rect pos, UnityEngine.Texture2D sliderIcon = null) {
        // When the content fits in the touch rectangle, no bar is drawn. This also returns early
        // when MaxLength is 0.
        if (m_rcTouchRect.height >= m_fMaxLength) {
            return;
        }
        // Thumb example: viewport 200, MaxLength 800 and bar height 100 give a thumb 25 high. An
        // offset of −300 places it 0.375 × 100 = 37.5 along the bar.
        float num = UnityEngine.Mathf.Abs(m_fSlidePos) / m_fMaxLength;
        UnityEngine.Rect position;
        if (m_eSlideType == SlideType.UpDown) {
            float height = UnityEngine.Mathf.Abs(m_rcTouchRect.height) / m_fMaxLength * pos.height;
            float width = pos.width;
            float num2 = num * pos.height;
            float x = pos.x;
            position = new UnityEngine.Rect(x, num2, width, height);
        } else {
            float height2 = pos.height;
            float width2 = UnityEngine.Mathf.Abs(m_rcTouchRect.width) / m_fMaxLength * pos.width;
            float y = pos.y;
            float num3 = num * pos.width;
            position = new UnityEngine.Rect(num3, y, width2, height2);
        }
        // Without an icon, an empty label in the shared slider style stands in as the thumb.
        if ((bool)(UnityEngine.Object)sliderIcon) {
            UnityEngine.GUI.DrawTexture(position, sliderIcon);
        } else {
            UnityEngine.GUI.Label(position, string.Empty, CommonStyle.sliderBarStyle2);
        }
    }

    public float Update(float maxLength) {
        m_fMaxLength = maxLength;
        return Update();
    }

    public void SlideTo(float targetPos) {
        float num = targetPos - m_fSlidePos;
        // Gives the starting speed sqrt(2·a·d), which constant deceleration a brings to rest after
        // distance d. With a = 1000 and d = 500, the speed is 1000 and 1000²/(2·1000) = 500.
        float num2 = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Abs(num) / (0.5f * m_fAttenuation));
        if (num > 0f) {
            m_fSlideSpeed = m_fAttenuation * num2;
        } else {
            m_fSlideSpeed = (0f - m_fAttenuation) * num2;
        }
        m_fTargetPos = targetPos;
    }
    public void SlideDistance(float length) {
        float num = UnityEngine.Mathf.Sqrt(UnityEngine.Mathf.Abs(length) / (0.5f * m_fAttenuation));
        if (length > 0f) {
            m_fSlideSpeed = m_fAttenuation * num;
        } else {
            m_fSlideSpeed = (0f - m_fAttenuation) * num;
        }
        // The target is relative to the current offset, so repeated calls add distance from
        // wherever the offset is now.
        m_fTargetPos = m_fSlidePos + length;
    }
    public void SlideToBottom(float maxLength) {
        m_fMaxLength = maxLength;
        SlideToBottom();
    }

    public void SlideToBottom() {
        if (m_eSlideType == SlideType.UpDown) {
            // The bottom is the same value the lower clamp in Update enforces.
            SlideTo(m_rcTouchRect.height - m_fMaxLength);
        } else {
            SlideTo(m_rcTouchRect.width - m_fMaxLength);
        }
    }

    public void SlideToTop(float maxLength) {
        m_fMaxLength = maxLength;
        SlideTo(0f);
    }

    public void SlideToTop() {
        SlideTo(0f);
    }

    public float CurrSlidePos {
        get {
            return m_fSlidePos;
        }
    }

    public void MoveToTop() {
        m_fSlidePos = 0f;
    }

    /// <summary>
    /// Jumps straight to the lowest clamped offset, without the animation SlideToBottom uses.
    /// </summary>
    public void MoveToBottom() {
        if (m_eSlideType == SlideType.UpDown) {
            m_fSlidePos = m_rcTouchRect.height - m_fMaxLength;
        } else {
            m_fSlidePos = m_rcTouchRect.width - m_fMaxLength;
        }
    }

    public void MoveToBottom(float maxLength) {
        m_fMaxLength = maxLength;
        MoveToBottom();
    }

    public bool IsDraging {
        get {
            return m_bIsDraging;
        }
    }

    public UnityEngine.Vector2 MouseScreenPos() {
        return m_vMouseScreenPos;
    }

    public bool Enable {
        get {
            return m_bIsEnable;
        }
        set {
            m_bIsEnable = value;
            // Disabling drops any drag and click, so the next Update publishes isTouchGUIButton
            // false and isInLimitArea true.
            if (!m_bIsEnable) {
                m_bIsDraging = false;
                m_bIsClick = false;
            }
        }
    }

    public bool IsClick {
        get {
            return m_bIsClick;
        }
    }

    /// <summary>
    /// Remainder of |value| by |mod| found by repeated subtraction. Modf(−130, 100) gives 30 and
    /// Modf(200, 100) gives 0. When |value| is already below |mod|, the result is negative (30
    /// gives −70), which Update corrects by adding the cell size.
    /// </summary>
    public static float Modf(float value, float mod) {
        value = UnityEngine.Mathf.Abs(value);
        mod = UnityEngine.Mathf.Abs(mod);
        while (true) {
            value -= mod;
            if (value < mod) {
                return value;
            }
        }
    }
}

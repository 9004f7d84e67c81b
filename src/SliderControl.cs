/// <summary>
/// Drives a one-axis scroll value from pointer drags inside a rectangle. SliderUpDown or
/// SliderLeftRight is called once per frame with the content length. HandleSlider reads the pointer
/// through InputManager, follows drags, and lets release inertia decay at s_fWeaken per second. It
/// clamps the value between (view length − content length) and 0, and with auto-correct on it eases
/// the value to a multiple of the unit length after motion stops. It also totals pointer travel so
/// IsClick can tell a tap from a drag. SliderBarRect and DrawFlashingArrow turn the same value into
/// a scrollbar thumb and blinking edge arrows.
/// </summary>
public class SliderControl {
    private InputManager inputManager;

    /// <summary>
    /// Deceleration in units per second, subtracted from the fling speed each frame scaled by
    /// deltaTime.
    /// </summary>
    private float s_fWeaken = 1000f;

    /// <summary>
    /// Per-axis travel allowed since the press for IsClick to still report a tap. It scales with
    /// the screen factor.
    /// </summary>
    private float s_fMistakeDis = 30f * Utils.scaleY;

    private float fArrowSize = 25f * Utils.scaleX;

    private UnityEngine.Vector2 s_lastTouchPos;

    private UnityEngine.Vector2 s_curTouchPos;

    private UnityEngine.Rect my_rect;

    /// <summary>
    /// Scroll offset, kept at or below 0 by HandleSlider's upper clamp.
    /// </summary>
    private float s_fSlideValue;

    private float s_fEndValeu;

    private bool s_isDraging;

    private bool s_isClick;

    private float s_fMaxLength;

    private float s_fUnitLength;

    /// <summary>
    /// Distance still to travel in the auto-correct easing. A value above zero means a correction
    /// is pending, and it is zeroed whenever a bound clamps the value.
    /// </summary>
    private float s_fNeedCorrect;

    /// <summary>
    /// Full correction distance at its start. It sets the easing rate, so each correction takes
    /// about a quarter second.
    /// </summary>
    private float s_fCorrectStore;

    private bool s_isAutoCorrect;

    private bool s_isCorrectAdd;

    private float s_fSpeed;

    /// <summary>
    /// Accumulated absolute x travel while the button is held, reset on a new press or when motion
    /// settles.
    /// </summary>
    private float s_fSliderResultX;

    private float s_fSliderResultY;

    private bool isFoucs = true;

    private UnityEngine.Rect drawSliderBarRect = new UnityEngine.Rect(0f, 0f, 0f, 0f);

    /// <summary>
    /// Indexed by the direction the arrow moves in DrawArrow: 0 up, 1 down, 2 left, 3 right.
    /// </summary>
    private UnityEngine.Texture2D[] texArrow;

    private UnityEngine.Rect[] drawArrowRect;

    /// <summary>
    /// Rest positions each arrow returns to after one blink cycle.
    /// </summary>
    private UnityEngine.Rect[] storeArrowRect;

    private int[] frame;

    private int[] delay;

    /// <summary>
    /// Zero places the bar at the right edge and scales its height. One places it at the bottom
    /// edge and scales its width.
    /// </summary>
    private int iSliderBarType;

    // itype value of the vertical (up-down) bar.
    public const int SlidingDirection_UpDown = 0;

    public SliderControl(UnityEngine.Rect touchRect, InputManager inputManager) {
        my_rect = touchRect;
        this.inputManager = inputManager;
        InitArrowData();
    }

    /// <summary>
    /// Places the scrollbar strip against the right edge (itype 0) or bottom edge (itype 1) with
    /// the given thickness. Arrow textures are not loaded here, so DrawArrow and Free return early.
    /// </summary>
    public SliderControl(UnityEngine.Rect touchRect, InputManager inputManager, float BarWidthOrHeight, int itype = 0) {
        my_rect = touchRect;
        this.inputManager = inputManager;
        iSliderBarType = itype;
        if (iSliderBarType == 0) {
            drawSliderBarRect.x = my_rect.x + my_rect.width - BarWidthOrHeight;
            drawSliderBarRect.width = BarWidthOrHeight;
        } else if (iSliderBarType == 1) {
            drawSliderBarRect.y = my_rect.y + my_rect.height - BarWidthOrHeight;
            drawSliderBarRect.height = BarWidthOrHeight;
        }
    }

    /// <summary>
    /// The length, unit and auto-correct flag are stored on every call, so the caller may change
    /// them from frame to frame. The unit length only matters when auto-correct is on.
    /// </summary>
    public float SliderLeftRight(float fTotalWidth, float fUnitWidth = 0f, bool isAutoComplete = false) {
        s_fMaxLength = fTotalWidth;
        s_fUnitLength = fUnitWidth;
        s_isAutoCorrect = isAutoComplete;
        HandleSlider(1);
        return s_fSlideValue;
    }

    public float SliderUpDown(float fTotalHeight, float fUnitHeight = 0f, bool isAutoComplete = false) {
        s_fMaxLength = fTotalHeight;
        s_fUnitLength = fUnitHeight;
        s_isAutoCorrect = isAutoComplete;
        HandleSlider(0);
        return s_fSlideValue;
    }

    private void HandleSlider(int s_iSliderType) {
        // Contains is tested against my_rect, so GetTruePosition must report points in the same
        // space as that rectangle.
        S_curTouchPos = inputManager.GetTruePosition();
        // A press inside the rectangle starts a drag and resets the travel totals used by IsClick.
        if (!s_isDraging && inputManager.GetMouseButtonDown(0) && my_rect.Contains(s_curTouchPos)) {
            S_lastTouchPos = s_curTouchPos;
            s_isClick = true;
            s_isDraging = true;
            s_fSliderResultX = 0f;
            s_fSliderResultY = 0f;
        }
        // A release without movement in its last frame triggers correction at once. Otherwise
        // correction waits until the inertia block brings the speed to zero.
        if (s_isDraging && inputManager.GetMouseButtonUp(0)) {
            if (s_iSliderType == 0) {
                s_fSpeed = (s_curTouchPos.y - s_lastTouchPos.y) / UnityEngine.Time.deltaTime;
            } else {
                s_fSpeed = (s_curTouchPos.x - s_lastTouchPos.x) / UnityEngine.Time.deltaTime;
            }
            s_isDraging = false;
            if (s_fSpeed == 0f) {
                SetCorrectLength();
            }
        }
        // Travel is totalled every frame the button is held, in both axes, whatever the slider
        // direction.
        if (inputManager.GetMouseButton(0)) {
            s_fSliderResultX += UnityEngine.Mathf.Abs(s_curTouchPos.x - s_lastTouchPos.x);
            s_fSliderResultY += UnityEngine.Mathf.Abs(s_curTouchPos.y - s_lastTouchPos.y);
        }
        if (s_isDraging) {
            float num = 0f;
            if (s_iSliderType == 0) {
                num = s_curTouchPos.y - s_lastTouchPos.y;
            } else {
                num = s_curTouchPos.x - s_lastTouchPos.x;
            }
            s_fSlideValue += num;
            s_fSpeed = 0f;
            S_lastTouchPos = s_curTouchPos;
        }
        if (s_fSpeed != 0f) {
            s_fSlideValue += s_fSpeed * UnityEngine.Time.deltaTime;
            float num2 = s_fSpeed;
            if (num2 > 0f) {
                num2 -= s_fWeaken * UnityEngine.Time.deltaTime;
            } else {
                num2 += s_fWeaken * UnityEngine.Time.deltaTime;
            }
            // When the decayed speed would change sign, the fling ends. Correction then starts and
            // the travel totals reset, so IsClick reports a tap again.
            if ((s_fSpeed < 0f && num2 > 0f) || (s_fSpeed > 0f && num2 < 0f)) {
                s_fSpeed = 0f;
                SetCorrectLength();
                s_fSliderResultX = 0f;
                s_fSliderResultY = 0f;
                s_isClick = true;
            } else {
                s_fSpeed = num2;
            }
        }
        if (s_iSliderType == 0) {
            // Lower bound example: a view 200 high with content 800 keeps the value at −600 or
            // above.
            if (s_fMaxLength > 0f && s_fSlideValue < my_rect.height - s_fMaxLength) {
                s_fSlideValue = my_rect.height - s_fMaxLength;
                s_fSpeed = 0f;
                s_fNeedCorrect = 0f;
            }
        } else if (s_iSliderType == 1 && s_fMaxLength > 0f && s_fSlideValue < my_rect.width - s_fMaxLength) {
            s_fSlideValue = my_rect.width - s_fMaxLength;
            s_fSpeed = 0f;
            s_fNeedCorrect = 0f;
        }
        // The value is never positive, so an inertia carried past 0 stops there with no pending
        // correction.
        if (s_fSlideValue > 0f) {
            s_fSlideValue = 0f;
            s_fSpeed = 0f;
            s_fNeedCorrect = 0f;
        }
        // Each frame moves by deltaTime·4·store. A 30-unit correction at dt 0.02 moves 2.4 per
        // frame and ends after about 13 frames.
        if (s_isAutoCorrect && s_fNeedCorrect > 0f && !s_isDraging && s_fSpeed == 0f) {
            if (s_isCorrectAdd) {
                s_fSlideValue += UnityEngine.Time.deltaTime * 4f * s_fCorrectStore;
            } else {
                s_fSlideValue -= UnityEngine.Time.deltaTime * 4f * s_fCorrectStore;
            }
            s_fNeedCorrect -= UnityEngine.Time.deltaTime * 4f * s_fCorrectStore;
        }
    }

    private UnityEngine.Vector2 S_lastTouchPos {
        get {
            return s_lastTouchPos;
        }
        set {
            s_lastTouchPos = value;
        }
    }

    private UnityEngine.Vector2 S_curTouchPos {
        get {
            return s_curTouchPos;
        }
        set {
            s_curTouchPos = value;
        }
    }

    private void SetCorrectLength() {
        if (!s_isAutoCorrect) {
            return;
        }
        s_fEndValeu = s_fSlideValue;
        // Correction example with unit 100: −130 leaves 30, so it adds 30 toward −100. −170 leaves
        // 70, which is at least half a unit, so it subtracts 30 toward −200.
        s_fNeedCorrect = UnityEngine.Mathf.Abs(s_fEndValeu) % s_fUnitLength;
        if (s_fNeedCorrect >= s_fUnitLength / 2f) {
            s_isCorrectAdd = false;
            s_fNeedCorrect = s_fUnitLength - s_fNeedCorrect;
        } else if (s_fNeedCorrect < s_fUnitLength / 2f) {
            s_isCorrectAdd = true;
        }
        s_fCorrectStore = s_fNeedCorrect;
        s_fSliderResultX = 0f;
        s_fSliderResultY = 0f;
        s_isClick = true;
    }

    public bool IsDraging {
        get {
            return s_isDraging;
        }
    }

    public bool IsNeedDrawBar {
        get {
            return s_isDraging || s_fSpeed != 0f || (s_isAutoCorrect && s_fNeedCorrect > 0f);
        }
    }

    public bool IsClick {
        get {
            // The result depends only on the travel totals. A press that moved 25 units in x and
            // 10 in y, against a 30-unit tolerance, still counts as a tap.
            if (s_fSliderResultX <= s_fMistakeDis && s_fSliderResultY <= s_fMistakeDis) {
                s_isClick = true;
            } else {
                s_isClick = false;
            }
            return s_isClick;
        }
    }

    /// <summary>
    /// Returns an empty rectangle when the content fits, so callers can draw it unconditionally.
    /// </summary>
    public UnityEngine.Rect SliderBarRect() {
        if (iSliderBarType == 0) {
            if (s_fMaxLength <= my_rect.height) {
                return new UnityEngine.Rect(0f, 0f, 0f, 0f);
            }
            // Thumb size is view × view/content. A view 200 high with content 800 gives a thumb 50
            // high.
            drawSliderBarRect.height = my_rect.height * (my_rect.height / s_fMaxLength);
            // The thumb moves from the top of the view to its far end as the value goes from 0 to
            // −(content − view). With y 50 and value −300, y = 50 − 150 × (−300/600) = 125.
            drawSliderBarRect.y = my_rect.y - (my_rect.height - drawSliderBarRect.height) * (s_fSlideValue / (s_fMaxLength - my_rect.height));
        } else if (iSliderBarType == 1) {
            if (s_fMaxLength <= my_rect.width) {
                return new UnityEngine.Rect(0f, 0f, 0f, 0f);
            }
            drawSliderBarRect.width = my_rect.width * (my_rect.width / s_fMaxLength);
            drawSliderBarRect.x = my_rect.x - (my_rect.width - drawSliderBarRect.width) * (s_fSlideValue / (s_fMaxLength - my_rect.width));
        }
        return drawSliderBarRect;
    }

    public void SlideToBottom() {
        s_fSlideValue = 0f - s_fMaxLength;
    }

    public void SlideToTop() {
        s_fSlideValue = 0f;
    }

    public float SetSlideValue {
        get {
            return s_fSlideValue;
        }
        set {
            s_fSlideValue = value;
        }
    }

    /// <summary>
    /// Cancels any drag. Passing false stops DrawFlashingArrow from drawing until focus is set
    /// again.
    /// </summary>
    public void SetFoucs(bool ok) {
        s_isDraging = false;
        isFoucs = ok;
    }

    private void InitArrowData() {
        if (texArrow == null) {
            texArrow = new UnityEngine.Texture2D[4];
            texArrow[0] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_yindao_jiantou_8", typeof(UnityEngine.Texture2D));
            texArrow[1] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_yindao_jiantou_2", typeof(UnityEngine.Texture2D));
            texArrow[2] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_yindao_jiantou_6", typeof(UnityEngine.Texture2D));
            texArrow[3] = (UnityEngine.Texture2D)UnityEngine.Resources.Load("UI3/sys1_yindao_jiantou_4", typeof(UnityEngine.Texture2D));
        }
        drawArrowRect = new UnityEngine.Rect[4];
        drawArrowRect[0] = new UnityEngine.Rect(my_rect.width - fArrowSize, 0f, fArrowSize, fArrowSize);
        drawArrowRect[1] = new UnityEngine.Rect(my_rect.width - fArrowSize, my_rect.height - fArrowSize, fArrowSize, fArrowSize);
        drawArrowRect[2] = new UnityEngine.Rect(fArrowSize, my_rect.height - fArrowSize, fArrowSize, fArrowSize);
        drawArrowRect[3] = new UnityEngine.Rect(my_rect.width - fArrowSize, my_rect.height - fArrowSize, fArrowSize, fArrowSize);
        storeArrowRect = new UnityEngine.Rect[4];
        storeArrowRect[0] = new UnityEngine.Rect(my_rect.width - fArrowSize, 0f, fArrowSize, fArrowSize);
        storeArrowRect[1] = new UnityEngine.Rect(my_rect.width - fArrowSize, my_rect.height - fArrowSize, fArrowSize, fArrowSize);
        storeArrowRect[2] = new UnityEngine.Rect(fArrowSize, my_rect.height - fArrowSize, fArrowSize, fArrowSize);
        storeArrowRect[3] = new UnityEngine.Rect(my_rect.width - fArrowSize, my_rect.height - fArrowSize, fArrowSize, fArrowSize);
        frame = new int[4];
        delay = new int[4];
        for (int i = 0; i < 4; i++) {
            frame[i] = 0;
            delay[i] = 0;
        }
    }

    /// <summary>
    /// Arrows show only when content overflows. The back arrow shows once scrolled away from 0, and
    /// the forward arrow while |value| + view &lt; content. For example, with view 200, content 800
    /// and value −300, both arrows show.
    /// </summary>
    public void DrawFlashingArrow(bool isAxisX) {
        if (!isFoucs) {
            return;
        }
        if (!isAxisX) {
            if (s_fMaxLength > my_rect.height) {
                if (s_fSlideValue < 0f) {
                    DrawArrow(0);
                }
                if (UnityEngine.Mathf.Abs(s_fSlideValue) + my_rect.height < s_fMaxLength) {
                    DrawArrow(1);
                }
            }
        } else if (s_fMaxLength > my_rect.width) {
            if (s_fSlideValue < 0f) {
                DrawArrow(2);
            }
            if (UnityEngine.Mathf.Abs(s_fSlideValue) + my_rect.width < s_fMaxLength) {
                DrawArrow(3);
            }
        }
    }

    private void DrawArrow(int pos) {
        if (texArrow == null) {
            return;
        }
        // Every 15 calls the arrow shifts 4 units outward. On the fifth shift it snaps back to
        // rest, so each cycle spans 75 calls with offsets of 0 to 16 drawn.
        delay[pos]++;
        if (delay[pos] >= 15) {
            delay[pos] = 0;
            frame[pos]++;
            if (pos == 0) {
                drawArrowRect[pos].y -= 4f;
            } else if (pos == 1) {
                drawArrowRect[pos].y += 4f;
            } else if (pos == 2) {
                drawArrowRect[pos].x -= 4f;
            } else if (pos == 3) {
                drawArrowRect[pos].x += 4f;
            }
            if (frame[pos] >= 5) {
                frame[pos] = 0;
                drawArrowRect[pos] = storeArrowRect[pos];
            }
        }
        if ((UnityEngine.Object)texArrow[pos] != (UnityEngine.Object)null) {
            UnityEngine.GUI.DrawTexture(new UnityEngine.Rect(drawArrowRect[pos].x, drawArrowRect[pos].y, drawArrowRect[pos].width, drawArrowRect[pos].height), texArrow[pos]);
        }
    }

    /// <summary>
    /// Unloads each loaded arrow texture through Resources.UnloadAsset. This does nothing for
    /// instances built with the three-argument constructor.
    /// </summary>
    public void Free() {
        if (texArrow == null) {
            return;
        }
        for (int i = 0; i < texArrow.Length; i++) {
            UnityEngine.Resources.UnloadAsset(texArrow[i]);
        }
    }

    public UnityEngine.Vector2 ReturnCurrentPos() {
        return s_curTouchPos;
    }
}

/*
 * Drives an on-screen GUITexture that works either as a fixed touch pad or as a floating stick
 * that re-centres where a held finger lands, writing a stick value to position each Update. Update
 * reads the mouse on desktop and touches on Android and iPhone, and counts how long contact lasts
 * in timer. On the left-side instance, short releases become taps that raycast into the scene, and
 * longer presses go to the stick logic. Instances share a static list from FindObjectsOfType, used
 * to release a finger grabbed by another stick and to decide when every stick has been used. OnGUI
 * fades tutorial hints from those usage flags, and Start sets up the rectangles, boundary child
 * and mobileControl reference the rest relies on.
 */
using UnityEngine;

[RequireComponent(typeof(GUITexture))]
public class MyJoystick : MonoBehaviour
{
    public bool touchPad;
    public Rect touchZone;
    public Vector2 deadZone = Vector2.zero;
    public bool normalize;//actual value is -1, 0 , and in between
    public Vector2 position;
    public int tapCount;
    private float tapTimeWindow;
    private Vector2 fingerDownPos;
    private float fingerDownTime;
    /// <summary>
    /// Seconds after a new press during which the next new press adds to tapCount instead of
    /// restarting it at 1; shared by all instances.
    /// </summary>
    static float tapTimeDelta = 0.3f;
    private Transform thisTransform;
    private int lastFingerId = -1;
    private float firstDeltaTime = 0.5f;
    private GUITexture gui;
    private Rect defaultRect;
    private Vector2 guiTouchOffset;
    private Vector2 guiCenter;
    /// <summary>
    /// Side of the knob in pixels, one eighth of the screen width, e.g. 128 on a 1024-wide screen.
    /// </summary>
    private int joystickSize;
    private Rect joystickTouchArea;
    private Vector2 guiBoundaryMin = Vector2.zero;
    private Vector2 guiBoundaryMax = Vector2.zero;
    public string joyStickAreaPosition;
    private bool joyStickRepositioned;
    public bool joystickLimitsreached;
    private int runningRadius;
    private GUITexture joyBoundary;
    private float joyStickAlpha;
    /// <summary>
    /// True while no finger holds the stick; Update then eases the knob back and fades it out, and
    /// the right stick stops recomputing position.
    /// </summary>
    private bool resetJoystick;
    /// <summary>
    /// Static, so every instance reads the same list; filled lazily in Update and rebuilt after
    /// Disable clears enumeratedJoysticks.
    /// </summary>
    private static MyJoystick[] joysticks;
    private static bool enumeratedJoysticks;
    /// <summary>
    /// Seconds of contact, capped at 0.5 by Timer and cleared only in ResetJoystick; compared with
    /// tapDuration to tell a tap from a hold.
    /// </summary>
    private float timer;
    private float tapDuration;
    public LayerMask rayLayerMask;
    public GameObject hitParticlesPrefab;
    private Color onGuiColor;
    public bool tutorialEnded;
    private bool joyStickTouchedOnce; //if joystick has been touched once in a while
    private bool tapedOnce;
    public bool joyStickUsedOnce;
    private Rect joyStickTutPosition;
    private Rect tapTutPosition;
    public Texture2D joyStickTutTexture;
    public Texture2D tapTutTexture;
    public iPadGui iPadGUI;
    private mobileControl mobileControl;

    void Start()
    {
        thisTransform = this.transform;

        this.mobileControl = World.player.GetComponent<mobileControl>();
        tutorialEnded = false;
        joyStickTouchedOnce = false;
        joyStickUsedOnce = false;
        tapedOnce = false;
        resetJoystick = true;
        joyStickAlpha = 0.5f;
        timer = 0.0f;
        tapDuration = 0.125f;
        gui = GetComponent<GUITexture>();

        // Example: 1024 pixels wide gives a 128-pixel knob, so guiTouchOffset below becomes 64.
        joystickSize = Screen.width / 8;

        defaultRect = gui.pixelInset;
        defaultRect.width = joystickSize;
        defaultRect.height = joystickSize;
        gui.pixelInset = defaultRect;

        // The transform position is read as a fraction of the screen and folded into the pixel
        // inset, e.g. x 0.1 on a 1024-wide screen adds 102.4 pixels; the transform is then zeroed
        // so the offset is not applied twice.
        defaultRect.x += (thisTransform.position.x * Screen.width);
        defaultRect.y += (thisTransform.position.y * Screen.height);
        thisTransform.position = Vector3.zero;//world coordinates again

        gui.pixelInset = defaultRect;

        if (this.touchPad)
        {
            if (this.gui.texture)
            {
                // The touch pad's active zone is the knob rectangle itself, taken only when a
                // texture is already assigned.
                this.touchZone = this.defaultRect;
            }
        }
        else
        {
            // Half the knob: converts between a finger point and the inset's lower-left corner,
            // and serves as the stick's travel radius.
            guiTouchOffset.x = defaultRect.width * 0.5f;
            guiTouchOffset.y = defaultRect.height * 0.5f;
            guiCenter.x = defaultRect.x + guiTouchOffset.x;
            guiCenter.y = defaultRect.y + guiTouchOffset.y;

            int playerZoneWidth = Screen.width / 4;

            int playerTutTextSize = (int)(playerZoneWidth * 1.5f);
            int tapTutTextSize = playerTutTextSize;

            if (joyStickAreaPosition == "left")
            {
                // Each side takes its half of the screen minus one knob width next to the middle,
                // leaving a strip two knobs wide in the centre that neither stick grabs.
                this.joystickTouchArea = new Rect(0, 0, Screen.width / 2 - this.defaultRect.width, Screen.height);
                this.joyStickTutPosition = new Rect(Screen.width / 6 - playerZoneWidth / 2, Screen.height - Screen.height / 4 - playerZoneWidth / 2, playerZoneWidth, playerZoneWidth);
                // Only the left stick gets a tap hint position; the right one keeps the default
                // rectangle.
                this.tapTutPosition = new Rect(Screen.width / 2 - tapTutTextSize / 2, Screen.height / 4 - tapTutTextSize / 2, tapTutTextSize, tapTutTextSize);
            }
            else
            {
                this.joystickTouchArea = new Rect(Screen.width / 2 + this.defaultRect.width, 0, Screen.width / 2 - this.defaultRect.width, Screen.height);
                this.joyStickTutPosition = new Rect(Screen.width - Screen.width / 6 - playerZoneWidth / 2, Screen.height - Screen.height / 4 - playerZoneWidth / 2, playerZoneWidth, playerZoneWidth);
            }

            this.joyStickRepositioned = false;
            // Half a knob plus half a knob, i.e. one knob size, e.g. 64 + 64 = 128 pixels.
            this.runningRadius = (int)guiTouchOffset.x + joystickSize / 2;
        }

        // Must come before the colour lines below, which write to joyBoundary that this call
        // assigns.
        GetJoyTextures(gui);

        Color guiColor = gui.color;
        // Knob and boundary start fully transparent; JoyStickAlpha fades them in only while a
        // finger holds the stick.
        guiColor.a = 0;
        gui.color = guiColor;
        joyBoundary.color = guiColor;

        onGuiColor = Color.white;
        onGuiColor.a = 0;
    }

    void OnGUI()
    {
        if (!tutorialEnded)
        {
            OnGuiBlend();
            Texture2D tutTexture = joyStickTutTexture;
            Rect tutPosition = joyStickTutPosition;

            // Once every stick has been released after use, the hint switches from the stick hint
            // to the tap hint.
            if (BothJoysticksUsed())
            {
                tutTexture = tapTutTexture;
                tutPosition = tapTutPosition;
            }

            GUI.DrawTexture(tutPosition, tutTexture);
        }

    }

    bool BothJoysticksUsed()
    {
        // True only if every listed stick has been released at least once after being touched; an
        // empty list also gives true.
        bool joyStickUsed = true;

        for (int i = 0; i < joysticks.Length; i++)
        {
            if (!joysticks[i].joyStickUsedOnce)
            {
                joyStickUsed = false;
                break;
            }
        }

        return joyStickUsed;
    }

    public bool BothJoysticksTouched()
    {
        bool joyStickTouched = true;

        for (int i = 0; i < joysticks.Length; i++)
        {
            if (!joysticks[i].joyStickTouchedOnce)
            {
                joyStickTouched = false;
                break;
            }
        }

        return joyStickTouched;
    }

    void OnGuiBlend()
    {
        // Alpha moves by blendSign per second and is clamped to 0..1: -1 fades the hint out in one
        // second, 0.5 fades it in over two, and 1 in one.
        float blendSign = -1;

        if (World.tutTextures)
        {
            if (!joyStickTouchedOnce && !this.mobileControl.infoBoxOpening)
            {
                // The first hint shows while this stick was never touched and no info box is
                // opening.
                blendSign = 0.5f;
            }
            else if (BothJoysticksUsed() && !tapedOnce)
            {
                if (joyStickAreaPosition == "left")
                {
                    if (!this.mobileControl.infoBoxOpening && !this.iPadGUI.iPadShowing)
                    {
                        blendSign = 1;
                    }
                }
                else
                {
                    // The right stick has no tap hint, so it marks the tap step done at once and
                    // its hint fades out.
                    tapedOnce = true;
                }
            }
            else if (tapedOnce && onGuiColor.a == 0)
            {
                // The tutorial ends only after the tap step is done and the hint has fully faded,
                // so OnGUI stops drawing it.
                tutorialEnded = true;
            }
        }

        // The sum is clamped and stored again; GUI.color is set so the DrawTexture in OnGUI uses
        // this alpha, and CastRay later reads the same static GUI.color.
        onGuiColor.a = Mathf.Clamp(onGuiColor.a += Time.deltaTime * blendSign, 0, 1);
        GUI.color = onGuiColor;
    }

    //turns joystick off
    public void Disable()
    {
        // Clearing the flag makes the next Update rebuild the shared list; FindObjectsOfType skips
        // inactive objects, so this stick no longer counts in BothJoysticksUsed.
        gameObject.active = false;
        enumeratedJoysticks = false;
    }

    void GetJoyTextures(GUITexture gui)
    {
        gui.texture = Resources.Load("GUI/joystick") as Texture2D;

        // The first child must carry a GUITexture; it becomes the ring drawn around the knob and
        // starts on top of it.
        joyBoundary = thisTransform.GetChild(0).GetComponent<GUITexture>();
        joyBoundary.texture = Resources.Load("Gui/joystick_bounds") as Texture2D;
        joyBoundary.pixelInset = gui.pixelInset;
    }


    void ResetJoystick()
    {
        // release the finger control and set the joystick back to the default position
        resetJoystick = true;
        lastFingerId = -1;
        position = Vector2.zero;
        // Cleared so the next press re-centres the stick under the finger.
        joyStickRepositioned = false;
        // A new press must again be held longer than tapDuration before it grabs the stick.
        timer = 0f;

        // The first release after a touch marks this stick as used, which advances the tutorial in
        // BothJoysticksUsed.
        if (joyStickTouchedOnce && !joyStickUsedOnce)
        {
            joyStickUsedOnce = true;
        }
    }

    void LerpJoystickToCenter()
    {
        Vector2 from = new Vector2(gui.pixelInset.x, gui.pixelInset.y);
        Vector2 to = new Vector2(defaultRect.x, defaultRect.y);
        // Covers deltaTime*10 of the remaining gap each frame, about one sixth at 60 fps, so the
        // knob eases in; the target defaultRect is where the last press re-centred the stick.
        from = Vector2.Lerp(from, to, Time.deltaTime * 10);

        Rect pixelInset = new Rect(from.x, from.y, gui.pixelInset.width, gui.pixelInset.height);
        gui.pixelInset = pixelInset;
    }

    public bool IsFingerDown()
    {
        return (lastFingerId != -1);
    }

    void LatchedFinger(int fingerId)
    {
        // if another joystick has latched this finger, then we must release it
        if (lastFingerId == fingerId)
        {
            ResetJoystick();
        }
    }

    void Update()
    {
        if (!enumeratedJoysticks)
        {
            joysticks = FindObjectsOfType(typeof(MyJoystick)) as MyJoystick[];
            enumeratedJoysticks = true;
        }

        //joystick should stays at its original position especially on menu screen or when infobox openes
        if (resetJoystick)
        {
            // While released, each frame eases the knob back and fades it out at 2 per second,
            // e.g. from 0.5 to 0 in 0.25 s.
            LerpJoystickToCenter();
            JoyStickAlpha(-2);
        }

        // No input is read while an info box, the menu camera or a pause is active; position then
        // keeps its last value.
        if (!InfoBoxGui.infoBoxActive && !World.menuCamera && !ShareGui.pausePlayer)
        {

            int fingerCount = 0;

            //CHECKING MOUSE
            if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer))
            {
                if (Input.GetMouseButton(0))
                {
                    fingerCount = 1;
                    Timer();
                }

                // A release with less than tapDuration (0.125 s) of held time is a tap; only the
                // left stick raycasts, so one tap triggers one raycast even with two instances.
                if (Input.GetMouseButtonUp(0) && timer < tapDuration)
                {
                    if (joyStickAreaPosition == "left")
                    {
                        this.CastRay(Camera.main.ScreenPointToRay(Input.mousePosition));
                    }
                }
            }
            else
            {
                //CHECKING TOUCHES
                fingerCount = Input.touchCount;

                for (int i = 0; i < fingerCount; i++)
                {
                    Touch touch = Input.GetTouch(i);

                    // Each touching finger adds this frame's delta, so the timer counts contact
                    // from any finger, not only the one on this stick.
                    if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
                    {
                        Timer();
                    }

                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        if (timer < tapDuration)
                        {
                            if (joyStickAreaPosition == "left")
                            {
                                this.CastRay(Camera.main.ScreenPointToRay(touch.position));
                            }
                        }
                    }
                }
            }

            if (tapTimeWindow > 0)
            {
                tapTimeWindow -= Time.deltaTime;
            }
            else
            {
                // When the tap window has run out, the tap count drops back to zero.
                tapCount = 0;
            }


            //if no finger on touches or mouse pad do nothing
            if (fingerCount == 0)
            {
                // No contact at all releases the stick.
                ResetJoystick();
            }
            else
            {

                for (int i = 0; i < fingerCount; i++)
                {

                    Touch touch = new Touch();
                    Vector2 guiTouchPos = Vector2.zero;
                    int touchFingerID;
                    Vector2 touchPosition;

                    if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer))
                    {
                        // The finger point minus half the knob is the lower-left corner that
                        // centres the knob under the finger; the mouse always counts as finger id
                        // 1.
                        guiTouchPos = Input.mousePosition;
                        guiTouchPos -= this.guiTouchOffset;
                        touchFingerID = 1;
                        touchPosition = Input.mousePosition;
                    }
                    else
                    {
                        touch = Input.GetTouch(i);
                        guiTouchPos = touch.position - guiTouchOffset;

                        touchFingerID = touch.fingerId;
                        touchPosition = touch.position;
                    }

                    // caputuring the finger press inside the joystick area
                    bool fingerPressed = false;

                    if (this.touchPad)
                    {
                        if (this.touchZone.Contains(touchPosition))
                        {
                            fingerPressed = true;
                        }
                    }
                    else
                    {
                        // A press in this stick's area grabs it only once timer exceeds
                        // tapDuration, so short taps reach the raycast instead of moving the
                        // stick; the test repeats on every frame of the hold.
                        if (joystickTouchArea.Contains(touchPosition))
                        {
                            if (timer > tapDuration)
                            {
                                fingerPressed = true;
                                resetJoystick = false;
                                if (!joyStickTouchedOnce)
                                {
                                    joyStickTouchedOnce = true;

                                }
                                // Grabbing the left stick cancels any tap-to-move lerp and fades
                                // the hit marker; grabbing the right stick stops the look-at-hit
                                // behaviour.
                                if (joyStickAreaPosition == "left")
                                {
                                    mobileControl.LerpPlayer(false);
                                    World.DestroyHitParticles(0.2f, "VanishFast");
                                }
                                else
                                {
                                    mobileControl.lookAtHitPosition = false;
                                }
                            }
                        }
                    }

                    if (fingerPressed)
                    {
                        // Runs only on the first frame a new finger grabs this stick.
                        if (lastFingerId == -1 || lastFingerId != touchFingerID)
                        {
                            if (this.touchPad)
                            {
                                // The touch pad becomes faintly visible at alpha 0.15 while held.
                                Color guiColor = this.gui.color;
                                guiColor.a = 0.15f;
                                this.gui.color = guiColor;
                                joyBoundary.color = guiColor;

                                lastFingerId = touchFingerID;
                                // accumulate taps if it's a new finger, and the time is right
                                fingerDownPos = touchPosition;
                                fingerDownTime = Time.time;
                            }

                            lastFingerId = touchFingerID;

                            // A second new finger within 0.3 s raises tapCount to 2; otherwise the
                            // count restarts at 1 and the window reopens.
                            if (tapTimeWindow > 0)
                            {
                                tapCount++;
                            }
                            else
                            {
                                tapCount = 1;
                                tapTimeWindow = tapTimeDelta;
                            }

                            // tell other joysticks we've latched this finger
                            foreach (MyJoystick j in joysticks)
                            {
                                if (j != this)
                                {
                                    j.LatchedFinger(touchFingerID);
                                }
                            }
                        }
                    }


                    if (lastFingerId == touchFingerID)
                    {
                        // override the tap count with what the iPhone SDK reports
                        if ((Application.platform == RuntimePlatform.IPhonePlayer) && (Application.platform != RuntimePlatform.Android))
                        {
                            if (touch.tapCount > tapCount)
                            {
                                tapCount = touch.tapCount;
                            }
                        }

                        // The touch pad value is the drag from where the finger went down, in
                        // half-zone units, e.g. 50 pixels right in a 200-wide zone gives 0.5.
                        if (this.touchPad)
                        {
                            // clamp the position to the joystick's maximum size
                            position.x = Mathf.Clamp((touchPosition.x - fingerDownPos.x) / (touchZone.width / 2), -1, 1);
                            position.y = Mathf.Clamp((touchPosition.y - fingerDownPos.y) / (touchZone.height / 2), -1, 1);

                        }
                        else
                        {
                            // On the first frame of a press, the whole stick moves so its centre
                            // sits under the finger.
                            if (!joyStickRepositioned)
                            {
                                RedefineJoyStickZone(touchPosition);
                            }

                            JoyStickAlpha(4);

                            // Offsets and distance are truncated to whole pixels before
                            // CircleBounds uses them.
                            int deltaX = (int)(touchPosition.x - guiCenter.x);
                            int deltaY = (int)(touchPosition.y - guiCenter.y);
                            int circleRadius = (int)Mathf.Sqrt(deltaX * deltaX + deltaY * deltaY);


                            Rect newGuiRect = gui.pixelInset;
                            // Bounds are the square of ±guiTouchOffset around the centre, narrowed
                            // per axis by CircleBounds, so the knob follows the finger but stops
                            // on a circle of that radius.
                            newGuiRect.x = Mathf.Clamp(guiTouchPos.x, guiBoundaryMin.x + CircleBounds(deltaX, circleRadius), guiBoundaryMax.x - CircleBounds(deltaX, circleRadius));
                            newGuiRect.y = Mathf.Clamp(guiTouchPos.y, guiBoundaryMin.y + CircleBounds(deltaY, circleRadius), guiBoundaryMax.y - CircleBounds(deltaY, circleRadius));


                            gui.pixelInset = newGuiRect;


                            if (!joyStickRepositioned)
                            {
                                // The ring is three half-knobs wide and starts half a half-knob
                                // left of and below the knob, so it is centred on the press at 1.5
                                // times the knob size.
                                Rect boundPixelInset = new Rect(gui.pixelInset.x - (guiTouchOffset.x / 2), gui.pixelInset.y - (guiTouchOffset.y / 2), guiTouchOffset.x * 3, guiTouchOffset.y * 3);
                                joyBoundary.pixelInset = boundPixelInset;
                                joyStickRepositioned = true;
                            }
                        }

                        if ((Application.platform != RuntimePlatform.Android) && (Application.platform != RuntimePlatform.IPhonePlayer))
                        {
                            // On desktop, letting go of the button releases the stick.
                            if (!Input.GetMouseButton(0))
                            {
                                ResetJoystick();
                            }
                        }
                        else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                        {
                            ResetJoystick();
                        }
                    }
                }
            }

            // The left stick always recomputes position, so its value shrinks smoothly while the
            // knob eases back. The right stick stays at the zero set by ResetJoystick once
            // released.
            if (!this.touchPad)
            {
                if (joyStickAreaPosition == "left")
                {
                    NormalizeJoystick();
                }
                else if (!resetJoystick)
                {
                    NormalizeJoystick();
                }
            }

            // compensate for the deadZone
            float absX = Mathf.Abs(position.x);
            float absY = Mathf.Abs(position.y);

            // Example with deadZone 0.2 and normalize on: 0.1 becomes 0, and 0.6 becomes (0.6 -
            // 0.2) / 0.8 = 0.5, so output starts at 0 just past the dead zone.
            if (absX < deadZone.x)
            {
                position.x = 0;
            }
            else
            if (normalize)
            {
                position.x = Mathf.Sign(position.x) * (absX - deadZone.x) / (1f - deadZone.x);
            }

            if (absY < deadZone.y)
            {
                position.y = 0;
            }
            else
            if (normalize)
            {
                position.y = Mathf.Sign(position.y) * (absY - deadZone.y) / (1f - deadZone.y);
            }
        }
    }

    void NormalizeJoystick()
    {
        // Knob centre relative to the stick centre in half-knob units, e.g. 32 pixels right with a
        // 64-pixel offset gives 0.5; the clamp keeps it within about -1..1.
        position.x = (gui.pixelInset.x + guiTouchOffset.x - guiCenter.x) / guiTouchOffset.x;
        position.y = (gui.pixelInset.y + guiTouchOffset.y - guiCenter.y) / guiTouchOffset.y;
    }


    int CircleBounds(int axe, int joyStickRadius)
    {
        // Returns how far to pull the square bound in on one axis so the knob stays on a circle.
        // Example with offset 64, dx 60, dy 80, radius 100: the x point on the circle is 38.4,
        // giving margin 25.6, rounded to 26, so x may move ±38. Inside the circle the margin is 0.
        float value = 0;

        if (joyStickRadius > this.guiTouchOffset.x)
        {
            value = axe * 1.0f / joyStickRadius * guiTouchOffset.x;

            if (value > 0)
            {
                value = guiTouchOffset.x - value;
            }
            else
            if (value < 0)
            {
                value = value + guiTouchOffset.x;
            }
        }

        if (joyStickAreaPosition == "left")
        {
            // The left stick flags when the finger is beyond runningRadius from the centre.
            if (joyStickRadius > this.runningRadius)
            {
                this.joystickLimitsreached = true;
            }
            else
            {
                this.joystickLimitsreached = false;
            }
        }

        return (int)Mathf.Round(value);
    }

    void RedefineJoyStickZone(Vector2 touchPosition)
    {
        // Moves the rest rectangle so the knob is centred on the touch; the knob may travel one
        // half-knob either way from there.
        this.defaultRect = new Rect(touchPosition.x - this.guiTouchOffset.x, touchPosition.y - this.guiTouchOffset.y, this.defaultRect.width, this.defaultRect.height);
        this.guiCenter.x = defaultRect.x + this.guiTouchOffset.x;
        this.guiCenter.y = defaultRect.y + this.guiTouchOffset.y;

        guiBoundaryMin.x = defaultRect.x - this.guiTouchOffset.x;
        guiBoundaryMax.x = defaultRect.x + this.guiTouchOffset.x;
        guiBoundaryMin.y = defaultRect.y - this.guiTouchOffset.y;
        guiBoundaryMax.y = defaultRect.y + this.guiTouchOffset.y;
    }

    void JoyStickAlpha(int speed)
    {
        Color guiColor = gui.color;
        // Alpha changes by speed per second and is capped at joyStickAlpha (0.5); fading in at 4
        // takes 0.125 s. Knob and ring always share the same alpha.
        guiColor.a = Mathf.Clamp(guiColor.a + Time.deltaTime * speed, 0, this.joyStickAlpha);
        gui.color = guiColor;
        joyBoundary.color = guiColor;
    }

    Transform LookAtObject(Button button)
    {
        // The look-at transform comes from the shared table by the button's textIndex. For index
        // 10 it is first moved to the button's brasanexInfoSignPosition.
        Transform lookAtObject = World.staticLookAtObjects[button.textIndex];
        if (button.textIndex == 10)
        {
            lookAtObject.position = button.brasanexInfoSignPosition.position;
        }

        return lookAtObject;
    }

    void GetCameraLerpVariables(Button button)
    {
        this.mobileControl.lookAtObject = LookAtObject(button);
        // Setting infoBoxOpening also keeps the tutorial hints from fading in (see OnGuiBlend).
        this.mobileControl.infoBoxOpening = true;
    }

    void MovePlayerToHitPoint(Vector3 startPosition, Vector3 hitPoint)
    {
        mobileControl.LerpPlayer(true);
        mobileControl.hitPosition = hitPoint;

        // Speed is 30 divided by the distance, e.g. 10 units gives 3; CastRay only calls this
        // beyond 6 units, so it stays below 5.
        mobileControl.lerpSpeed = 30 / Vector3.Distance(World.player.transform.position, hitPoint);
        mobileControl.playerOrientation = Camera.main.transform.rotation;
        mobileControl.startPosition = startPosition;
    }

    void InstantiateHitParticles(Vector3 hitPoint)
    {
        // Any previous hit marker is faded out before the new one replaces it in
        // World.hitParticles.
        World.DestroyHitParticles(0.2f, "VanishFast");
        World.hitParticles = (GameObject)Instantiate(this.hitParticlesPrefab, hitPoint, Quaternion.identity);
    }

    void CastRay(Ray ray)
    {
        RaycastHit hit;

        // Only colliders in rayLayerMask within 500 units count.
        if (Physics.Raycast(ray, out hit, 500, rayLayerMask))
        {
            if (hit.collider.tag == "button")
            {
                Button button = hit.collider.GetComponent<Button>();
                if (button.buttonActive)
                {
                    // An athan button toggles its audio; any other active button opens its info
                    // and sets the camera target. Both stop the player's lerp.
                    if (button.buttonType == "athan")
                    {
                        button.SwitchAthanAudio();
                        mobileControl.LerpPlayer(false);
                    }
                    else
                    {
                        button.PushInfoButton();
                        mobileControl.LerpPlayer(false);
                        GetCameraLerpVariables(button);
                    }
                }
            }
            else
            {
                // Moving needs a grounded player, a point over 6 units away, every stick already
                // used and no iPad overlay.
                if (mobileControl.character.isGrounded && Vector3.Distance(World.player.position, hit.point) > 6 && BothJoysticksUsed() && !iPadGUI.iPadShowing)
                {
                    // Moves only while the static GUI.color alpha is exactly 1, a value OnGuiBlend
                    // writes during OnGUI.
                    if (GUI.color.a == 1.0)
                    {
                        MovePlayerToHitPoint(World.player.position, hit.point);
                        InstantiateHitParticles(hit.point);


                        if (!tapedOnce)
                        {
                            tapedOnce = true;
                        }

                    }
                }
            }
        }
    }

    void Timer()
    {
        // Capping at 0.5 keeps a long hold from growing without bound; any value above tapDuration
        // already means a hold.
        timer = Mathf.Clamp(timer + Time.deltaTime, 0f, 0.5f);
    }
}

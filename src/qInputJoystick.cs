/*
 * Drives a floating on-screen joystick. A press in the lower-left screen region places the base
 * (Joy) there, and dragging moves the knob (Stick) within MaxDistance of the base. The knob's
 * offset, scaled to about -1..1, is written to the qInput "Horizontal" and "Vertical" axes. Update
 * reads the mouse when SimulateTouch is on, which Start allows only in the Windows or macOS
 * editor, and touches otherwise. Release and OnDisable both zero the axes and hide the graphics.
 */
using UnityEngine;

public class qInputJoystick : MonoBehaviour {
	
	
	
	
	private bool Moved;
    public Camera NGUICamera;
    /// <summary>
    /// Start overwrites this with 1 / MaxDistance, so a knob at full radius gives an axis magnitude
    /// of 1; with MaxDistance 0.3 that is about 3.33.
    /// </summary>
    private float PositionMultiplier = 3.33f;
    public Rect JoystickMotionArea;
    public float MaxDistance = 0.3f;
    /// <summary>
    /// Finger id of the touch steering the stick, or -1 when there is none; a new Began touch
    /// inside the area takes it over.
    /// </summary>
    private int MoveId = -1;
    public bool SimulateTouch;
    public Vector2 JoystickValue;
    public GameObject Joy;
    public GameObject Stick;
  
    void Start()
    {
        PositionMultiplier = 1 / MaxDistance;
        // Touch and mouse positions count from the bottom-left, so this is the lower-left quarter
        // of the screen; any value set in the Inspector is replaced here.
        JoystickMotionArea = new Rect(0, 0, (Screen.width / 2), (Screen.height / 2));
        if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor)
        {
            SimulateTouch = false;
        }
        OnFade(false);
    }

    void OnDisable()
    {
        // Zeroes the shared axes so a disabled joystick does not leave the player moving.
        OnFade(false);
        Moved = false;
        MoveId = -1;
        JoystickValue = Vector2.zero;
        qInput.SetAxis("Horizontal", JoystickValue.x);
        qInput.SetAxis("Vertical", JoystickValue.y);
    }
    void Update()
    {
        if (SimulateTouch)
            InputMouse();
        else
            InputTouch();
    }
    void OnFade(bool active)
    {
        Joy.SetActive(active);
        Stick.SetActive(active);
    }



    void InputTouch()
    {
            
       InputDynamicJoystick();
    }

    void InputDynamicJoystick()
    {
        
        int cnt = Input.touchCount;
        for (int i = 0; i < cnt; i++)
        {
            Touch touch = Input.GetTouch(i);
            // Only the start of a touch is tested against the area; once captured, the finger
            // keeps steering wherever it goes.
            if (touch.phase == TouchPhase.Began && JoystickMotionArea.Contains(touch.position))
            {
                MoveId = touch.fingerId;
                if (!Moved)
                    Moved = true;
                Vector2 v = touch.position;
                // Pixels become 0..1 viewport coordinates, clamped so the graphic stays on screen;
                // on a 1920-wide screen, x 480 gives 0.25.
                v.x = Mathf.Clamp01(v.x / Screen.width);
                v.y = Mathf.Clamp01(v.y / Screen.height);

                Joy.transform.position = NGUICamera.ViewportToWorldPoint(v);
                Stick.transform.position = NGUICamera.ViewportToWorldPoint(v);
                OnFade(true);
            }


            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                if (MoveId == touch.fingerId)
                {
                    Vector3 v = touch.position;
                    v.x = Mathf.Clamp01(v.x / Screen.width);
                    v.y = Mathf.Clamp01(v.y / Screen.height);

                    Stick.transform.position = NGUICamera.ViewportToWorldPoint(v);
                    Stick.transform.position = Clamp(Joy.transform.position, Stick.transform.position);

                    // Example: with the base at (0,0,0), a knob at (0.6,0,0) and MaxDistance 0.3,
                    // Clamp yields (0.3,0,0), so x is 0.3 * 3.33, about 1.
                    JoystickValue = (Stick.transform.position - Joy.transform.position) * PositionMultiplier;
                    qInput.SetAxis("Horizontal", JoystickValue.x);
                    qInput.SetAxis("Vertical", JoystickValue.y);
                }
            }


            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (MoveId == touch.fingerId)
                {
                    Moved = false;
                    JoystickValue = Vector2.zero;
                    MoveId = -1;
                    OnFade(false);
                    qInput.SetAxis("Horizontal", JoystickValue.x);
                    qInput.SetAxis("Vertical", JoystickValue.y);
                }
            }
        }
    }


    void InputMouse()
    {
        if (JoystickMotionArea.Contains(Input.mousePosition))
        {
            
            if (Input.GetMouseButtonDown(0))
            {

                if (!Moved)
                    Moved = true;
                Vector3 v = Input.mousePosition;
                v.x = Mathf.Clamp01(v.x / Screen.width);
                v.y = Mathf.Clamp01(v.y / Screen.height);
                
                // Only the base moves on press; the held-button branch below places the knob in
                // the same frame, since Moved is now true.
                Joy.transform.position =  NGUICamera.ViewportToWorldPoint(v);
                OnFade(true);
            }
        }


        if (Moved)
        {
            if (Input.GetMouseButton(0))
            {
                Vector3 v = Input.mousePosition;
                v.x = Mathf.Clamp01(v.x / Screen.width);
                v.y = Mathf.Clamp01(v.y / Screen.height);
                

                Stick.transform.position = NGUICamera.ViewportToWorldPoint(v);
                Stick.transform.position = Clamp(Joy.transform.position,Stick.transform.position);

                JoystickValue = (Stick.transform.position - Joy.transform.position) * PositionMultiplier;
                qInput.SetAxis("Horizontal", JoystickValue.x);
                qInput.SetAxis("Vertical", JoystickValue.y);

            }
        }

        // Releasing the button anywhere on screen ends the drag, even outside the area.
        if (Input.GetMouseButtonUp(0))
        {
            Moved = false;
            JoystickValue = Vector2.zero;
            OnFade(false);
            qInput.SetAxis("Horizontal", JoystickValue.x);
            qInput.SetAxis("Vertical", JoystickValue.y);
        }
    }
    /// <summary>
    /// Returns y unchanged when it is within MaxDistance of p; otherwise returns the point on the
    /// line from p toward y at exactly MaxDistance.
    /// </summary>
    Vector3 Clamp(Vector3 p, Vector3 y)
    {
        if (Vector3.Distance(p, y) > MaxDistance)
        {
            Vector3 rd = (y - p);
            rd.Normalize();
            return (rd * MaxDistance) + p;

        }else
        return y;
    }
}

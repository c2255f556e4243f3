/*
 * Turns a finger dragged inside a configurable screen zone into per-frame look values written to
 * the qInput axes named by axisNameX and axisNameY. Start builds the zone from percentages and
 * derives a scale from screen DPI. Each Update follows the finger that began inside the zone and
 * sets the axes from its movement. The axes are zeroed when that finger lifts or the component is
 * disabled.
 */
using System;
using UnityEngine;

public class qInputRotation : MonoBehaviour {

    public string axisNameX = "Mouse X";
    public string axisNameY = "Mouse Y";
    public ZoneClass zoneSettings = new ZoneClass();
    public bool remoteTest;
    public bool isDebug;
    private Rect touchZone;
    private bool isDrag;
    private int touchID = -1;
    private float dpi;
    private Vector2 _value;
    private Vector3 touchLast;
    
	void Start () 
    {
        touchZone = CreateRect(zoneSettings);
        // Screen.dpi is 0 when the device does not report it, so 1.6 is used then; a 320 dpi
        // screen gives 3.2.
        dpi = (Screen.dpi / 100f);
        if(dpi ==0)
        dpi = 1.6f;
	}

    void OnDisable()
    {
        qInput.SetAxis(axisNameX, 0);
        qInput.SetAxis(axisNameY, 0);
    }

	void Update () 
    {
      
        InputTouch();
	}

    #region[Method Input]

    void InputTouch()
    {
        int cnt = Input.touchCount;
        for (int i = 0; i < cnt; i++)
        {
            Touch touch = Input.GetTouch(i);
            if (touch.phase == TouchPhase.Began)
            {
                // The y is flipped because touch positions count from the bottom, while the zone's
                // y counts from the top.
                if (touchZone.Contains(new Vector3(touch.position.x,Screen.height - touch.position.y,0)))
                {
                    isDrag = true;
                    touchID = touch.fingerId;
                }
            }


            if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
            {
                if (touchID == touch.fingerId && isDrag)
                {
                    // Scales by frame time and density: a 10-pixel move with 0.016 s frames and
                    // dpi 3.2 gives 0.512.
                    _value = ((touch.deltaPosition) * Time.deltaTime) * dpi;
                    qInput.SetAxis(axisNameX,_value.x);
                    qInput.SetAxis(axisNameY,_value.y);

                }
            }


            if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
            {
                if (touchID == touch.fingerId && isDrag)
                {
                    touchID = -1;
                    isDrag = false;
                    _value = Vector2.zero;
                    qInput.SetAxis(axisNameX, _value.x);
                    qInput.SetAxis(axisNameY, _value.y);
                }
            }

        }
    }

    void InputMouse()
    {
        if (Input.GetMouseButtonDown(0))
        {
            if (touchZone.Contains(new Vector3(Input.mousePosition.x,Screen.height - Input.mousePosition.y,0)))
            {
                isDrag = true;
                touchID = 1;
                touchLast = Input.mousePosition;
            }
        }

        if (Input.GetMouseButton(0) && touchID == 1 && isDrag)
        {
            Vector3 mouse = Input.mousePosition - touchLast;

            _value = (mouse * Time.deltaTime) * dpi;
            touchLast = Input.mousePosition;


        }

        if (Input.GetMouseButtonUp(0) && touchID == 1 && isDrag)
        {
            touchID = -1;
            isDrag = false;
            _value = Vector2.zero;
        }
        

    }

    #endregion

    #region[Method Utility]

    /// <summary>
    /// Zone fields are percentages of the screen. The defaults (50, 0, 50, 100) on a 1920x1080
    /// screen give a rect at x 960, y 0, 960 wide and 1080 high, the right half.
    /// </summary>
    Rect CreateRect(ZoneClass zone)
    {
        float x = (Screen.width * zone.x) / 100f;
        float y = (Screen.height * zone.y) / 100f;
        float wx = (Screen.width * zone.width) / 100f;
        float hy = (Screen.height * zone.height) / 100f;
        return new Rect(x, y, wx, hy);
    }

    #endregion

    #region[Class Input]

    [Serializable]
    public class ZoneClass
    {
        public int x = 50;
        public int y;
        public int width =50;
        public int height = 100;
    }

    #endregion




}

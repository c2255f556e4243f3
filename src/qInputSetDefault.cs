/*
 * Registers the default bindings with qInputSettings: four actions mapped to key codes, and four
 * axes each mapped to the input axis of the same name.
 */
using UnityEngine;

public class qInputSetDefault : MonoBehaviour {

    public static void SetDefault()
    {


        qInputSettings.SetKey("Fire", KeyCode.Mouse0);
        qInputSettings.SetKey("Jump", KeyCode.Space);
        qInputSettings.SetKey("Rotate", KeyCode.R);
        qInputSettings.SetKey("StandartPosition", KeyCode.F);


        qInputSettings.SetAxis("Horizontal", "Horizontal");
        qInputSettings.SetAxis("Vertical", "Vertical");

        qInputSettings.SetAxis("Mouse X", "Mouse X");
        qInputSettings.SetAxis("Mouse Y", "Mouse Y");

    }


}

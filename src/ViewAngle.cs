/*
 * Returns a vertical field of view that keeps the reference horizontal angle on narrower screens
 * and the reference height on wider ones.
 */
using UnityEngine;

public class ViewAngle {

    public static float getFovY( float orgW, float orgH, float orgFovx, float scrW, float scrH )
    {
        float dsitance = orgW / Mathf.Tan(orgFovx * Mathf.PI/180 / 2) / 2 ;

        float sw_w = orgW / scrW;
        float sw_h = orgH / scrH;
        if (sw_w < sw_h) {
            scrW *= sw_h;
            scrH = orgH;
        } else {
            scrH *= sw_w;
            scrW = orgW;
        }

        float _y = 2 * Mathf.Atan((scrH / (2 * dsitance))) * 180 / Mathf.PI;
        return _y;
    }
}

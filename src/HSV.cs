/*
 * Converts between Unity Color and an HSV triple whose components all lie in 0..1, where hue 0 and
 * hue 1 both mean red.
 */
using UnityEngine;

class ColorHSV
{
    public float h, s, v;

    public ColorHSV()
    {
        h = 0;
        s = 0;
        v = 0;
    }

    /// <summary>
    /// Clamps each component into 0..1, so values out of range are limited without notice.
    /// </summary>
    public ColorHSV(float h, float s, float v)
    {
        this.h = Mathf.Clamp01(h);
        this.s = Mathf.Clamp01(s);
        this.v = Mathf.Clamp01(v);
    }
}

class HSV
{
    public HSV()
    {
    }

    public static ColorHSV RGB2HSV(Color c)
    {
        return RGB2HSV(c.r, c.g, c.b);
    }
    /// <summary>
    /// Hue is set by whichever channel is largest, giving a sector position in 0..6 that is then
    /// divided by 6. Example: r=1, g=0.5, b=0 gives dif=1, hue=0.5/6≈0.083, sat=1 and val=1.
    /// </summary>
    public static ColorHSV RGB2HSV(float r, float g, float b)
    {
        float eps = 0.00000000f;
        float max = Mathf.Max(Mathf.Max(r, g), b);
        float min = Mathf.Min(Mathf.Min(r, g), b);
        float dif = max - min;
        // sat starts as dif, so black, where max and dif are both 0, gets saturation 0.
        float hue = 0f, sat = dif;
        if (dif > eps)
        {
            if (max == r)
            {
                hue = (g - b) / dif;
                // With red largest and blue above green the sector is negative, so it is wrapped
                // into 5..6.
                if (hue < 0)
                {
                    hue += 6.0f;
                }
            }
            else if (max == g)
            {
                hue = 2 + (b - r) / dif;
            }
            else
            {
                hue = 4 + (r - g) / dif;
            }
        }
        hue /= 6.0f;

        // 最大値から計算（Chromaを明度で割る）
        if (max != 0.0f)
        {
            sat = dif / max;
        }
        float val = max;
        return new ColorHSV(hue, sat, val);
    }

    /// <summary>
    /// Scales H by 6 into a sector ti and a fraction ft, starts all channels at V and lowers the
    /// others. Null input gives black. Example: h=0.5, s=1, v=1 gives H=3, ti=3, ft=0, so r=0, g=1,
    /// b=1.
    /// </summary>
    public static Color HSV2RGB(ColorHSV hsv)
    {
        Color c = new Color(0, 0, 0);
        if (hsv == null) {
            return c;
        }
        float H = hsv.h;
        float S = hsv.s;
        float V = hsv.v;

        float r = V,
            g = V,
            b = V;
        {
            if (S > 0.000f)
            {
                H *= 6.0f;
                int ti = (int)H;
                float ft = H - ti;
                switch (ti)
                {
                    case 0:
                    // Also catches h of exactly 1, where ti is 6, and treats it as sector 0; with
                    // s=1 that gives pure red, the same as h=0.
                    default:
                        g *= 1 - S * (1 - ft);
                        b *= 1 - S;
                        break;
                    case 1:
                        r *= 1 - S * ft;
                        b *= 1 - S;
                        break;
                    case 2:
                        r *= 1 - S;
                        b *= 1 - S * (1 - ft);
                        break;
                    case 3:
                        r *= 1 - S;
                        g *= 1 - S * ft;
                        break;
                    case 4:
                        r *= 1 - S * (1 - ft);
                        g *= 1 - S;
                        break;
                    case 5:
                        g *= 1 - S;
                        b *= 1 - S * ft;
                        break;
                }
            }
        }
        c = new Color(r, g, b);
        return c;
    }
}

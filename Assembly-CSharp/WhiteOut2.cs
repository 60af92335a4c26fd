/*
 * Fades the material alpha from 1 to 0 in about one second whenever z is negative, then parks the
 * object at z = 9 with full alpha.
 */
using UnityEngine;

[System.Serializable]
public class WhiteOut2 : MonoBehaviour
{
    public Transform trans;
    public float cAlpha = 0;

    public virtual void Start()
    {
        trans = transform;
        // Overrides the inspector value so each fade starts from fully opaque.
        cAlpha = 1;
    }

    public virtual void Update()
    {
        // A z of 0 or more, including the parked z = 9, leaves the object untouched.
        if (!(transform.position.z >= 0))
        {
            // At 60 fps this takes about 0.017 per frame, so the fade lasts roughly 60 frames.
            cAlpha -= Time.deltaTime;
            Color fadedColor = transform.renderer.material.color;
            fadedColor.a = cAlpha;
            transform.renderer.material.color = fadedColor;
            if (!(cAlpha >= 0))
            {
                Vector3 position = transform.position;
                position.z = 9;
                transform.position = position;
                // Resetting to 1 means the object is opaque again while it waits at z = 9.
                cAlpha = 1f;
                Color resetColor = transform.renderer.material.color;
                resetColor.a = cAlpha;
                transform.renderer.material.color = resetColor;
            }
        }
    }
}

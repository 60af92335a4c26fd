using UnityEngine;

[System.Serializable]
public class WhiteOut2 : MonoBehaviour
{
    public Transform trans;
    public float cAlpha = 0;

    public virtual void Start()
    {
        trans = transform;
        cAlpha = 1;
    }

    public virtual void Update()
    {
        // The fade runs only while z is negative. Parking at z 9 stops it until something moves it
        // below 0 again.
        if (!(transform.position.z >= 0))
        {
            // Alpha drops 1 per second, so from 1 the fade lasts about one second.
            cAlpha -= Time.deltaTime;
            float fadedAlpha = cAlpha;
            Color fadedColor = transform.renderer.material.color;
            fadedColor.a = fadedAlpha;
            transform.renderer.material.color = fadedColor;
            if (!(cAlpha >= 0))
            {
                int parkedZ = 9;
                Vector3 position = transform.position;
                position.z = parkedZ;
                transform.position = position;
                // Alpha is restored to opaque after parking so the next fade starts from 1.
                float resetAlpha = cAlpha = 1f;
                Color resetColor = transform.renderer.material.color;
                resetColor.a = resetAlpha;
                transform.renderer.material.color = resetColor;
            }
        }
    }
}

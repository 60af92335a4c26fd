/*
 * When clicked, optionally plays a sound, then sets the credit object's y to 10 wherever it was.
 */
using UnityEngine;

[System.Serializable]
public class ToggleCredit_close : MonoBehaviour
{
    public GameObject credit;
    public int targetSfx = 0;
    [System.NonSerialized]
    public static int targetSfxStatic = 0;

    public virtual void OnClick()
    {
        // A value of 0 skips the sound; any other value also overwrites the shared static field.
        if (targetSfx != 0)
        {
            targetSfxStatic = targetSfx;
            PlaySfx.play((targetSfxStatic));
        }
        Vector3 position = credit.transform.position;
        position.y = 10;
        credit.transform.position = position;
    }
}

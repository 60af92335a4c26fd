/*
 * When clicked, optionally plays a sound, then flips the credit object between y = 0 and y = 100.
 */
using UnityEngine;

[System.Serializable]
public class ToggleCredit : MonoBehaviour
{
    public GameObject credit;
    public int targetSfx = 0;
    [System.NonSerialized]
    public static int targetSfxStatic = 0;

    public virtual void OnClick()
    {
        // A value of 0 means no sound. Any other value is first copied into the static field that
        // all instances share.
        if (targetSfx != 0)
        {
            targetSfxStatic = targetSfx;
            PlaySfx.play((targetSfxStatic));
        }
        // Only an exact 0 counts as shown. Any other y, such as 10 or 100, moves the object to 0.
        if (!(credit.transform.position.y == 0))
        {
            Vector3 position = credit.transform.position;
            position.y = 0;
            credit.transform.position = position;
        }
        else
        {
            Vector3 hiddenPosition = credit.transform.position;
            hiddenPosition.y = 100;
            credit.transform.position = hiddenPosition;
        }
    }
}

// Stand-in for NGUI's widgets (labels, sprites, checkboxes, buttons) and NGUITools.SetActive.
using UnityEngine;

public class UIWidget : MonoBehaviour { public Color color { get; set; } = Color.white; }

public class UILabel : UIWidget { public Color effectColor { get; set; } public string text { get; set; } = string.Empty; }

public class UISprite : UIWidget { public string spriteName { get; set; } }

public class UICheckbox : MonoBehaviour
{
    public bool isChecked { get; set; }

    // A click flips the box; scripts on the same object added after it read the new state in their OnClick.
    public void OnClick() { isChecked = !isChecked; }
}

// The host delivers no click to a button whose isEnabled is false (NGUI turns its collider off).
public class UIButton : MonoBehaviour { public bool isEnabled { get; set; } = true; }

public static class NGUITools
{
    // Turning on also turns on the children when none of them is on; turning off hides the object (and so its children).
    public static void SetActive(GameObject go, bool state)
    {
        go.SetActive(state);
        if (!state) return;
        Transform t = go.transform;
        for (int i = 0; i < t.childCount; i++)
            if (t.GetChild(i).gameObject.activeSelf) return;
        for (int i = 0; i < t.childCount; i++)
            SetActive(t.GetChild(i).gameObject, true);
    }
}

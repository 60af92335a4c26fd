using System;

/// <summary>
/// Unity requires MonoBehaviour subclasses to be serializable for inspector use.
/// </summary>
[Serializable]
public class errorView : UnityEngine.MonoBehaviour
{
    public errorView()
    {
    }

    public virtual void Main()
    {
    }
}

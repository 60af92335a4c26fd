/*
 * A serializable Unity component whose constructor and Main method both have empty bodies.
 */
using System;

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

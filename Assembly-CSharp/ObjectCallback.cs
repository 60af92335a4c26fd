/// <summary>
/// Callback that takes one argument of any type and returns nothing.
/// </summary>
public delegate void ObjectCallback(object arg);

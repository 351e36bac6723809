/// <summary>
/// An event key plus a list of untyped parameters; the list starts empty and is never null when the
/// object is created.
/// </summary>
public class ThreadEvent {
    public string Key;
    public System.Collections.Generic.List<object> evParams = new System.Collections.Generic.List<object>();
}

/// <summary>
/// Serializable set of six button actions with fixed numeric values 0 to 5.
/// </summary>
[System.Serializable()]
public enum ButtonFunction
{
    Next = 0,
    Previous = 1,
    Clear = 2,
    Save = 3,
    Refresh = 4,
    Simulate = 5
}

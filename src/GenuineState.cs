/// <summary>
/// Stato di validità della licenza restituito dal controllo.
/// </summary>
public enum GenuineState
{
    /// <summary>
    /// Values are explicit; IsAcceptableState accepts Genuine, GenuineFeaturesChanged and
    /// InternetError.
    /// </summary>
    Genuine = 0,
    GenuineFeaturesChanged = 1,
    NotGenuine = 2,
    NotGenuineInVM = 3,
    InternetError = 4
}

/// <summary>
/// Payload carried by ResultEventArgs; it holds nothing of its own.
/// </summary>
public sealed class ResultData
{
}

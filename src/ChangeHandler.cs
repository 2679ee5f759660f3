/// <summary>
/// Event handler signature taking the sender and a ResultEventArgs payload.
/// </summary>
public delegate void ChangeHandler(object sender, ResultEventArgs e);

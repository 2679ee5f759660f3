/// <summary>
/// Two exception types derived from LicenseException2, each passing its own looked-up message.
/// </summary>
public sealed class ValidationException : LicenseException2
{
	public ValidationException() : base(StringLookup.gx(-129536431))
	{
	}
}

public sealed class ConnectionException2 : LicenseException2
{
	public ConnectionException2() : base(StringLookup.gx(-129532152))
	{
	}
}

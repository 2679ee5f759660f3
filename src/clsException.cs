/*
 * Defines the license exception types: a base class that carries a plain message, and sealed
 * subclasses with parameterless constructors. Each subclass takes its fixed message from
 * StringLookup under its own key. Catching LicenseException2 covers every subclass here except
 * ServiceException2.
 */
using System;

/// <summary>
/// Classe base delle eccezioni di licenza. Estende {@link Exception} ed eredita l'errore in forma di {@link string}.
/// </summary>
public class LicenseException2 : Exception
{
    /// <summary>
    /// Classe che estende {@link Exception} ed eredita l'errore in forma di {@link string}.
    /// </summary>
    /// <param name="message">{@link string} dell'errore.</param>
    public LicenseException2(String message) : base(message)
    {
    }
}

/// <summary>
/// The message is fixed per type and callers cannot add detail, so only the exception type tells
/// one failure from another.
/// </summary>
public sealed class ActivationException : LicenseException2
{
    public ActivationException() : base(StringLookup.Get(-129535304))
    {
    }
}

public sealed class VerificationException : LicenseException2
{
    public VerificationException() : base(StringLookup.Get(-129536343))
    {
    }
}

public sealed class ConnectionException3 : LicenseException2
{
    public ConnectionException3() : base(StringLookup.Get(-129532392))
    {
    }
}

public sealed class ExpiredLicenseException : LicenseException2
{
    public ExpiredLicenseException() : base(StringLookup.Get(-129539134))
    {
    }
}

public sealed class TamperException : LicenseException2
{
    public TamperException() : base(StringLookup.Get(-129542688))
    {
    }
}

public sealed class ConfigurationException2 : LicenseException2
{
    public ConfigurationException2() : base(StringLookup.Get(-129535010))
    {
    }
}

/// <summary>
/// Derives from nfbka.AppException rather than LicenseException2, so handlers that catch
/// LicenseException2 let it pass.
/// </summary>
public sealed class ServiceException2 : nfbka.AppException
{
    public ServiceException2() : base(StringLookup.Get(-129532781))
    {
    }
}

public sealed class RegistrationException : LicenseException2
{
    public RegistrationException() : base(StringLookup.Get(-129535756))
    {
    }
}

public sealed class EnvironmentException : LicenseException2
{
    public EnvironmentException() : base(StringLookup.Get(-129532439))
    {
    }
}

public sealed class ValidationFailureException : LicenseException2
{
    public ValidationFailureException() : base(StringLookup.Get(-129542599))
    {
    }
}

public sealed class ModuleLoadException : LicenseException2
{
    public ModuleLoadException() : base(StringLookup.Get(-129534361))
    {
    }
}

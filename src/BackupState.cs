/*
 * Holds an SMO Backup together with verified and failed flags, both false at construction; the
 * accessors only read and write fields, with no link between them.
 */
using Microsoft.SqlServer.Management.Smo;

internal sealed class BackupState
{
    private bool isFailed;

    private Backup backup;

    private bool isVerified;

    internal BackupState()
    {
        isVerified = false;
        isFailed = false;
    }

    internal BackupState(Backup backup)
        : this()
    {
        this.backup = backup;
    }

    public bool GetIsVerified()
    {
        return isVerified;
    }

    public void SetIsVerified(bool value)
    {
        isVerified = value;
    }

    public bool GetIsFailed()
    {
        return isFailed;
    }

    public void SetIsFailed(bool value)
    {
        isFailed = value;
    }

    public Backup GetBackup()
    {
        return backup;
    }

    public void SetBackup(Backup value)
    {
        backup = value;
    }
}

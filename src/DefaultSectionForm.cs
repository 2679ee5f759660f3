/*
 * Subclass that only passes the fixed string "DROPBOXCLOUD" to the LicenseException2 base
 * constructor.
 */
using Dropbox.Api;
using Dropbox.Api.Files;
using Microsoft.Data.SqlClient;
using System.Windows.Forms;

public sealed class DefaultSectionForm : LicenseException2
{

    #region Public methods

    public DefaultSectionForm()
        : base("DROPBOXCLOUD")
    {
    }

    #endregion

}

/*
 * Passes "Checksum" to the LicenseException2 base constructor and adds nothing else.
 */
using System.Windows.Forms;
using DevExpress.XtraLayout;
using caltevex.com;
using nfbka_db;

public sealed class InfoDialog : LicenseException2
{
    public InfoDialog() : base("Checksum") { }
}

/*
 * Passes "Aggiornamenti" to the LicenseException2 base constructor and adds nothing else.
 */
using System.Windows.Forms;
using DevExpress.XtraLayout;
using DevExpress.XtraLayout.Utils;
using caltevex.com;
using nfbka_db;

public sealed class AboutDialog : LicenseException2
{
    public AboutDialog() : base("Aggiornamenti") { }
}

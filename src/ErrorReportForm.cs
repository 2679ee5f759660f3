using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using synoTro;

/// <summary>
/// Mostra in sola lettura la segnalazione di un errore, che si aggiunge al file di log.
/// </summary>
public partial class ErrorReportForm : XtraForm
{
    public ErrorReportForm(clsErrorHandler errore)
    {
        InitializeComponent();
        errore.handleErrorSilently();
        lblMessaggio.Text = errore.GetMessaggio();
        txtReport.Text = errore.GetReport();
    }

    void btnChiudi_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
    }
}

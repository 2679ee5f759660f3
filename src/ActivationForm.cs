/*
 * Dialog that asks for a license key and reports how activation went. On success it sets
 * DialogResult to OK and leaves it unset on failure, so a modal caller can tell the two apart. The
 * default constructor takes the window title from the executing assembly's AssemblyTitleAttribute.
 * The bool overload relabels and disables the left button, and the string overload hides that
 * button and shows a caller-supplied message. The right button validates the typed key through
 * GenuineValidator.ActivateLicense and maps each exception type to its own message, while the left
 * button stores a pasted key with ApplyKey.
 */
using System;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using synoTro;
using nfbka;

public partial class ActivationForm : XtraForm
{
    public ActivationForm()
    {
        InitializeComponent();
        // Requires the executing assembly to carry an AssemblyTitleAttribute; with none, indexing
        // [0] on the empty array throws before the form is shown.
        var prodotto = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute),false)[0] as AssemblyTitleAttribute;
        Text = @"Attivazione Licenza " + prodotto.Title;
        lblPresentation.Text = @"Grazie per aver scelto il programma di copiature automatiche di file" + Environment.NewLine + @"Per utilizzare il programma devi inserire la chiave di licenza ricevuta dall'agente aziendale";
    }

    /// <summary>
    /// Runs the default constructor first, then appends to its title and swaps the instruction
    /// text, so these assignments override the defaults.
    /// </summary>
    public ActivationForm(bool navigazione)
        : this()
    {
        Text += @" (Divisione file)";
        btnAbort.Text = @"Configura";
        // With the left button disabled, the paste-key handler wired to it cannot run in this
        // variant.
        btnAbort.Enabled = false;
        lblInstruction1.Text = @"Se non hai intenzione di registrare il prodotto, clicca il pulsante configura per configurare il programma in modalità dimostrativa.";
    }

    public ActivationForm(string messaggioLbl)
        : this()
    {
        btnAbort.Visible = false;
        // Hides the layout cell holding the button as well as the control itself.
        LayoutControlItem5.Visibility = DevExpress.XtraLayout.Utils.LayoutVisibility.Never;
        lblInstruction1.Text = messaggioLbl;
    }

    void btnAcceptInfoData_Click(object sender, EventArgs e)
    {
        // A null, empty or whitespace key never reaches the validator; the form stays open.
        if (string.IsNullOrWhiteSpace(txtKey.Text))
        {
          XtraMessageBox.Show(@"Inserisci la chiave di licenza" + Environment.NewLine + @"o avvia il programma in modalità dimostrativa",@"Avviso!!!",MessageBoxButtons.OK,MessageBoxIcon.Stop);
        }
        else
        {
            try
            {
                // A false result keeps the dialog open so the user can retry.
                if (!GenuineValidator.ActivateLicense(txtKey.Text))
                {
                    XtraMessageBox.Show(@"La chiave di licenza inserita risulta di tipo corretto",@"ATTENZIONE",MessageBoxButtons.OK,MessageBoxIcon.Stop);
                }
                else
                {
                  XtraMessageBox.Show(@"Licenza valida, il programma si avvierà con tutte le funzionalità",@"INFO",MessageBoxButtons.OK,MessageBoxIcon.Information);
                    // If the form was opened with ShowDialog, assigning DialogResult closes it and
                    // returns OK to the caller.
                    DialogResult = DialogResult.OK;
                }                    
            }
            catch (ConnectionException2)
            {
             XtraMessageBox.Show(@"La chiave di licenza inserita risulta sconosciuta" + Environment.NewLine + @"o avvia il programma in modalità dimostrativa",@"Avviso!!!",MessageBoxButtons.OK,MessageBoxIcon.Stop); 
            }
            catch (SecondaryOptionPage)
            {
                XtraMessageBox.Show(@"E' stata riscontrata una modifica al programma invocato."+Environment.NewLine+ @"Ripristinare il programma originale e riprovare.",@"Errore",MessageBoxButtons.OK,MessageBoxIcon.Stop);
            }
            catch (ValidationException)
            {
                XtraMessageBox.Show(@"IL programma " + Environment.NewLine + @"è stato modificato, non è possibile attivarlo", @"Errore",MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            catch (SecondarySectionForm)
            {
                // The same exception type yields two messages: HasFeatureChanges decides between
                // an expired key and a version mismatch.
                if (GenuineValidator.HasFeatureChanges())
                {
                    XtraMessageBox.Show(@"La chiave di licenza inserita risulta scaduta." + Environment.NewLine + @"Verifica re-licenza.", @"Avviso", MessageBoxButtons.OK,
                    MessageBoxIcon.Asterisk);
                }
                else
                {
                    XtraMessageBox.Show(@"La chiave di licenza non corrisponde alla versione attesa.", @"Errore",MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }

            }
            catch (ConnectionException)
            {
                XtraMessageBox.Show(@"Errore della procedura calcolo Hash, contattare l'assistenza per utilizzare differente procedura",@"Errore",MessageBoxButtons.OK,MessageBoxIcon.Warning);
            }
            catch (Exception exc)
            {
                // Any exception not matched above opens an error report dialog; the using block
                // disposes it after it closes.
                using (var errorForm = new ErrorReportForm(new clsErrorHandler(@"clsLicenza", exc, @"Rivedere completamente la procedura, rischio di blocco delle attività" + Environment.NewLine + @"o avvia il programma in modalità dimostrativa")))
                {
                    errorForm.ShowDialog();
                }
            }
        }
    }

    /// <summary>
    /// Wired in the designer to btnAbort's Click, so the left button opens a paste prompt.
    /// </summary>
    void btnAccepDataMessageyox_Click(object sender, EventArgs e)
    {
        try
        {
            string messageData = XtraInputBox.Show(@"Incolla la chiave di licenza:", @"Licenza",string.Empty);
            // Covers a blank input and a null result alike.
            if (string.IsNullOrWhiteSpace(messageData))
            {
                XtraMessageBox.Show(@"Non hai inserito alcuna chiave di licenza.", @"Errore", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return;
            }
            // The activation flag is saved only if ApplyKey returns without throwing, and
            // DialogResult is set only after both calls succeed.
            GenuineValidator.ApplyKey(messageData);
            GenuineValidator.SaveActivationFlag(true);
            DialogResult = DialogResult.OK;
        }
        catch (ExceptionDialog)
        {
            XtraMessageBox.Show(@"E' stata riscontrata una modifica al programma invocato." + Environment.NewLine + @"Ripristinare il programma originale e riprovare.", @"Errore", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        catch (ConnectionException)
        {
            XtraMessageBox.Show(@"Impossibile memorizzare la chiave di licenza." + Environment.NewLine + @"verificare la chiave inserita abbia i caratteri previsti.", @"Attenzione", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        }
        catch (Exception exc)
        {
            (new clsErrorHandler(@"BtnCopiaChiave", exc, @"Riprovare la procedura di memorizzazione della chiave," + Environment.NewLine + @"verificare la chiave inserita abbia i caratteri previsti.")).handleError(true);
        }   
    }
}

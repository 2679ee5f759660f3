/*
 * Holds one error and turns it into a text report. The registrato flag makes handleErrorSilently
 * write once per instance. This matters because handleError logs and then opens ErrorReportForm,
 * whose constructor calls handleErrorSilently again.
 */
using System;
using System.IO;

namespace synoTro
{
    /// <summary>
    /// Un errore segnalato: ora, origine, messaggio, eccezione con lo stack e Log. Ogni segnalazione
    /// si aggiunge una volta sola al file di log nella cartella dati del programma.
    /// </summary>
    public class clsErrorHandler
    {
        private readonly DateTime ora = DateTime.Now;
        private readonly string origine;
        private readonly Exception eccezione;
        private readonly string messaggio;
        private bool registrato;

        public string Log { get; set; } = string.Empty;

        public clsErrorHandler(string source, Exception exception)
            : this(source, exception, exception?.Message)
        {
        }

        public clsErrorHandler(string source, Exception exception, string message)
        {
            origine = source;
            eccezione = exception;
            messaggio = message;
        }

        internal static string GetLogFilePath()
        {
            return Path.Combine(AppSettings.GetAppDataFolder(), "errori.log");
        }

        internal string GetMessaggio()
        {
            return messaggio;
        }

        internal string GetReport()
        {
            // Source Backup and message Disk full give the timestamp and [Backup] Disk full, then
            // the exception text and Log, each on its own line.
            return string.Format("{0:yyyy-MM-dd HH:mm:ss} [{1}] {2}{3}{4}{3}{5}", ora, origine, messaggio, Environment.NewLine, eccezione, Log);
        }

        public void handleErrorSilently()
        {
            if (registrato)
            {
                return;
            }

            Directory.CreateDirectory(AppSettings.GetAppDataFolder());
            File.AppendAllText(GetLogFilePath(), GetReport() + Environment.NewLine);
            // The flag is set only after the write succeeds, so a failed write throws and a later
            // call tries again; Log changed after a successful write never reaches the file.
            registrato = true;
        }

        public void handleError(bool mostra)
        {
            handleErrorSilently();
            if (mostra)
            {
                using (ErrorReportForm errorForm = new ErrorReportForm(this))
                {
                    errorForm.ShowDialog();
                }
            }
        }
    }
}

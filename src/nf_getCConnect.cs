using System;
using System.Collections.Generic;

/// <summary>
/// Connessione SQL Server dell'installazione enterprise, letta dalla cartella del programma nel
/// registro: HKEY_CURRENT_USER\Software\&lt;titolo&gt;\CConnect\ENT.
/// </summary>
internal sealed class nf_getCConnect
{
    private bool ent;
    internal string DataSourceName = string.Empty;
    internal string dbName = string.Empty;
    // 0 accesso Windows, 1 accesso SQL Server.
    internal short sqlAuthType;
    internal string dbUserName = string.Empty;
    internal string dbPass = string.Empty;

    /// <summary>
    /// Impostato a true carica i valori; senza la chiave nel registro lancia un'eccezione.
    /// Un valore mancante resta vuoto (sqlAuthType 0).
    /// </summary>
    internal bool ENT
    {
        get { return ent; }
        set
        {
            ent = value;
            if (!value)
            {
                return;
            }

            Dictionary<string, string> valori = RegistryStore.ReadValues("CConnect", "ENT")
                ?? throw new InvalidOperationException("Connessione enterprise non trovata nel registro.");
            string Valore(string nome) => valori.TryGetValue(nome, out string testo) ? testo : string.Empty;
            DataSourceName = Valore("DataSourceName");
            dbName = Valore("dbName");
            short.TryParse(Valore("sqlAuthType"), out sqlAuthType);
            dbUserName = Valore("dbUserName");
            dbPass = Valore("dbPass");
        }
    }
}

using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.Metadata;
using System;

public sealed class DatabaseSettingsStore
{
    private static ThreadSafeDataLayer dataLayer;

    /// <summary>
    /// The data layer is built once and shared by every later call. The connection string is read
    /// only on that first call.
    /// </summary>
    internal static ThreadSafeDataLayer GetDataLayer()
    {
        XPDictionary dict = new ReflectionDictionary();

        // Cerco le classi (tabelle del DB) nella libreria che le contiene (bisogna aggiungere la libreria come riferimento)
        dict.CollectClassInfos(typeof(nfbka_db.tINI).Assembly);

        // Uno per l'applicazione
        if (dataLayer == null)
        {
            // SchemaAlreadyExists means XPO never creates or alters the table, so it must already
            // exist.
            IDataStore store = XpoDefault.GetConnectionProvider(AppSettings.GetConnectionString(), DevExpress.Xpo.DB.AutoCreateOption.SchemaAlreadyExists);

            dataLayer = new ThreadSafeDataLayer(dict, store);
        }

        return dataLayer;
    }

    /// <summary>
    /// Ottiene l'array di byte indicizzato dalla chiave passata; è un method helper perché semplifica tutti gli altri
    /// </summary>
    internal static byte[] GetRawValue(string aChiave)
    {
        using (Session session = new Session(GetDataLayer()))
        {
            nfbka_db.tINI o = session.FindObject<nfbka_db.tINI>(CriteriaOperator.Parse("nome=?", aChiave));

            if (o == null)
            {
                // A missing key gives null, and every typed getter turns that into the caller's
                // default.
                return null;
            }

            return o.valore;
        }
    }

    /// <summary>
    /// Ottiene il valore in formato boolean
    /// </summary>
    internal static bool GetValue(string aChiave, bool aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        // BitConverter reads from offset 0. An array shorter than the type throws (bool 1 byte,
        // short 2, int 4, long 8). Extra bytes are ignored.
        return (l_bytes == null) ? aValoreDefault : BitConverter.ToBoolean(l_bytes, 0);
    }

    /// <summary>
    /// Ottiene il valore in formato string
    /// </summary>
    internal static string GetValue(string aChiave, string aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        // An empty stored array gives an empty string, not the default.
        return l_bytes == null ? aValoreDefault : (new System.Text.UTF8Encoding()).GetString(l_bytes);
    }

    /// <summary>
    ///  Ottiene il valore in formato short
    /// </summary>
    internal static short GetValue(string aChiave, short aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        return l_bytes == null ? aValoreDefault : BitConverter.ToInt16(l_bytes, 0);
    }

    /// <summary>
    /// Ottiene il valore in formato int
    /// </summary>
    internal static int GetValue(string aChiave, int aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        return l_bytes == null ? aValoreDefault : BitConverter.ToInt32(l_bytes, 0);
    }

    /// <summary>
    /// Ottiene il valore in formato DateTime
    /// </summary>
    internal static DateTime GetValue(string aChiave, DateTime aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        return l_bytes == null ? aValoreDefault : DateTime.FromBinary(BitConverter.ToInt64(l_bytes, 0));
    }

    /// <summary>
    /// Ottiene il valore in formato decimal
    /// </summary>
    internal static decimal GetValue(string aChiave, decimal aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        return l_bytes == null ? aValoreDefault : DecimalConverter.BytesToDecimal(l_bytes);
    }

    /// <summary>
    /// Ottiene il valore in formato System.Guid
    /// </summary>
    internal static System.Guid GetValue(string aChiave, System.Guid aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        // The Guid is kept as text, e.g. 36 UTF-8 bytes for the default format written by
        // SetValue. Text that is not a Guid throws FormatException.
        return l_bytes == null ? aValoreDefault : new System.Guid((new System.Text.UTF8Encoding()).GetString(l_bytes));
    }

    /// <summary>
    /// Ottiene il valore in formato TimeSpan: time span*
    /// </summary>
    internal static System.TimeSpan GetValue(string aChiave, System.TimeSpan aValoreDefault)
    {
        byte[] l_bytes = GetRawValue(aChiave);

        // Ticks are 100 ns units, e.g. one hour is stored as 36,000,000,000.
        return l_bytes == null ? aValoreDefault : new TimeSpan(BitConverter.ToInt64(l_bytes, 0));
    }

    #region Save methods

    /// <summary>
    /// Elimina la chiave
    /// </summary>
    internal static void Remove(string aChiave)
    {
        using (UnitOfWork uow = new UnitOfWork(GetDataLayer()))
        {
            nfbka_db.tINI o = uow.FindObject<nfbka_db.tINI>(CriteriaOperator.Parse("nome=?", aChiave));

            if (o != null)
            {
                o.Delete();

                // Nothing is committed when the key is absent, so removing a missing key does
                // nothing.
                uow.CommitChanges();
            }
        }
    }
    /// <summary>
    /// Imposta il valore del parametro
    /// </summary>
    internal static void SetRawValue(string aChiave, byte[] aValore)
    {
        try
        {
            // Lookup, create and write share one unit of work and are committed together.
            using (UnitOfWork uow = new UnitOfWork(GetDataLayer()))
            {
                // Provo a leggere la chiave di DB
                nfbka_db.tINI o = uow.FindObject<nfbka_db.tINI>(CriteriaOperator.Parse("nome=?", aChiave));

                // dataCreazione is set only when the row is created. dataUltimaModifica changes on
                // every write.
                if (o == null)
                {
                    // Creazione dell'oggetto
                    o = new nfbka_db.tINI(uow)
                    {
                        gid = Guid.NewGuid(),
                        nome = aChiave,
                        dataCreazione = DateTime.Now
                    };
                }

                // A null value is stored as is. Later reads of that key then return the caller's
                // default.
                o.valore = aValore;
                o.dataUltimaModifica = DateTime.Now;

                // Salvataggio dell'oggetto
                o.Save();

                // Commit della transazione
                uow.CommitChanges();
            }
        }
        catch (Exception)
        {
            // Propago la stessa eccezione
            throw;
        }
    }

    /// <summary>
    /// Imposta il valore del parametro in formato boolean
    /// </summary>
    internal static void SetValue(string aChiave, bool aValore)
    {
        // Written in machine byte order (little-endian on x86/x64 Windows). The getters read it
        // back the same way.
        byte[] l_bytes = BitConverter.GetBytes(aValore);

        SetRawValue(aChiave, l_bytes);
    }

    /// <summary>
    /// Imposta il valore del parametro in formato string
    /// </summary>
    internal static void SetValue(string aChiave, string aValore)
    {
        // A null string makes GetBytes throw ArgumentNullException before anything is written.
        byte[] l_bytes = (new System.Text.UTF8Encoding()).GetBytes(aValore);

        SetRawValue(aChiave, l_bytes);
    }

    /// <summary>
    /// Imposta il valore del parametro in formato short
    /// </summary>
    internal static void SetValue(string aChiave, short aValore)
    {
        byte[] l_bytes = BitConverter.GetBytes(aValore);

        SetRawValue(aChiave, l_bytes);
    }

    /// <summary>
    /// Imposta il valore del parametro in formato int
    /// </summary>
    internal static void SetValue(string aChiave, int aValore)
    {
        byte[] l_bytes = BitConverter.GetBytes(aValore);

        SetRawValue(aChiave, l_bytes);
    }

    /// <summary>
    /// Imposta il valore del parametro in formato DateTime
    /// </summary>
    internal static void SetValue(string aChiave, ref DateTime aValore)
    {
        // Only Ticks are stored, so the DateTime Kind is not kept.
        byte[] l_bytes = BitConverter.GetBytes(aValore.Ticks);

        SetRawValue(aChiave, l_bytes);
    }

    /// <summary>
    /// Imposta il valore del parametro in formato System.Guid
    /// </summary>
    internal static void SetValue(string aChiave, System.Guid aValore)
    {
        byte[] l_bytes = (new System.Text.UTF8Encoding()).GetBytes(aValore.ToString());

        SetRawValue(aChiave, l_bytes);
    }

    /// <summary>
    /// Imposta il valore del parametro in formato decimal
    /// </summary>
    internal static void SetValue(string aChiave, decimal aValore)
    {
        byte[] l_bytes = DecimalConverter.DecimalToBytes(aValore);

        SetRawValue(aChiave, l_bytes);
    }

    /// <summary>
    /// Imposta il valore del parametro in formato TimeSpan: time span= span nello stesso giorno e non è un clock time a meno che non sia inferiore ad 1 giorno esatto! 
    /// </summary>
    internal static void SetValue(string aChiave, System.TimeSpan aValore)
    {
        // Ticks may be negative or span more than a day. One day is 864,000,000,000 ticks.
        byte[] l_bytes = BitConverter.GetBytes(aValore.Ticks);

        SetRawValue(aChiave, l_bytes);
    }

    #endregion
}

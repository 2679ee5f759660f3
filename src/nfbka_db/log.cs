/*
 * XPO persistent row for one logged operation, keyed by a Guid. As an XPLiteObject it has no
 * optimistic-lock or deferred-deletion columns, so a deleted row is removed outright.
 */
using System;
using DevExpress.Xpo;

namespace nfbka_db
{
    /// <summary>
    /// Storico delle operazioni, mostrato nella pagina 'Servizi cloud'
    /// </summary>
    public class log : XPLiteObject
    {
        public log(Session session) : base(session) { }

        [Key]
        public Guid gid { get; set; }
        public DateTime dataCreazione { get; set; }
        public DateTime dataUltimaModifica { get; set; }
        public string remoteFile { get; set; }
        public DateTime dataInizio { get; set; }
        public DateTime dataFine { get; set; }
        public string stato { get; set; }
        public string descrizione { get; set; }
    }
}

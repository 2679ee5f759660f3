using System;
using DevExpress.Xpo;

namespace nfbka_db
{
    /// <summary>
    /// Impostazioni del programma: una riga per chiave (DatabaseSettingsStore)
    /// </summary>
    public class tINI : XPLiteObject
    {
        public tINI(Session session) : base(session) { }

        [Key]
        public Guid gid { get; set; }
        public string nome { get; set; }
        public byte[] valore { get; set; }
        public DateTime dataCreazione { get; set; }
        public DateTime dataUltimaModifica { get; set; }
    }
}

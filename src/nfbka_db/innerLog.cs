using System;
using DevExpress.Xpo;

namespace nfbka_db
{
    /// <summary>
    /// Registro interno: il programma ne usa solo l'assembly per creare le tabelle
    /// </summary>
    public class innerLog : XPLiteObject
    {
        public innerLog(Session session) : base(session) { }

        [Key]
        public Guid gid { get; set; }
    }
}

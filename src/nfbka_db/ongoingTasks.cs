/*
 * XPO persistent row for one chunked upload, keyed by a Guid. It holds both file paths, the chunk
 * size, a progress count, a completed flag and a session text. As an XPLiteObject it has no
 * optimistic-lock column.
 */
using System;
using DevExpress.Xpo;

namespace nfbka_db
{
    /// <summary>
    /// Caricamenti a blocchi in corso (DropboxUploader)
    /// </summary>
    public class ongoingTasks : XPLiteObject
    {
        public ongoingTasks(Session session) : base(session) { }

        [Key]
        public Guid gid { get; set; }
        public DateTime dataCreazione { get; set; }
        public DateTime dataUltimaModifica { get; set; }
        public string remoteFile { get; set; }
        public string localFile { get; set; }
        public int nDone { get; set; }
        public int chunkSize { get; set; }
        public bool completed { get; set; }
        public string descrizione { get; set; }
        public string dbSession { get; set; }
    }
}

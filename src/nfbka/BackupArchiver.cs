/*
 * Gathers a set of files and writes them into one zip in the temp folder on a background task,
 * reporting per-entry progress through a delegate. CollectFiles fills the shared files list with
 * the source file, then files from each subfolder of one lookup-named folder and from a second
 * folder, and sets sourceMissing when the source file is absent. SaveAsync collects on demand,
 * stops if the source is missing, picks a fresh archivePath, then runs ZipWriter, which reads
 * files and archivePath straight from its owner. OnSaveProgress turns DotNetZip byte counts into a
 * percentage for the handler chain.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Ionic.Zip;

namespace nfbka {
    public sealed class BackupArchiver {
        private List<FileEntry> files;
        private string archivePath;
        private string lastMessage = string.Empty;
        private ProgressHandler progressHandler;
        private bool sourceMissing = false;
        private string sourcePath;

        public BackupArchiver( string path ) {
            sourcePath = path;
        }

        /// <summary>
        /// Lock-free add: reads the current chain, builds the combined delegate and swaps it in
        /// only if no other thread changed the field meanwhile, retrying otherwise.
        /// </summary>
        internal void AddProgressHandler( ProgressHandler handler ) {
            ProgressHandler current = progressHandler;
            ProgressHandler original;
            do {
                original = current;
                ProgressHandler combined = original + handler;
                current = Interlocked.CompareExchange( ref progressHandler, combined, original );
            } while ( current != original );
        }

        /// <summary>
        /// Same compare-and-swap retry loop as AddProgressHandler, removing the handler instead of
        /// adding it.
        /// </summary>
        internal void RemoveProgressHandler( ProgressHandler handler ) {
            ProgressHandler current = progressHandler;
            ProgressHandler original;
            do {
                original = current;
                ProgressHandler reduced = original - handler;
                current = Interlocked.CompareExchange( ref progressHandler, reduced, original );
            } while ( current != original );
        }

        /// <summary>
        /// Rebuilds files from scratch; when the source file is missing, the subfolder files are
        /// skipped but AddFolderFiles still runs, and SaveAsync then writes nothing.
        /// </summary>
        private void CollectFiles() {
            sourceMissing = false;
            files = new List<FileEntry>();
            if ( File.Exists( sourcePath ) ) {
                files.Add( new FileEntry( sourcePath ) );
            }
            else {
                sourceMissing = true;
            }

            AddSubfolderFiles();
            AddFolderFiles();
        }

        private void AddSubfolderFiles() {
            if ( sourceMissing ) {
                return;
            }

            string baseFolder = Path.Combine( AppSettings.GetArchiveSourceFolder(), StringLookup.GetString( -129541996 ), StringLookup.GetString( -129542007 ) );
            if ( !Directory.Exists( baseFolder ) ) {
                return;
            }

            string[] directories = Directory.GetDirectories( baseFolder );
            foreach ( string directory in directories ) {
                DirectoryInfo         directoryInfo = new DirectoryInfo( directory );
                FileInfo[] found = directoryInfo.GetFiles( StringLookup.GetString( -129542014 ) );
                foreach ( FileInfo fileInfo in found ) {
                    // The second argument becomes the archive directory, so each subfolder's files
                    // land under a lookup prefix plus that subfolder's name.
                    files.Add( new FileEntry( fileInfo.FullName,
                        StringLookup.GetString( -129541903 ) + directoryInfo.Name ) );
                }
            }
        }

        private void AddFolderFiles() {
            string dir = Path.Combine( AppSettings.GetArchiveSourceFolder(), StringLookup.GetString( -129541996 ), StringLookup.GetString( -129541920 ) );
            if ( !Directory.Exists( dir ) ) {
                return;
            }

            DirectoryInfo         directoryInfo = new DirectoryInfo( dir );
            FileInfo[] found = directoryInfo.GetFiles( StringLookup.GetString( -129541926 ) );
            foreach ( FileInfo fileInfo in found ) {
                files.Add( new FileEntry( fileInfo.FullName,
                    StringLookup.GetString( -129541938 ) ) );
            }
        }

        /// <summary>
        /// Path.GetRandomFileName gives each save a fresh name in the temp folder; no file is
        /// created here.
        /// </summary>
        private static string CreateArchivePath() {
            return Path.Combine( AppSettings.GetTempFolder(), Path.GetRandomFileName() );
        }

        /// <summary>
        /// The writer reads owner.files and owner.archivePath, so both must be set before the
        /// background task starts; files are collected when never collected or empty.
        /// </summary>
        internal async Task SaveAsync() {
            ZipWriter writer = new ZipWriter();
            writer.owner = this;
            if ( files == null ) {
                CollectFiles();
            }

            if ( files.Count == 0 ) {
                CollectFiles();
            }

            // A missing source file ends the save with no archive and leaves archivePath
            // unchanged.
            if ( sourceMissing ) {
                return;
            }

            archivePath = CreateArchivePath();
            if ( !Directory.Exists( Path.GetDirectoryName( archivePath ) ) ) {
                Directory.CreateDirectory( Path.GetDirectoryName( archivePath ) );
                // Pumps pending window messages on the calling thread after the folder is created.
                Application.DoEvents();
            }

            await Task.Factory.StartNew( writer.WriteArchive );
        }

        private void OnSaveProgress( object sender, SaveProgressEventArgs e ) {

            if ( e.EventType == ZipProgressEventType.Saving_EntryBytesRead ) {
                // Percent of the current entry read so far, e.g. 250 of 1000 bytes gives 1/1000 ×
                // 250 × 100 = 25.
                int percent = Convert.ToInt32( decimal.One / e.TotalBytesToTransfer
                                           * e.BytesTransferred * 100m );
                progressHandler?.Invoke( percent );
            }
        }

        /// <summary>
        /// Holds the randomly named path set by the last SaveAsync that got past the missing-source
        /// check; null before that unless SetArchivePath was called.
        /// </summary>
        internal string GetArchivePath() {
            return archivePath;
        }

        internal void SetArchivePath( string path ) {
            archivePath = path;
        }

        internal delegate void ProgressHandler( int percent );

        private sealed class ZipWriter {
            public BackupArchiver owner;
            public int  filesAdded;

            public ZipWriter() {
            }

            /// <summary>
            /// Runs on the worker thread; filesAdded counts the entries queued before Save.
            /// </summary>
            internal void WriteArchive() {
                ZipFile zipFile = new ZipFile();
                try {
                    // A threshold of -1 turns off DotNetZip's parallel deflate; entry names are
                    // always stored as UTF-8.
                    zipFile.ParallelDeflateThreshold    = -1L;
                    zipFile.AlternateEncoding           = System.Text.Encoding.UTF8;
                    zipFile.AlternateEncodingUsage      = ZipOption.Always;
                    zipFile.CompressionLevel            = Ionic.Zlib.CompressionLevel.BestCompression;
                    zipFile.SaveProgress                += owner.OnSaveProgress;
                    foreach ( FileEntry entry in owner.files ) {
                        filesAdded++;
                        // The second argument is the directory path inside the archive.
                        zipFile.AddFile( entry.GetFilePath(), entry.GetRelativeFilePath() );
                    }

                    zipFile.Save( owner.archivePath );
                }
                finally {
                    // Disposing in finally releases the zip's file handles even when AddFile or
                    // Save throws.
                    if ( zipFile != null ) {
                        zipFile.Dispose();
                    }
                }
            }
        }
    }
}

/*
 * User control listing log records in a read-only grid bound to an XPO collection, sorted newest
 * start date first. RefreshData reloads the collection from any thread by marshaling onto the
 * grid's UI thread.
 */
using DevExpress.XtraEditors;

namespace nfbka {
    public sealed partial class LogViewControl : XtraUserControl {
        public LogViewControl() {
            InitializeComponent();
            // Replaces the placeholder title set by the designer.
            titleLabel.Text = StringLookup.GetString( -129534919 );
        }

        internal void RefreshData() {
            // Required to marshal the call to the thread
            // that the control handle was created on.
            if ( grid.InvokeRequired ) {
                System.Action action = ( ) => {
                    RefreshData();
                };
                // Invoke blocks until the UI thread has rerun this method, which then takes the
                // else branch.
                grid.Invoke( action );
            }
            else {
                try {
                    gridView.BeginDataUpdate();
                    logCollection.Reload();
                }
                finally {
                    // Ending the update in finally unlocks the view even if Reload throws.
                    gridView.EndDataUpdate();
                }
            }
        }
    }
}

/*
 * Base DevExpress form, centered on screen, that sets its texts on Load through the overridable
 * InitializeTexts. It also keeps a change flag and a retry counter for derived forms through
 * get/set pairs.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;

namespace nfbka {
    public class BaseForm : XtraForm {
        private bool hasChanges;
        private int retryCount;
        private System.ComponentModel.IContainer components = null;

        ///
        /// Costruttore
        ///
        public BaseForm() {
            InitializeComponent();
        }

        /// <summary>
        /// Derived forms override this to set their own captions; it runs at Load, after their
        /// constructors finish.
        /// </summary>
        protected virtual void InitializeTexts() {
            Text = StringLookup.GetString( -129547627 );
        }

        public int GetRetryCount() {
            return retryCount;
        }

        public void SetRetryCount( int value ) {
            retryCount = value;
        }

        public bool GetHasChanges() {
            return hasChanges;
        }

        public void SetHasChanges( bool value ) {
            hasChanges = value;
        }

        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        /// <summary>
        /// Hooking Load instead of calling InitializeTexts here keeps the virtual call out of base
        /// construction.
        /// </summary>
        private void InitializeComponent() {
            SuspendLayout();
            AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size( 559, 268 );
            Name = StringLookup.GetString( -129547548 );
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringLookup.GetString( -129547548 );
            Load += ( sender, e ) => {
                InitializeTexts();
            };
            ResumeLayout( false );
        }
    }
}

using DevExpress.Utils;
using DevExpress.Xpo;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;

namespace nfbka {
    public sealed partial class LogViewControl {
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup rootGroup;
        private DevExpress.XtraEditors.LabelControl titleLabel;
        private DevExpress.XtraLayout.LayoutControlItem labelLayoutItem;
        private DevExpress.XtraGrid.GridControl grid;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraLayout.LayoutControlItem gridLayoutItem;
        private DevExpress.Xpo.Session session;
        private DevExpress.Xpo.XPCollection logCollection;
        private GridColumn uidColumn;
        private GridColumn denominazioneColumn;
        private GridColumn tipoProtocolloColumn;
        private GridColumn destTipoIndirizzoColumn;
        private GridColumn dataFineColumn;
        private GridColumn destIndirizzoColumn;
        private GridColumn dataColumn;
        private GridColumn statoColumn;
        private GridColumn descrizioneColumn;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing ) {
            if ( disposing && components != null ) {
                components.Dispose();
            }

            base.Dispose( disposing );
        }

        #region Codice generato da Progettazione componenti

        /// <summary>
        /// Metodo necessario per il supporto della finestra di progettazione. Non modificare
        /// il contenuto del metodo con l'editor di codice.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            layoutControl = new DevExpress.XtraLayout.LayoutControl();
            grid = new DevExpress.XtraGrid.GridControl();
            logCollection = new DevExpress.Xpo.XPCollection( components );
            session = new DevExpress.Xpo.Session( components );
            gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            uidColumn = new GridColumn();
            denominazioneColumn = new GridColumn();
            tipoProtocolloColumn = new GridColumn();
            destTipoIndirizzoColumn = new GridColumn();
            dataFineColumn = new GridColumn();
            destIndirizzoColumn = new GridColumn();
            dataColumn = new GridColumn();
            statoColumn = new GridColumn();
            descrizioneColumn = new GridColumn();
            titleLabel = new DevExpress.XtraEditors.LabelControl();
            rootGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            labelLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            gridLayoutItem = new DevExpress.XtraLayout.LayoutControlItem();
            ( ( System.ComponentModel.ISupportInitialize )layoutControl ).BeginInit();
            layoutControl.SuspendLayout();
            ( ( System.ComponentModel.ISupportInitialize )grid ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )logCollection ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )session ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )gridView ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )rootGroup ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )labelLayoutItem ).BeginInit();
            ( ( System.ComponentModel.ISupportInitialize )gridLayoutItem ).BeginInit();
            SuspendLayout();
            // 
            // layoutControl1
            // 
            layoutControl.Controls.Add( grid );
            layoutControl.Controls.Add( titleLabel );
            layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            layoutControl.Location = new System.Drawing.Point( 0, 0 );
            layoutControl.Name = "layoutControl1";
            layoutControl.Root = rootGroup;
            layoutControl.Size = new System.Drawing.Size( 890, 468 );
            layoutControl.TabIndex = 0;
            layoutControl.Text = "layoutControl1";
            // 
            // DBGrid
            // 
            grid.DataSource = logCollection;
            grid.Location = new System.Drawing.Point( 12, 46 );
            grid.MainView = gridView;
            grid.Name = "DBGrid";
            grid.Size = new System.Drawing.Size( 866, 410 );
            grid.TabIndex = 5;
            grid.ViewCollection.AddRange( new DevExpress.XtraGrid.Views.Base.BaseView[] { this
            .gridView} );
            // 
            // xpCollection1
            // 
            logCollection.ObjectType = typeof( nfbka_db.log );
            logCollection.Session = session;
            logCollection.Sorting.AddRange( new SortProperty[] { new SortProperty( "dataInizio", DevExpress.Xpo.DB.SortingDirection
            .Descending )} );
            // 
            // gridView1
            // 
            gridView.Columns.AddRange( new GridColumn[] { uidColumn, denominazioneColumn, tipoProtocolloColumn, destTipoIndirizzoColumn, dataFineColumn, destIndirizzoColumn, dataColumn, statoColumn
            , descrizioneColumn} );
            gridView.GridControl = grid;
            gridView.Name = "gridView1";
            gridView.OptionsBehavior.ReadOnly = true;
            gridView.OptionsView.ShowGroupPanel = false;
            // 
            // uidColumn
            // 
            uidColumn.FieldName = "uid";
            uidColumn.Name = StringLookup.GetString( -129534795 );
            // 
            // denominazioneColumn
            // 
            denominazioneColumn.FieldName = "denominazione";
            denominazioneColumn.Name = StringLookup.GetString( -129534843 );
            // 
            // tipoProtocolloColumn
            // 
            tipoProtocolloColumn.FieldName = "tipoProtocollo";
            tipoProtocolloColumn.Name = StringLookup.GetString( -129534749 );
            // 
            // destTipoIndirizzoColumn
            // 
            destTipoIndirizzoColumn.FieldName = "destTipoIndirizzo";
            destTipoIndirizzoColumn.Name = StringLookup.GetString( -129534776 );
            // 
            // dataFineColumn
            // 
            dataFineColumn.FieldName = "dataFine";
            dataFineColumn.Name = "dataFineColumn";
            dataFineColumn.Visible = true;
            dataFineColumn.VisibleIndex = 1;
            dataFineColumn.Width = 230;
            // 
            // destIndirizzoColumn
            // 
            destIndirizzoColumn.Caption = "Indirizzo Destinazione";
            destIndirizzoColumn.FieldName = "remoteFile";
            destIndirizzoColumn.Name = "destIndirizzoColumn";
            destIndirizzoColumn.Visible = true;
            destIndirizzoColumn.VisibleIndex = 2;
            destIndirizzoColumn.Width = 144;
            // 
            // dataColumn
            // 
            dataColumn.FieldName = "dataInizio";
            dataColumn.Name = "dataColumn";
            dataColumn.Visible = true;
            dataColumn.VisibleIndex = 0;
            dataColumn.Width = 166;
            // 
            // statoColumn
            // 
            statoColumn.DisplayFormat.FormatString = "N2";
            statoColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            statoColumn.FieldName = "stato";
            statoColumn.Name = "statoColumn";
            statoColumn.Visible = true;
            statoColumn.VisibleIndex = 3;
            statoColumn.Width = 144;
            // 
            // descrizioneColumn
            // 
            descrizioneColumn.DisplayFormat.FormatString = "N2";
            descrizioneColumn.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            descrizioneColumn.FieldName = "descrizione";
            descrizioneColumn.Name = "descrizioneColumn";
            descrizioneColumn.Visible = true;
            descrizioneColumn.VisibleIndex = 4;
            descrizioneColumn.Width = 150;
            // 
            // titleLabel
            // 
            titleLabel.Appearance.FontSizeDelta = 4;
            titleLabel.Appearance.FontStyleDelta = System.Drawing.FontStyle.Bold;
            titleLabel.Appearance.Options.UseFont = true;
            titleLabel.AutoSizeMode = DevExpress.XtraEditors.LabelAutoSizeMode.Vertical;
            titleLabel.Location = new System.Drawing.Point( 12, 12 );
            titleLabel.Name = "titleLabel";
            titleLabel.Size = new System.Drawing.Size( 866, 30 );
            titleLabel.StyleController = layoutControl;
            titleLabel.TabIndex = 4;
            titleLabel.Text = "Doc Type";
            // 
            // Root
            // 
            rootGroup.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            rootGroup.GroupBordersVisible = false;
            rootGroup.Items.AddRange( new DevExpress.XtraLayout.BaseLayoutItem[] { labelLayoutItem, gridLayoutItem} );
            rootGroup.Name = "Root";
            rootGroup.Size = new System.Drawing.Size( 890, 468 );
            rootGroup.TextVisible = false;
            // 
            // layoutControlItem2
            // 
            labelLayoutItem.Control = titleLabel;
            labelLayoutItem.Location = new System.Drawing.Point( 0, 0 );
            labelLayoutItem.MinSize = new System.Drawing.Size( 16, 21 );
            labelLayoutItem.Name = "layoutControlItem2";
            labelLayoutItem.Size = new System.Drawing.Size( 870, 34 );
            labelLayoutItem.SizeConstraintsType = DevExpress.XtraLayout.SizeConstraintsType
            .Custom;
            labelLayoutItem.TextSize = new System.Drawing.Size( 0, 0 );
            labelLayoutItem.TextVisible = false;
            // 
            // layoutControlItem1
            // 
            gridLayoutItem.Control = grid;
            gridLayoutItem.Location = new System.Drawing.Point( 0, 34 );
            gridLayoutItem.Name = "layoutControlItem1";
            gridLayoutItem.Size = new System.Drawing.Size( 870, 414 );
            gridLayoutItem.TextSize = new System.Drawing.Size( 0, 0 );
            gridLayoutItem.TextVisible = false;
            // 
            // LogViewControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF( 7F, 17F );
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add( layoutControl );
            Name = "FormStampa";
            Size = new System.Drawing.Size( 890, 468 );
            ( ( System.ComponentModel.ISupportInitialize )layoutControl ).EndInit();
            layoutControl.ResumeLayout( false );
            ( ( System.ComponentModel.ISupportInitialize )grid ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )logCollection ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )session ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )gridView ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )rootGroup ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )labelLayoutItem ).EndInit();
            ( ( System.ComponentModel.ISupportInitialize )gridLayoutItem ).EndInit();
            ResumeLayout( false );
        }

        #endregion
    }
}

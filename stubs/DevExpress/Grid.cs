// Stands in for DevExpress XtraGrid: a read-only DataGridView showing the data source's rows in the view's visible columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        object source;
        BaseView view;
        public GridControl()
        {
            AutoGenerateColumns = false;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            RowHeadersVisible = false;
            BackgroundColor = SystemColors.Window;
        }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();
        public BaseView MainView { get => view; set { view = value; if (value != null) value.GridControl = this; Fill(); } }
        public new object DataSource
        {
            get => source;
            set
            {
                if (source is IBindingList o) o.ListChanged -= Changed;
                source = value;
                if (value is IBindingList n) n.ListChanged += Changed;
                Fill();
            }
        }
        void Changed(object s, ListChangedEventArgs e) => Fill();

        protected override void OnHandleCreated(EventArgs e) { base.OnHandleCreated(e); Fill(); }

        internal void Fill()
        {
            if (!IsHandleCreated || !(view is GridView v) || v.Updating > 0) return;
            List<GridColumn> cols = v.Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            Rows.Clear();
            Columns.Clear();
            ReadOnly = v.OptionsBehavior.ReadOnly;
            foreach (GridColumn c in cols)
                Columns.Add(new DataGridViewTextBoxColumn { HeaderText = c.Caption ?? char.ToUpper(c.FieldName[0]) + c.FieldName.Substring(1), Width = c.Width > 0 ? c.Width : 100 });
            IEnumerable rows = source is IListSource ls ? ls.GetList() : source as IEnumerable;
            if (rows != null && cols.Count > 0)
                foreach (object o in rows)
                    Rows.Add(cols.Select(c => (object)c.DisplayFormat.Format(TypeDescriptor.GetProperties(o)[c.FieldName]?.GetValue(o) ?? o.GetType().GetField(c.FieldName)?.GetValue(o))).ToArray());
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        internal int Updating;
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        public void BeginDataUpdate() { Updating++; }
        public void EndDataUpdate() { Updating--; GridControl?.Fill(); }
        public void BeginInit() { }
        public void EndInit() { GridControl?.Fill(); }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : BaseView
    {
        public List<GridColumn> Columns { get; } = new List<GridColumn>();
        public OptionsBehavior OptionsBehavior { get; } = new OptionsBehavior();
        public OptionsView OptionsView { get; } = new OptionsView();
    }
    public class OptionsBehavior { public bool ReadOnly { get; set; } }
    /// <summary>
    /// Stored only: no group panel is drawn, whereas DevExpress shows one above the rows when this
    /// is true.
    /// </summary>
    public class OptionsView { public bool ShowGroupPanel { get; set; } }
}

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        public string Name { get; set; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public bool Visible { get; set; }
        public int VisibleIndex { get; set; } = -1;
        public int Width { get; set; }
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
    }
}

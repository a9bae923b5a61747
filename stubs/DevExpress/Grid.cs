// Stand-in for the DevExpress WinForms controls (DevExpress is not served by any registry here),
// written from the callers: GridControl is a read-only DataGridView, GridView reads its bound rows.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        private BaseView mainView;

        public GridControl()
        {
            ReadOnly = true;
            AllowUserToAddRows = false;
            AllowUserToDeleteRows = false;
            MultiSelect = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            AutoGenerateColumns = true;
        }

        public BaseView MainView { get => mainView; set { mainView = value; if (value != null) value.GridControl = this; } }
        public List<BaseView> ViewCollection { get; } = new List<BaseView>();

        protected override void OnCellClick(DataGridViewCellEventArgs e)
        {
            base.OnCellClick(e);
            if (e.RowIndex < 0 || !(MainView is GridView view)) return;
            view.FocusedRowHandle = e.RowIndex;
            view.OnRowClick(e.RowIndex);
        }
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public class BaseView : Component, ISupportInitialize
    {
        public GridControl GridControl { get; set; }
        public string Name { get; set; }
        void ISupportInitialize.BeginInit() { }
        void ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);

    public class RowClickEventArgs : EventArgs
    {
        public RowClickEventArgs(int rowHandle) { RowHandle = rowHandle; }
        public int RowHandle { get; }
    }

    public class GridOptionsBehavior { public bool Editable { get; set; } = true; }
    public class GridOptionsView { public bool ShowGroupPanel { get; set; } = true; }

    public class GridView : BaseView
    {
        private int focused = -1;

        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public event RowClickEventHandler RowClick;

        internal void OnRowClick(int rowHandle) => RowClick?.Invoke(this, new RowClickEventArgs(rowHandle));

        // The rows behind the grid (a DataTable's DefaultView), readable before the grid builds its rows.
        private IList Rows => GridControl?.DataSource is IListSource s ? s.GetList() : GridControl?.DataSource as IList;

        public int RowCount => Rows?.Count ?? 0;

        public int FocusedRowHandle
        {
            get
            {
                var g = GridControl;
                int row = g != null && g.Rows.Count > 0 ? g.CurrentCellAddress.Y : focused;
                return row < RowCount ? row : -1;
            }
            set
            {
                focused = value;
                var g = GridControl;
                if (g == null || g.Rows.Count == 0 || g.CurrentCellAddress.Y == value) return;
                g.CurrentCell = value < 0 || value >= g.Rows.Count ? null
                    : g.Rows[value].Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            }
        }

        public object GetRowCellValue(int rowHandle, string fieldName)
        {
            var rows = Rows;
            if (rows == null || rowHandle < 0 || rowHandle >= rows.Count) return null;
            object row = rows[rowHandle];
            return TypeDescriptor.GetProperties(row).Find(fieldName, true)?.GetValue(row);
        }

        public object GetFocusedRowCellValue(string fieldName) => GetRowCellValue(FocusedRowHandle, fieldName);

        /// <summary>
        /// Does nothing in this stub; DevExpress resizes each column to fit its content.
        /// </summary>
        public void BestFitColumns() { }
    }
}

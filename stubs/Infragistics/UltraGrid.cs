// Stand-in for Infragistics.Win.UltraWinGrid.UltraGrid (NetAdvantage WinForms, a commercial library no registry
// here serves): a DataGridView bound to the same DataSource/DataMember, laid out by the designer's bands and
// raising the grid events TSA.UI's WatchdogControl handles, with the rows and cells those handlers read.
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;

namespace Infragistics.Win.UltraWinGrid
{
	public class CellEventArgs : EventArgs
	{
		public CellEventArgs(UltraGridCell cell)
		{
			Cell = cell;
		}

		public UltraGridCell Cell { get; private set; }
	}

	public class BeforeCellUpdateEventArgs : CancelEventArgs
	{
		public BeforeCellUpdateEventArgs(UltraGridCell cell)
		{
			Cell = cell;
		}

		public UltraGridCell Cell { get; private set; }
	}

	public delegate void CellEventHandler(object sender, CellEventArgs e);

	public delegate void BeforeCellUpdateEventHandler(object sender, BeforeCellUpdateEventArgs e);

	/// <summary>
	/// A row of the grid; Cells[key] gives the cell of the data column of that name.
	/// </summary>
	public class UltraGridRow
	{
		private readonly UltraGrid m_Grid;
		private readonly DataGridViewRow m_Row;

		internal UltraGridRow(UltraGrid grid, DataGridViewRow row)
		{
			m_Grid = grid;
			m_Row = row;
		}

		public CellsCollection Cells
		{
			get { return new CellsCollection(this); }
		}

		internal UltraGrid Grid { get { return m_Grid; } }
		internal DataGridViewRow GridRow { get { return m_Row; } }

		public class CellsCollection
		{
			private readonly UltraGridRow m_Row;

			internal CellsCollection(UltraGridRow row)
			{
				m_Row = row;
			}

			public UltraGridCell this[string key]
			{
				get { return new UltraGridCell(m_Row, m_Row.GridRow.Cells[key]); }
			}
		}
	}

	/// <summary>
	/// A cell: Value is the committed value, EditorResolved.Value the value in its editor.
	/// </summary>
	public class UltraGridCell
	{
		private readonly UltraGridRow m_Row;
		private readonly DataGridViewCell m_Cell;

		internal UltraGridCell(UltraGridRow row, DataGridViewCell cell)
		{
			m_Row = row;
			m_Cell = cell;
		}

		public UltraGridRow Row { get { return m_Row; } }

		public UltraGridColumn Column
		{
			get { return m_Row.Grid.LayoutColumn(m_Cell.OwningColumn.Name); }
		}

		public object Value
		{
			get { return m_Cell.Value; }
		}

		public EmbeddableEditorBase EditorResolved
		{
			get { return new EmbeddableEditorBase(() => m_Row.Grid.EditorValue(m_Cell)); }
		}

		/// <summary>Drops the value being edited; the cell keeps its committed value.</summary>
		public void CancelUpdate()
		{
			m_Row.Grid.CancelCellUpdate(m_Cell);
		}

		internal DataGridViewCell GridCell { get { return m_Cell; } }
	}

	/// <summary>
	/// The grid: a DataGridView showing the table DataMember (or, when that is empty, the table named by the
	/// first band) of DataSource, with the columns' Hidden, Caption, Width, VisiblePosition, CellActivation,
	/// Format and EditorControl applied. A click on a check box or a pick in a value list raises CellChange,
	/// then BeforeCellUpdate (cancellable), and writes the new value to the row; entering a cell raises
	/// MouseEnterElement with the cell as the element's context.
	/// </summary>
	public class UltraGrid : DataGridView
	{
		private readonly UltraGridLayout m_Layout = new UltraGridLayout();
		private object m_DataSource;
		private string m_DataMember = string.Empty;
		private DataGridViewCell m_PendingCell;
		private object m_PendingValue;
		private bool m_UpdateCancelled;

		public UltraGrid()
		{
			AutoGenerateColumns = false;
			AllowUserToAddRows = false;
			AllowUserToDeleteRows = false;
			ShowCellToolTips = false;
			MultiSelect = false;
			CellContentClick += Grid_CellContentClick;
			EditingControlShowing += Grid_EditingControlShowing;
			CellMouseEnter += Grid_CellMouseEnter;
		}

		public event CellEventHandler CellChange;
		public event BeforeCellUpdateEventHandler BeforeCellUpdate;
		public event UIElementEventHandler MouseEnterElement;

		public UltraGridLayout DisplayLayout
		{
			get { return m_Layout; }
		}

		public new object DataSource
		{
			get { return m_DataSource; }
			set { m_DataSource = value; if (IsHandleCreated) Bind(); }
		}

		public new string DataMember
		{
			get { return m_DataMember; }
			set { m_DataMember = value ?? string.Empty; if (IsHandleCreated) Bind(); }
		}

		/// <summary>The row holding the current cell, or null.</summary>
		public UltraGridRow ActiveRow
		{
			get { return CurrentRow == null ? null : new UltraGridRow(this, CurrentRow); }
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			Bind();
		}

		private UltraGridBand Band
		{
			get
			{
				string member = TableName;
				UltraGridBand band = m_Layout.BandsSerializer.Find(b => b.Key == member);
				return band ?? new UltraGridBand(member, -1);
			}
		}

		private string TableName
		{
			get
			{
				if (m_DataMember.Length > 0 || m_Layout.BandsSerializer.Count == 0)
				{
					return m_DataMember;
				}
				return m_Layout.BandsSerializer[0].Key;
			}
		}

		internal UltraGridColumn LayoutColumn(string key)
		{
			return Band.Columns[key] ?? new UltraGridColumn(key);
		}

		/// <summary>Builds the columns from the bound table and the band's layout, then binds.</summary>
		private void Bind()
		{
			DataTable table = null;
			DataSet set = m_DataSource as DataSet;
			if (set != null && set.Tables.Contains(TableName))
			{
				table = set.Tables[TableName];
			}
			else
			{
				table = m_DataSource as DataTable;
			}
			base.DataSource = null;
			Columns.Clear();
			if (table == null)
			{
				return;
			}
			UltraGridOverride o = m_Layout.Override;
			RowHeadersVisible = o.RowSelectors != DefaultableBoolean.False;
			DataGridViewColumn last = null;
			int lastPosition = int.MinValue;
			foreach (DataColumn dc in table.Columns)
			{
				UltraGridColumn layout = LayoutColumn(dc.ColumnName);
				DataGridViewColumn column;
				UltraComboEditor combo = layout.EditorControl as UltraComboEditor;
				if (combo != null)
				{
					DataGridViewComboBoxColumn comboColumn = new DataGridViewComboBoxColumn();
					comboColumn.DataSource = combo.Items;
					comboColumn.ValueMember = "DataValue";
					comboColumn.DisplayMember = "DisplayText";
					comboColumn.ValueType = dc.DataType;
					column = comboColumn;
				}
				else if (dc.DataType == typeof(bool))
				{
					column = new DataGridViewCheckBoxColumn();
				}
				else
				{
					column = new DataGridViewTextBoxColumn();
				}
				column.Name = dc.ColumnName;
				column.DataPropertyName = dc.ColumnName;
				column.HeaderText = layout.Header.Caption ?? dc.Caption;
				column.Visible = !layout.Hidden;
				// Check boxes are changed by the grid itself on a click (see Grid_CellContentClick).
				column.ReadOnly = layout.CellActivation == Activation.NoEdit || column is DataGridViewCheckBoxColumn;
				if (layout.Width >= 0)
				{
					column.Width = layout.Width;
				}
				if (layout.Format != null)
				{
					column.DefaultCellStyle.Format = layout.Format;
				}
				if (layout.Header.Appearance != null && layout.Header.Appearance.TextHAlign == HAlign.Center)
				{
					column.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
				}
				Columns.Add(column);
				if (column.Visible && layout.Header.VisiblePosition >= lastPosition)
				{
					last = column;
					lastPosition = layout.Header.VisiblePosition;
				}
			}
			// Display order by VisiblePosition; a column without a band entry keeps its place at the end.
			DataGridViewColumn[] ordered = new DataGridViewColumn[Columns.Count];
			Columns.CopyTo(ordered, 0);
			Array.Sort(ordered, (a, b) => LayoutColumn(a.Name).Header.VisiblePosition.CompareTo(LayoutColumn(b.Name).Header.VisiblePosition));
			for (int i = 0; i < ordered.Length; i++)
			{
				ordered[i].DisplayIndex = i;
			}
			if (m_Layout.AutoFitStyle == AutoFitStyle.ExtendLastColumn && last != null)
			{
				last.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
			}
			base.DataMember = string.Empty;
			base.DataSource = table;
		}

		/// <summary>The value in the cell's editor: the value being changed to while CellChange and
		/// BeforeCellUpdate run, else the cell's value.</summary>
		internal object EditorValue(DataGridViewCell cell)
		{
			return cell == m_PendingCell ? m_PendingValue : cell.Value;
		}

		internal void CancelCellUpdate(DataGridViewCell cell)
		{
			if (cell == m_PendingCell)
			{
				m_UpdateCancelled = true;
			}
		}

		/// <summary>A click on a check box of an editable column changes its value.</summary>
		private void Grid_CellContentClick(object sender, DataGridViewCellEventArgs e)
		{
			if (e.RowIndex < 0 || e.ColumnIndex < 0 || !(Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn))
			{
				return;
			}
			DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
			if (LayoutColumn(cell.OwningColumn.Name).CellActivation != Activation.NoEdit)
			{
				ChangeCell(cell, !(cell.Value is bool && (bool)cell.Value));
			}
		}

		/// <summary>Picking another item in a value list's drop-down changes the cell's value.</summary>
		private void Grid_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
		{
			ComboBox box = e.Control as ComboBox;
			if (box != null)
			{
				box.SelectedIndexChanged -= EditingCombo_SelectedIndexChanged;
				box.SelectedIndexChanged += EditingCombo_SelectedIndexChanged;
			}
		}

		private void EditingCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			ValueListItem item = ((ComboBox)sender).SelectedItem as ValueListItem;
			DataGridViewCell cell = CurrentCell;
			if (item != null && cell != null && IsCurrentCellInEditMode && !object.Equals(item.DataValue, cell.Value))
			{
				ChangeCell(cell, item.DataValue);
			}
		}

		/// <summary>
		/// Raises CellChange with the new value in the cell's editor, then BeforeCellUpdate; unless
		/// either cancels, the value is written to the bound row.
		/// </summary>
		private void ChangeCell(DataGridViewCell cell, object newValue)
		{
			if (m_PendingCell != null)
			{
				return;
			}
			m_PendingCell = cell;
			m_PendingValue = newValue;
			m_UpdateCancelled = false;
			try
			{
				UltraGridCell ultraCell = new UltraGridCell(new UltraGridRow(this, cell.OwningRow), cell);
				if (CellChange != null)
				{
					CellChange(this, new CellEventArgs(ultraCell));
				}
				BeforeCellUpdateEventArgs before = new BeforeCellUpdateEventArgs(ultraCell);
				if (!m_UpdateCancelled && BeforeCellUpdate != null)
				{
					BeforeCellUpdate(this, before);
				}
				if (IsCurrentCellInEditMode)
				{
					CancelEdit();
					EndEdit();
				}
				if (!m_UpdateCancelled && !before.Cancel)
				{
					((DataRowView)cell.OwningRow.DataBoundItem).Row[cell.OwningColumn.DataPropertyName] = newValue;
				}
			}
			finally
			{
				m_PendingCell = null;
				m_PendingValue = null;
			}
		}

		private void Grid_CellMouseEnter(object sender, DataGridViewCellEventArgs e)
		{
			if (MouseEnterElement == null)
			{
				return;
			}
			object context = null;
			if (e.RowIndex >= 0 && e.ColumnIndex >= 0)
			{
				context = new UltraGridCell(new UltraGridRow(this, Rows[e.RowIndex]), Rows[e.RowIndex].Cells[e.ColumnIndex]);
			}
			MouseEnterElement(this, new UIElementEventArgs(new UIElement(context)));
		}
	}
}

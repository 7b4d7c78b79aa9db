// Stand-in for Infragistics.Win.UltraWinGrid (NetAdvantage WinForms, a commercial library no registry here
// serves): the layout objects (bands, columns, headers, overrides) TSA.UI's WatchdogControl sets up.
using System.Collections.Generic;
using System.Windows.Forms;
using Infragistics.Shared;

namespace Infragistics.Win.UltraWinGrid
{
	public enum Activation { AllowEdit, NoEdit }

	public enum AutoFitStyle { None, ExtendLastColumn }

	public enum CellClickAction { Default, EditAndSelectText }

	public enum ExcludeFromColumnChooser { Default, True, False }

	public enum HeaderClickAction { Default, SortMulti }

	public enum ScrollBounds { ScrollToLastItem, ScrollToFill }

	public enum ScrollStyle { Deferred, Immediate }

	public enum SelectType { Default, None }

	public enum SortIndicator { None, Ascending, Descending }

	public enum TipStyle { Default, Show, Hide }

	/// <summary>
	/// The header of a column: its caption (null: the data column's caption) and display position.
	/// </summary>
	public class ColumnHeader : SubObjectBase
	{
		public Appearance Appearance { get; set; }
		public string Caption { get; set; }
		public int VisiblePosition { get; set; }
	}

	/// <summary>
	/// Layout of one data column, matched to the bound table's column by Key.
	/// </summary>
	public class UltraGridColumn : SubObjectBase
	{
		private readonly ColumnHeader m_Header = new ColumnHeader();

		public UltraGridColumn(string key)
		{
			Key = key;
			Width = -1;
		}

		public UltraGridColumn(string key, int index, object valueList, int sortPosition, SortIndicator sortIndicator, bool hidden)
			: this(key)
		{
			Hidden = hidden;
		}

		public string Key { get; private set; }
		public ColumnHeader Header { get { return m_Header; } }
		public Activation CellActivation { get; set; }
		public Control EditorControl { get; set; }
		public ExcludeFromColumnChooser ExcludeFromColumnChooser { get; set; }
		public string Format { get; set; }
		public bool Hidden { get; set; }
		/// <summary>Width in pixels; -1 leaves the grid's default.</summary>
		public int Width { get; set; }
	}

	public class ColumnsCollection : List<UltraGridColumn>
	{
		public void AddRange(object[] columns)
		{
			foreach (object column in columns)
			{
				Add((UltraGridColumn)column);
			}
		}

		public UltraGridColumn this[string key]
		{
			get { return Find(c => c.Key == key); }
		}
	}

	/// <summary>
	/// Layout of one bound table; Key is the table (data member) it lays out.
	/// </summary>
	public class UltraGridBand : SubObjectBase
	{
		private readonly ColumnsCollection m_Columns = new ColumnsCollection();

		public UltraGridBand(string key, int parentIndex)
		{
			Key = key;
		}

		public string Key { get; private set; }
		public ColumnsCollection Columns { get { return m_Columns; } }
	}

	public class GroupByBox : SubObjectBase
	{
		public Appearance Appearance { get; set; }
		public Appearance BandLabelAppearance { get; set; }
		public UIElementBorderStyle BorderStyle { get; set; }
		public Appearance PromptAppearance { get; set; }
	}

	public class UltraGridOverride : SubObjectBase
	{
		public Appearance ActiveCellAppearance { get; set; }
		public Appearance ActiveRowAppearance { get; set; }
		public UIElementBorderStyle BorderStyleCell { get; set; }
		public UIElementBorderStyle BorderStyleRow { get; set; }
		public Appearance CardAreaAppearance { get; set; }
		public Appearance CellAppearance { get; set; }
		public CellClickAction CellClickAction { get; set; }
		public int CellPadding { get; set; }
		public Appearance GroupByRowAppearance { get; set; }
		public Appearance HeaderAppearance { get; set; }
		public HeaderClickAction HeaderClickAction { get; set; }
		public HeaderStyle HeaderStyle { get; set; }
		public Appearance RowAppearance { get; set; }
		public DefaultableBoolean RowSelectors { get; set; }
		public SelectType SelectTypeCell { get; set; }
		public SelectType SelectTypeCol { get; set; }
		public SelectType SelectTypeRow { get; set; }
		public Appearance TemplateAddRowAppearance { get; set; }
		public TipStyle TipStyleCell { get; set; }
	}

	/// <summary>
	/// The grid's layout: its bands (one per bound table) and display settings.
	/// </summary>
	public class UltraGridLayout : SubObjectBase
	{
		private readonly List<UltraGridBand> m_Bands = new List<UltraGridBand>();
		private readonly GroupByBox m_GroupByBox = new GroupByBox();
		private readonly UltraGridOverride m_Override = new UltraGridOverride();

		public Appearance Appearance { get; set; }
		public AutoFitStyle AutoFitStyle { get; set; }
		public List<UltraGridBand> BandsSerializer { get { return m_Bands; } }
		public UIElementBorderStyle BorderStyle { get; set; }
		public DefaultableBoolean CaptionVisible { get; set; }
		public GroupByBox GroupByBox { get { return m_GroupByBox; } }
		public int MaxColScrollRegions { get; set; }
		public int MaxRowScrollRegions { get; set; }
		public UltraGridOverride Override { get { return m_Override; } }
		public ScrollBounds ScrollBounds { get; set; }
		public ScrollStyle ScrollStyle { get; set; }
	}
}

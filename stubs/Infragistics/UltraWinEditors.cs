// Stand-in for Infragistics.Win.UltraWinEditors (NetAdvantage WinForms, a commercial library no registry here
// serves): UltraComboEditor as TSA.UI uses it, a hidden value list that a grid column takes as its editor.
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
	/// <summary>
	/// A drop-down list of ValueListItems. Set as a grid column's EditorControl it makes that
	/// column's cells drop-down lists of these items (see UltraGrid).
	/// </summary>
	public class UltraComboEditor : Control, ISupportInitialize
	{
		private readonly List<ValueListItem> m_Items = new List<ValueListItem>();

		public List<ValueListItem> Items
		{
			get { return m_Items; }
		}

		public DropDownStyle DropDownStyle { get; set; }

		public bool Nullable { get; set; }

		public bool ReadOnly { get; set; }

		void ISupportInitialize.BeginInit()
		{
		}

		void ISupportInitialize.EndInit()
		{
		}
	}
}

// Stand-in for Infragistics.Win (NetAdvantage WinForms, a commercial library no registry here serves):
// only the appearance, value-list and UI-element types TSA.UI's WatchdogControl touches.
using System;
using System.Drawing;

namespace Infragistics.Win
{
	public enum DefaultableBoolean { Default, True, False }

	public enum DropDownStyle { Default, DropDown, DropDownList }

	public enum GradientAlignment { Default, Element }

	public enum GradientStyle { Default, None, Vertical, Horizontal }

	public enum HAlign { Default, Left, Center, Right }

	public enum HeaderStyle { Default, Standard, WindowsXPCommand }

	public enum TextTrimming { Default, None, EllipsisCharacter }

	public enum UIElementBorderStyle { Default, None, Solid, Dotted }

	/// <summary>
	/// Colours and alignment of a grid part. The stand-in grid applies only a column header's
	/// centred TextHAlign; the other settings are kept, not drawn.
	/// </summary>
	public class Appearance : Infragistics.Shared.SubObjectBase
	{
		public Color BackColor { get; set; }
		public Color BackColor2 { get; set; }
		public GradientAlignment BackGradientAlignment { get; set; }
		public GradientStyle BackGradientStyle { get; set; }
		public Color BorderColor { get; set; }
		public Color ForeColor { get; set; }
		public HAlign TextHAlign { get; set; }
		public TextTrimming TextTrimming { get; set; }
	}

	/// <summary>
	/// One entry of a value list: the stored value and the text shown for it.
	/// </summary>
	public class ValueListItem
	{
		public object DataValue { get; set; }
		public string DisplayText { get; set; }
	}

	/// <summary>
	/// The editor of a cell; Value is the value being edited, not yet committed to the cell.
	/// </summary>
	public class EmbeddableEditorBase
	{
		private readonly Func<object> m_Value;

		public EmbeddableEditorBase(Func<object> value)
		{
			m_Value = value;
		}

		public object Value
		{
			get { return m_Value(); }
		}
	}

	/// <summary>
	/// A visible part of a control; GetContext gives the object it shows (e.g. a grid cell).
	/// </summary>
	public class UIElement
	{
		private readonly object m_Context;

		public UIElement(object context)
		{
			m_Context = context;
		}

		/// <summary>Returns the element's context object if it is of the given type, else null.</summary>
		public object GetContext(Type type)
		{
			return type.IsInstanceOfType(m_Context) ? m_Context : null;
		}
	}

	public class UIElementEventArgs : EventArgs
	{
		public UIElementEventArgs(UIElement element)
		{
			Element = element;
		}

		public UIElement Element { get; private set; }
	}

	public delegate void UIElementEventHandler(object sender, UIElementEventArgs e);
}

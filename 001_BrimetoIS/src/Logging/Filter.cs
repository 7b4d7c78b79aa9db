using System;
using System.Collections;

namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Represents a filter base class. This class can combine relational filters and/or inverse filters with logical operators.
	/// </summary>
	abstract public class Filter : ICloneable
	{
		#region Members

		/// <summary>
		/// Holds the top-level expressions in the order they were added; it stays null until the
		/// first one is added.
		/// </summary>
		ArrayList topExpressions; // Arraylist containing a tree of FilterExprs

		#endregion

		#region Filter methods

		/// <summary>
		/// Adds the specified filter expression to the filter.
		/// </summary>
		/// <param name="filterExpr">The filter expression to add to the filter.</param>
		/// 
		/// <remarks>Retrieval of log items</remarks>
		public void AddFilterExpr(FilterExpr filterExpr)
		{
			// The list is created lazily, so a filter that never received an expression keeps it
			// null and every reader must allow for that.
			if (topExpressions == null) topExpressions = new ArrayList();
			topExpressions.Add(filterExpr);
		}

		/// <summary>
		/// Clears all filter expressions for this filter.
		/// </summary>
		public void ClearFilterExpressions()
		{
			// Clearing keeps the list object, so after this call the expressions array is empty
			// rather than built from a null list.
			if (topExpressions != null) topExpressions.Clear();			
		}

		/// <summary>
		/// Gets the array of filter expressions.
		/// </summary>
		/// <value>Array of <see cref="FilterExpr"/>.</value>
		protected FilterExpr[] FilterExpressions
		{
			get
			{
				FilterExpr[] ret;	
			  // With no list yet, an empty array is returned instead of null, so callers can
			  // always loop over the result.
			  if (topExpressions == null)					
					ret = new FilterExpr[0];
		  	else
				{
					// A fresh array is built on every read, so changes a caller makes to it never
					// reach the stored expressions.
					ret = new FilterExpr[topExpressions.Count];
					int i = 0;
					foreach (FilterExpr expr in topExpressions)
						ret[i++] = expr;
				}			
				return ret;
			}
		}

		#endregion

		#region ICloneable methods

		/// <summary>
		/// Creates a copy of this instance.
		/// </summary>
		/// <returns>Returns the copy of this object.</returns>
		public Object Clone()
		{
			// MemberwiseClone copies only references, so the expression list is replaced below to
			// keep the copy and the source from sharing it.
			Filter filterCopy = (Filter)this.MemberwiseClone();

			try
			{
				if (this.topExpressions != null)
				{
					ArrayList arrayList = new ArrayList(this.topExpressions.Count);
					foreach (object expr in this.topExpressions)
					{
						// Each expression that supports cloning is copied; any other one is shared
						// by reference between the source and the copy.
						ICloneable cloneable = expr as ICloneable;
						arrayList.Add(cloneable != null ? cloneable.Clone() : expr);
					}
					filterCopy.topExpressions = arrayList;
				}
				else
					filterCopy.topExpressions = null;
			}
			catch
			{
				// If cloning an expression throws, the copy is returned with no expressions at all
				// rather than a partly copied list.
				filterCopy.topExpressions = null;
			}

			return filterCopy;
		}

		#endregion
	}

	/// <summary>
	/// Represents the available filter operators for building filter expressions.
	/// </summary>
	public enum FilterOperators
	{
		/// <summary>
		/// Represents the boolean And operator.
		/// </summary>
		And,

		/// <summary>
		/// Represents the boolean Or operator.
		/// </summary>
		Or,

		/// <summary>
		/// Represents the boolean Not operator.
		/// </summary>
		Not
	}
}

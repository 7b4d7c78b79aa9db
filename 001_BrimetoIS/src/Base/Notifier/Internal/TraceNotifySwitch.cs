/*
 * Pairs a named trace switch with a per-category switch shared by every instance of that category,
 * so a level counts as on when either switch enables it. Both switch names follow the form
 * "Notify[name].Category", and the shared one uses "all" as its name. The output helpers start
 * each line with the "Notify[name]" part of the display name and are compiled only when TRACE is
 * defined.
 */
using System;
using System.Diagnostics;

using gen = Brimeto.IS.GlobalStringTables.GlobalGenerated;

namespace Brimeto.IS.Base.Notifier.Internal
{
	/// <summary>
	/// Summary description for TraceNotify.
	/// </summary>
	internal class TraceNotifySwitch : TraceSwitch
	{
        const string TraceDescription = "Trace specific happenings inside the Notify engine.";
        /// <summary>
        /// One slot per TraceCategory value, indexed by the category's integer value; the
        /// constructor fills a slot the first time that category is used.
        /// </summary>
        static TraceNotifyCategorySwitch[] traceCategories = new TraceNotifyCategorySwitch[Enum.GetValues(typeof(TraceCategory)).Length];
        private readonly TraceNotifyCategorySwitch category;

        public TraceNotifySwitch(TraceCategory traceCategory, string traceName) : base(GetDisplayName(traceCategory, traceName), TraceDescription)
        {
            // Every switch of a category reuses one category switch. For example, category X with
            // name "Poster" gives "Notify[Poster].X" here and "Notify[all].X" for the shared
            // switch.
            category = traceCategories[(int)traceCategory];
            if (category == null)
            {
                category = new TraceNotifyCategorySwitch(GetDisplayName(traceCategory, "all"), TraceDescription);
                traceCategories[(int)traceCategory] = category;
            }
        }

        private static string GetDisplayName(TraceCategory traceCategory, string traceName) 
        {
            return String.Concat("Notify[", traceName, "].", traceCategory.ToString("G"));
        }

        private string GetNotifyName() 
        {
            // For "Notify[Poster].X" the ']' is at index 13, so this returns the first 14
            // characters, "Notify[Poster]". With no ']' the index becomes 0 and the result is
            // empty.
            int indexOfClosingBracket = DisplayName.IndexOf(']') + 1;
            return DisplayName.Substring(0, indexOfClosingBracket);
        }
		#region public properties

		/// <summary>
		/// Gets the current tracing level.
		/// </summary>
		public new TraceLevel Level 
		{ 
			get
			{
                // TraceLevel runs from Off (0) to Verbose (4), so the larger value is the more
                // verbose of the two switches.
                return (TraceLevel)Math.Max((int)category.Level, (int)base.Level);
			}
		}

		/// <summary>
		/// Gets whether the Error property is set to output error-handling messages.
		/// </summary>
        public new bool TraceError
		{
			get
			{
                return category.TraceError || base.TraceError;
			}
		}

		/// <summary>
		/// Gets whether the Info property has been set to output general information messages.
		/// </summary>
        public new bool TraceInfo
		{ 
			get
			{
                return category.TraceInfo || base.TraceInfo;
			}
		}

		/// <summary>
		/// Gets whether the Verbose property has been set to output all messages.
		/// </summary>
        public new bool TraceVerbose
		{
			get
			{
                return category.TraceVerbose || base.TraceVerbose;
			}
		}

		/// <summary>
		/// Gets whether the Warning property has been set to output warning messages.
		/// </summary>
        public new bool TraceWarning
		{ 
			get
			{
                return category.TraceWarning || base.TraceWarning;
			}
		}
		#endregion

		#region public methods
		[Conditional("TRACE")] 
		public void WriteLine(string message)
		{
            string completeMessage = GetNotifyName() + " " + message;
			Trace.WriteLine(completeMessage);
		}
		[Conditional("TRACE")] 
		public void Error(string message, string action)
		{
            // The message goes on an indented first line, and the name and action go on the
            // second.
            string completeMessage = "  ==> " + message + "\n" + GetNotifyName() + " " + action;
			Trace.WriteLine(completeMessage);
		}
		[Conditional("TRACE")] 
		public void WriteMethod(string method, params object[] args)
		{
			string shortMethod = method;
			string fullArgsString = "";
			// A '(' at index 0 is ignored. For "Run()" the index is 3, shortMethod is "Run", and
			// Substring(5) is empty, so the output is "Notify[x].Run( a, b )".
			int argsIndex = method.IndexOf('(');
			if (argsIndex > 0)
			{
				shortMethod = method.Substring(0, argsIndex);
				fullArgsString = method.Substring(argsIndex+2);
			}
			Trace.WriteLine(GetNotifyName() + "." + shortMethod + FormatArgs(args) + fullArgsString);
		}
		#endregion

		private static string FormatArgs(params object[] args)
		{
			// With no arguments the result is empty, so no parentheses are written.
			if (args.Length == 0)
				return "";

			string argsString = "( ";
			bool isFirstArg = true;
			foreach (object currArg in args)
			{
				if (isFirstArg)
				{
					argsString = argsString + RemoveNamespacePrefix(currArg);
					isFirstArg = false;
				}
				else
				{
					argsString = argsString + ", " + RemoveNamespacePrefix(currArg);
				}
			}
			return argsString + " )";
		}

		private static string RemoveNamespacePrefix(object obj)
		{
			if (obj == null) return "null";
			string objAsString = obj.ToString();
			// Types, and objects whose ToString returns just their type name, keep only the part
			// after the last dot. For example, typeof(System.String) becomes "String".
			if (obj is Type || obj.GetType().ToString() == objAsString)
			{
				return objAsString.Substring(objAsString.LastIndexOf('.') + 1);
			}
			return objAsString;
		}
	}
}

using System;
using System.Text.RegularExpressions;
using System.Text;

namespace Brimeto.IS.Base
{
	/// <summary>
	/// This class provides a valid filter based on a string with '*' for multiple
	/// characters and '?' for one character. No parse is done right now.
	/// This class is imutable.
	/// </summary>
	[Serializable]
	public class FileFilter
	{
		#region Members
		/// <summary>
		/// Accepts one or more characters, none of which is a path separator, colon, quote, angle
		/// bracket or pipe. '*' and '?' are allowed. An empty string does not match.
		/// </summary>
		private static Regex m_FilterRegex = new Regex (@"^([^/\\\:" + "\"<>\\|])+$");
		// matches one or more occurrence of any of the list
		private static Regex m_DisallowedRegex = new Regex(@"[/\\\:" + "\"<>\\|]+");
		private string m_Filter;

		/// <summary>
		/// These wildcard expansions also exclude '*' and '?', so a file name containing them can
		/// never match a wildcard position.
		/// </summary>
		private static string m_Asterisk = @"[^/\\\:" + "\"<>\\|\\*\\?]*";
		private static string m_Question = @"[^/\\\:" + "\"<>\\|\\*\\?]";
		#endregion

		/// <summary>
		/// Gets the default file filters
		/// </summary>
		public static FileFilterList DefaultFileFilters
		{
			// Separators between patterns are handled by FileFilterList. "?" matches exactly one
			// character, so "*.??o" needs a three-letter extension ending in "o".
			get { return new FileFilterList("*.org; *.tmt; *.dat; *.t01; *.??n; *.??g; *.??a; *.??o; *.??m; *.??d; *.zip; *.Z; *.tgz; *.orb; *.sp3"); }

		}
		#region public

		/// <summary>
		/// Removes unvalid characters from a String
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static string MakeCorrect(string s)
		{
			if (s == null)
				return null;
			// Only the listed disallowed characters are removed. An input made only of them
			// becomes empty, which Parse would reject.
			if (HasCorrectSyntax(s))
				return s;

			s = RemoveDisallowed(s);
			return s;
		}

		/// <summary>
		/// Removes unvalid characters from a String
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		private static string RemoveDisallowed(string s)
		{
			return m_DisallowedRegex.Replace(s, "");
		}

		/// <summary>
		/// Performs a simple Syntax check.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		public static bool HasCorrectSyntax(string s)
		{
			return (m_FilterRegex.Matches(s).Count > 0);
		}

		private FileFilter(string filter)
		{
			m_Filter = filter;
		}
		
		/// <summary>
		/// Filter that matches all files
		/// </summary>
		public static FileFilter ALL
		{
			get { return new FileFilter("*.*"); }
		}

		/// <summary>
		/// If string is of valid syntax, a FileFilter
		/// is returned, otherwise, null.
		/// </summary>
		/// <param name="s">String with FileFilter</param>
		/// <returns>FileFilter or null</returns>
		public static FileFilter Parse(string s)
		{
			// An empty or null string gives null instead of a filter. Callers must check for it.
			if (s == null || s == string.Empty)
				return null;

			if (HasCorrectSyntax(s))
				return new FileFilter(s);
			else
				return null;
		}

		/// <summary>
		/// --- support method ---
		/// Return a clone of this FileFilter.
		/// </summary>
		/// <returns></returns>
		public object Clone()
		{
			return new FileFilter(m_Filter);
		}

		/// <summary>
		/// Returns true, if a file with specified name matches this FileFilter.
		/// </summary>
		/// <param name="filename"></param>
		/// <returns></returns>
		public bool Matches(string filename)
		{
		    // Remove any Path information if theere is any
		    filename = filename.Substring(filename.LastIndexOf(@"\") + 1);

		    // The regex is rebuilt on every call and is case-sensitive, so "*.Z" and "*.z" match
		    // different files.
		    StringBuilder regexString = new StringBuilder("^");
		    for (int n = 0; n < m_Filter.Length; n++)
			{
				char c;
				switch (c = m_Filter[n])
				{
					case '*':
						regexString.Append(m_Asterisk);
						break;
					case '?':
						regexString.Append(m_Question);
						break;
					// These characters are escaped to match literally. Others such as '-' or '='
					// pass through unchanged, which is harmless outside a character class.
					case '#':
					case '$':
					case '(':
					case ')':
					case '+':
					case '.':
					case ':':
					case '@':
					case '[':
					case ']':
					case '^':
					case '{':
					case '}':
					case '~':
						regexString.Append(@"\");
						regexString.Append(c);
						break;
					default:
						regexString.Append(c);
						break;
				}
			}
			regexString.Append("$");
			string regex = regexString.ToString();
			Regex r = new Regex(regex);
			return (r.Matches(filename).Count > 0);
		}
		/// <summary>
		/// The string version of a FileFilter is the string it is
		/// parsed from.
		/// </summary>
		/// <returns></returns>
		public override string ToString()
		{
			return m_Filter;
		}
		/// <summary>
		/// Returns true, if obj is a FileFilter and its string version
		/// equals this FileFilter.
		/// </summary>
		/// <param name="obj"></param>
		/// <returns></returns>
		public override bool Equals(object obj)
		{
			if (obj == null)
				return false;
			if (!(obj is FileFilter))
				return false;
			FileFilter other = (FileFilter)obj;
			return other.m_Filter == m_Filter;
		}
		/// <summary>
		/// Hashcode of the object.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// This is based on the filter text, matching Equals.
			return m_Filter.GetHashCode();
		}
		#endregion
	}
}

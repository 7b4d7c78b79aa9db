// Stand-in under Mono on Linux for System.Management (WMI), whose Mono copy throws NotImplementedException:
// the object, class, collection and searcher types, answering from the machine through Win32Classes.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text.RegularExpressions;

namespace System.Management
{
	public class ManagementBaseObject : Component
	{
		internal Dictionary<string, object> m_Properties = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		/// <summary>
		/// WMI property names are case-insensitive; a property the class lacks throws.
		/// </summary>
		public object this[string propertyName]
		{
			// A missing property throws KeyNotFoundException here, where System.Management throws
			// ManagementException.
			get { return m_Properties[propertyName]; }
			set { m_Properties[propertyName] = value; }
		}
	}

	public class ManagementObject : ManagementBaseObject
	{
		internal string m_ClassName;

		public ManagementObject() { }

		public object InvokeMethod(string methodName, object[] args)
		{
			return Win32Classes.Invoke(this, methodName, args);
		}
	}

	public class ManagementClass : ManagementObject
	{
		public ManagementClass(string path)
		{
			// The path is taken as the bare class name, so a path with a namespace or server fails
			// at GetInstances here, though System.Management accepts it.
			m_ClassName = path;
		}

		public ManagementObjectCollection GetInstances()
		{
			return new ManagementObjectCollection(Win32Classes.Instances(m_ClassName));
		}
	}

	public class ManagementObjectSearcher : Component
	{
		string m_Query;

		public ManagementObjectSearcher(string queryString)
		{
			m_Query = queryString;
		}

		/// <summary>
		/// Answers "SELECT ... FROM class [WHERE (Property = value)]"; the value may be quoted, WQL's \\ stands for \,
		/// and strings compare case-insensitively as in WQL. All properties of the class are returned.
		/// </summary>
		public ManagementObjectCollection Get()
		{
			Match query = Regex.Match(m_Query, @"^\s*SELECT\s+.+?\s+FROM\s+(\w+)(?:\s+WHERE\s+\(?\s*(\w+)\s*=\s*(.*?)\s*\)?)?\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
			if (!query.Success)
				throw new NotSupportedException("Query not understood by the WMI stand-in: " + m_Query);
			List<ManagementObject> found = Win32Classes.Instances(query.Groups[1].Value);
			if (query.Groups[2].Success)
			{
				string value = query.Groups[3].Value;
				if (value.Length >= 2 && (value[0] == '\'' || value[0] == '"') && value[value.Length - 1] == value[0])
					value = value.Substring(1, value.Length - 2);
				value = Regex.Replace(value, @"\\(.)", "$1");
				string property = query.Groups[2].Value;
				found = found.FindAll(mo => mo[property] != null && string.Equals(mo[property].ToString(), value, StringComparison.OrdinalIgnoreCase));
			}
			return new ManagementObjectCollection(found);
		}
	}

	public class ManagementObjectCollection : ICollection, IEnumerable, IDisposable
	{
		List<ManagementObject> m_Objects;

		internal ManagementObjectCollection(List<ManagementObject> objects)
		{
			m_Objects = objects;
		}

		public int Count
		{
			get { return m_Objects.Count; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		public object SyncRoot
		{
			get { return this; }
		}

		public void CopyTo(Array array, int index)
		{
			((ICollection)m_Objects).CopyTo(array, index);
		}

		public ManagementObjectEnumerator GetEnumerator()
		{
			return new ManagementObjectEnumerator(m_Objects);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Dispose() { }

		public class ManagementObjectEnumerator : IEnumerator, IDisposable
		{
			List<ManagementObject> m_Objects;
			int m_Index = -1;

			internal ManagementObjectEnumerator(List<ManagementObject> objects)
			{
				m_Objects = objects;
			}

			public ManagementBaseObject Current
			{
				get { return m_Objects[m_Index]; }
			}

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				return ++m_Index < m_Objects.Count;
			}

			public void Reset()
			{
				m_Index = -1;
			}

			public void Dispose() { }
		}
	}
}

/*
 * Keeps a list of file-name filters that can be built from, and written back to, a single ";
 * "-separated string, and tests names against it. It also holds a serializable snapshot of a
 * file's properties. FileFilterList turns each piece of text into a FileFilter through
 * FileFilter.Parse, and ToString rebuilds the same text form. Read and Write use that text form to
 * store the list under the "FileFilters" property key. Matching, equality and cloning all work
 * through each stored FileFilter's own methods.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using Brimeto.IS.Base.Properties;

namespace Brimeto.IS.Base
{
    /// <summary>
    /// Represents a list of FileFilters.
    /// </summary>
    /// <remarks>
    /// Example strings:
    /// "*.asp"
    /// "*.asp; *.txt"
    /// "*.asp; *.txt; *.zip"
    /// "ASP: *.asp"
    /// "ASP: *.asp; TXT: *.txt"
    /// "ASP: *.asp; TXT: *.txt; Zip: *.zip"
    /// </remarks>
    [Serializable()]
    public class FileFilterList
    {
        /// <summary>
        /// Holds only FileFilter instances; the indexer and GetValues cast each item back to
        /// FileFilter.
        /// </summary>
        private ArrayList InnerList = new ArrayList();
        public FileFilterList()
        {
        }
        public FileFilterList( string[] filterStrings )
        {
            // A lone "*.*" becomes the shared FileFilter.ALL instead of being parsed, so an unset
            // or default setting yields one match-all filter.
            if( filterStrings.Length == 1 && filterStrings[ 0 ] == "*.*" )
            {
                InnerList.Add( FileFilter.ALL );
            }
            else
            {
                foreach( string s in filterStrings )
                {
                    // Entries that Parse rejects come back null and are dropped, so Count can be
                    // smaller than the number of input strings.
                    FileFilter ff = FileFilter.Parse( s );
                    if( ff != null )
                        InnerList.Add( ff );
                }
            }
        }
        /// <summary>
        /// Splits only on semicolon followed by a space, so "*.asp;*.txt" reaches Parse as one
        /// entry; empty pieces from "; ; " are skipped.
        /// </summary>
        public FileFilterList( string filters )
            : this( filters.Split( new string[] { "; " }, StringSplitOptions.RemoveEmptyEntries ) )
        {
        }
        #region General
        public IEnumerator GetEnumerator()
        {
            return InnerList.GetEnumerator();
        }
        public void Clear()
        {
            InnerList.Clear();
        }
        public int Count
        {
            get
            {
                return InnerList.Count;
            }
        }
        public int Add( FileFilter ff )
        {
            return InnerList.Add( ff );
        }
        public void Remove( FileFilter ff )
        {
            InnerList.Remove( ff );
        }
        public bool Contains( FileFilter ff )
        {
            return InnerList.Contains( ff );
        }
        public FileFilter this[ int i ]
        {
            get
            {
                return ( FileFilter )InnerList[ i ];
            }
            set
            {
                InnerList[ i ] = value;
            }
        }
        /// <summary>
        /// Returns a new array, so changing the array does not change the list.
        /// </summary>
        public FileFilter[] GetValues()
        {
            FileFilter[] values = new FileFilter[ InnerList.Count ];
            InnerList.CopyTo( 0, values, 0, InnerList.Count );
            return values;
        }
        /// <summary>
        /// A null or empty array is ignored.
        /// </summary>
        public void AddRange( FileFilter[] ffs )
        {
            if( ffs != null && ffs.Length > 0 )
                InnerList.AddRange( ffs );
        }
        /// <summary>
        /// Copies each filter through its own Clone, so the new list shares no FileFilter objects
        /// with this one.
        /// </summary>
        public object Clone()
        {
            FileFilterList newItem = new FileFilterList();
            foreach( FileFilter ff in InnerList )
            {
                newItem.Add( ( FileFilter )ff.Clone() );
            }
            return newItem;
        }
        #endregion General
        #region string encoding
        /// <summary>
        /// Joins with the same "; " separator that the string constructor splits on, so Write
        /// followed by Read gives back the same entries.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            for( int i = 0; i < InnerList.Count; i++ )
            {
                FileFilter ff = ( FileFilter )InnerList[ i ];
                sb.Append( ff.ToString() );
                if( i < ( InnerList.Count - 1 ) )
                    sb.Append( "; " );
            }
            return sb.ToString();
        }
        /// <summary>
        /// When the key has no "FileFilters" value, the default "*.*" produces a list holding
        /// FileFilter.ALL.
        /// </summary>
        public static FileFilterList Read( IPropertyKey key )
        {
            return new FileFilterList( ( string )key.Read( "FileFilters", "*.*" ) );
        }
        public void Write( IPropertyKey key )
        {
            key.Write( "FileFilters", this.ToString() );
        }
        #endregion string encoding
        #region Matching
        public override bool Equals( object obj )
        {
            if( obj == null )
                return false;
            if( !( obj is FileFilterList ) )
                return false;
            FileFilterList lhs = ( FileFilterList )obj;
            if( lhs.Count != this.Count )
                return false;
            // Order matters: [A, B] and [B, A] are not equal, even though they match the same
            // names.
            for( int i = 0; i < lhs.Count; i++ )
            {
                if( !lhs[ i ].Equals( this[ i ] ) )
                    return false;
            }
            return true;
        }
        /// <summary>
        /// Hash is built from the filters in order, matching Equals, so equal lists hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            // Seeding with the count and folding by 31 makes the hash depend on order; with two
            // filters hashing a and b the result is (2*31 + a)*31 + b.
            int hash = InnerList.Count;
            foreach( FileFilter filter in InnerList )
                hash = hash * 31 + filter.GetHashCode();
            return hash;
        }
        /// <summary>
        /// Returns true at the first filter that matches; an empty list matches nothing.
        /// </summary>
        public bool Matches( string fileName )
        {
            foreach( FileFilter ff in InnerList )
            {
                if( ff.Matches( fileName ) )
                    return true;
            }
            return false;
        }
        #endregion Matching
    }
    /// <summary>
    /// Copies a FileInfo's values into plain fields, so the object can be serialized and keeps the
    /// values from the moment it was built.
    /// </summary>
    [Serializable()]
    public class FileInfoSerializable : IComparable
    {
        private string m_Name;
        private string m_FullName;
        private string m_Extension;
        private string m_DirectoryName;
        private long m_Length;
        private DateTime m_CreationTime;
        private DateTime m_LastAccessTime;
        private DateTime m_LastWriteTime;
        private FileAttributes m_Attributes;

        public string Name { get { return m_Name; } }
        public string FullName { get { return m_FullName; } }
        public string Extension { get { return m_Extension; } }
        public string DirectoryName { get { return m_DirectoryName; } }
        public long Length { get { return m_Length; } }
        public DateTime CreationTime { get { return m_CreationTime; } }
        public DateTime LastAccessTime { get { return m_LastAccessTime; } }
        public DateTime LastWriteTime { get { return m_LastWriteTime; } }
        public FileAttributes Attributes { get { return m_Attributes; } }

        /// <summary>
        /// Reading fileInfo.Length throws when the file does not exist, so this needs an existing
        /// file.
        /// </summary>
        public FileInfoSerializable( FileInfo fileInfo )
        {
            m_Name = fileInfo.Name;
            m_FullName = fileInfo.FullName;
            m_Extension = fileInfo.Extension;
            m_DirectoryName = fileInfo.DirectoryName;
            m_Length = fileInfo.Length;
            m_CreationTime = fileInfo.CreationTime;
            m_LastAccessTime = fileInfo.LastAccessTime;
            m_LastWriteTime = fileInfo.LastWriteTime;
            m_Attributes = fileInfo.Attributes;
        }

        public override string ToString()
        {
            return m_FullName;
        }

        /// <summary>
        /// The argument must be a FileInfoSerializable. Only Name is compared, so files with the
        /// same name in different directories sort as equal.
        /// </summary>
        public int CompareTo( object obj )
        {
            FileInfoSerializable obj2 = ( FileInfoSerializable )obj;
            return Name.CompareTo( obj2.Name );
        }
    }
}

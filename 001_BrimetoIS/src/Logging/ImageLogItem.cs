/*
 * Stores a bitmap in a log item as a byte array field and turns it back into a Bitmap on each
 * read. The constructor registers the byte-array field, and the full constructor serializes the
 * given image with BinaryFormatter before storing it. Reading Image deserializes the stored bytes
 * through a binder that accepts only the Bitmap type name. The item writes to its own table and
 * has no primary key.
 */
using System;
using System.Data;
using System.Drawing;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;

using Brimeto.IS.Base;


namespace Brimeto.IS.Logging
{
	/// <summary>
	/// Provides a data structure for storing time stamp images.
	/// </summary>
	[Serializable]
	public class ImageLogItem : IdLogItem, ILogItem
	{
		#region attributes

		#region members

		public const string KEY_BITMAP = "Bitmap";
		#endregion members
		#endregion attributes
		#region accessors

		/// <summary>
		/// Each read deserializes the stored bytes again, so callers get a new Bitmap object every
		/// time. If the field holds null, the property returns null.
		/// </summary>
		public Bitmap Image { get { return ByteArray2Bitmap((byte[])(Fields[KEY_BITMAP].Value)); } }
		#endregion accessors
		#region methods
		/// <summary>
		/// Set the Image for a pending ImageLogItem object
		/// </summary>
		/// <param name="img">Byte array containing the bitmap</param>
		public void SetImage( byte[] img) { Fields[KEY_BITMAP].Value = img; }

		#endregion methods

		#region constructors

		/// <summary>
		/// Default constructor
		/// </summary>
		public ImageLogItem()
		{
			// The field starts as null, so an item with no image set returns a null Image.
			Fields.Add(KEY_BITMAP, new FieldDescriptor(KEY_BITMAP, null, FieldType.ByteArray));
		}
		
		/// <summary>
		/// Creates an image log item given source, group, time, resource and image
		/// </summary>
		public ImageLogItem(string source, string group, DateTime time, string resource, Bitmap image) : this()
			{
				Source = source;
				Group = group;
				EventTime = time;
				Resource = resource;
				// A null image is stored as null bytes, because Bitmap2ByteArray returns null for
				// it.
				SetImage(Bitmap2ByteArray(image));
			}
			
		/// <summary>
		/// Constructor using a datarow
		/// </summary>
		public ImageLogItem(DataRow dataRow) : this() { BaseLogItem.FillItemFromRowStrictly(this, dataRow); }

		/// <summary>
		/// Constructor used for deserialization
		/// </summary>
		public ImageLogItem(SerializationInfo info, StreamingContext context) : this() { SetObjectData(info, context); }
		#endregion constructors

		#region deserialization

		#region overrides of BaseLogItem
			
		public override int DeletePercentage { get { return 0; } }

		public override PrimaryKey PrimaryKey { get { return null; } }
		
		/// <summary>
		/// Image items are written to this table rather than to a history or text table.
		/// </summary>
		public override string TableName { get { return "Plots"; } }
		#endregion

		#endregion deserialization

		#region public methods		
		public override string ToString()
		{
			string s = "";
			s = s + "EventTime=" + this.EventTime;
			s = s + ", Source=" + Source;
			s = s + ", Group=" + Group;
			s = s + ", Resource=" + Resource;
			s += ", Is a Bitmap";
			return s;
		}

		#endregion methods

		#region private methods

		/// <summary>
		/// Serializes the whole Bitmap object graph into memory and returns the stream's contents
		/// as the value stored in the field.
		/// </summary>
		private byte[] Bitmap2ByteArray(Bitmap bitmap) {
			if (bitmap == null) return null;
			MemoryStream tmpStream = new MemoryStream();
			BinaryFormatter bf = new BinaryFormatter();
			bf.Serialize(tmpStream, bitmap);
			return tmpStream.ToArray();
		}

		private Bitmap ByteArray2Bitmap(byte[] byteArray) {
			if (byteArray == null) return null;
			MemoryStream tmpStream = new MemoryStream(byteArray);
			BinaryFormatter bf = new BinaryFormatter();
			// Any type name in the stream other than Bitmap's full name makes BindToType throw a
			// SerializationException, so reading the Image fails instead of producing another
			// type.
			bf.Binder = new BitmapOnlyBinder();
			tmpStream.Seek(0, SeekOrigin.Begin);
			Bitmap bitmap = (Bitmap)bf.Deserialize(tmpStream);
			return bitmap;
		}

		/// <summary>
		/// Restricts deserialization of stored image data to bitmaps.
		/// </summary>
		private sealed class BitmapOnlyBinder : SerializationBinder {
			public override Type BindToType(string assemblyName, string typeName) {
				if (typeName == typeof(Bitmap).FullName) return typeof(Bitmap);
				throw new SerializationException("Unexpected type in image data: " + typeName);
			}
		}
		#endregion private methods

		#region overrides of BaseLogItem

		#region accessors
		/// <summary>
		/// Uses the item's Resource string as its short description.
		/// </summary>
		public override string ShortDescription { get { return Resource; } }

		public override string LongDescription { get { return this.ToString(); } }

		public override int DefaultLifetime { get { return -1; } }
		#endregion accessors
		#region methods
		public override void FillDataRow( DataRow row) { BaseLogItem.FillRowFromItemStrictly(row, this); }
		#endregion methods

		#endregion overrides of BaseLogItem
	}
}

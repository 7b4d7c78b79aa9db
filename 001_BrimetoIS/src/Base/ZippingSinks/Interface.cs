/*
 * Signature of the ByteCounter events: the uncompressed byte count and the compressed size for one
 * message.
 */
namespace Brimeto.IS.Base.ZippingSinks
{
	public delegate void CounterCallback(long count, long zipped);
}

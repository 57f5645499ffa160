using System;

namespace LansaNix.Binding
{
    /**
    * Handles serialization/deserialization of a sequence of data.
    */
    internal struct Sequence
    {
        public void Begin(LansaNix.Mobile.Binding.ValueType type, long count, BlobWriter blob)
        {
            SizeOffset = blob.WriteRaw((ulong)type);
            blob.WriteRaw(0ul);
            blob.WriteRaw((ulong)count);
        }

        /// <summary>
        /// Call only after Begin on the same blob; it writes, at the SizeOffset that Begin stored, the
        /// byte count from there to the blob's end.
        /// </summary>
        public void Finish(BlobWriter blob)
        {
            long size = blob.GetBytesCount() - SizeOffset;
            blob.WriteAt((ulong)size, SizeOffset);
        }

        private long SizeOffset;
    }
}

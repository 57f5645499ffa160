using System;

namespace LansaNix.Binding
{
    /**
    * Handles serialization/deserialization of a sequence of data.
    */
    internal struct Sequence
    {
        public void Begin(LansaNix.Mobile.Binding.ValueType type, long size, BlobWriter blob)
        {
            Size = blob.WriteRaw((ulong)type);
            blob.WriteRaw(0ul);
            blob.WriteRaw((ulong)size);
        }

        /// <summary>
        /// Call only after Begin on the same blob; it writes a value computed from the current byte
        /// count minus the Size that Begin stored.
        /// </summary>
        public void Finish(BlobWriter blob)
        {
            long position = blob.GetBytesCount() - Size;
            blob.WriteAt((ulong)position, Size);
        }

        private long Size;
    }
}

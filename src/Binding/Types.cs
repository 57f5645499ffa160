/*
 * Declares native callback delegate shapes and two structs that pair a Type with its name or with
 * an Importer reader delegate.
 */
using System;

namespace LansaNix.Binding
{
  internal delegate void ManagedCallback(
    IntPtr data, double id);
  internal delegate void ManagedCallbackAOT(uint binderId,
          int callbackId,
          IntPtr data,
          double id);
  internal struct UserDefinedType
  {
    internal String TypeName;
    internal Type Type;
  }
  internal struct UserDefinedTypeReader
  {
    internal Importer.ReadDelegate Reader;
    internal Type RealType;
  }
}

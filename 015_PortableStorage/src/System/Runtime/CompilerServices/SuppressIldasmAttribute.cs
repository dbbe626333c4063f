/*
 * The attribute's constructor calls KZTZd1ZH9k2bqlPALQ.bGAqg0qYmoBrE8E0OF.GXpUUM3dWe and then
 * InitializationHelper.Initialize, so creating the attribute also runs InitializationHelper's
 * static constructor.
 */
using System;
using PortableStorage.Reserved;

namespace System.Runtime.CompilerServices
{
  public sealed class SuppressIldasmAttribute : Attribute
  {
    private static SuppressIldasmAttribute instance;
    public SuppressIldasmAttribute()
    {
      KZTZd1ZH9k2bqlPALQ.bGAqg0qYmoBrE8E0OF.GXpUUM3dWe();
      InitializationHelper.Initialize();
    }

    internal static bool IsInstanceMissing()
    {
      return instance == null;
    }

    internal static SuppressIldasmAttribute GetInstance()
    {
      return instance;
    }
  }
}

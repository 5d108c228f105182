/*
 * An engine component holding a byte array that only SetData replaces.
 */
using UnityEngine;

namespace Timberborn.AssetSystem
{
  public class BinaryData : MonoBehaviour
  {
    public byte[] Data { get; private set; }

    public void SetData(byte[] data) => Data = data;
  }
}

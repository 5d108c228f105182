// Stand-in for the engine's UnityEngine.AnimationCurve and Keyframe: a curve as its keys, each a
// time, a value and the tangents in and out of it. The curve hands out and takes copies of its keys.
namespace UnityEngine
{
  public class AnimationCurve
  {
    private Keyframe[] _keys;

    public AnimationCurve(params Keyframe[] keys)
    {
      this.keys = keys;
    }

    public Keyframe[] keys
    {
      get => (Keyframe[]) _keys.Clone();
      set => _keys = (Keyframe[]) value.Clone();
    }
  }

  public struct Keyframe
  {
    public Keyframe(float time, float value, float inTangent, float outTangent)
    {
      this.time = time;
      this.value = value;
      this.inTangent = inTangent;
      this.outTangent = outTangent;
    }

    public float time { get; set; }

    public float value { get; set; }

    public float inTangent { get; set; }

    public float outTangent { get; set; }
  }
}

// Stand-in for Unity's cameras, renderers, textures and Random. Nothing is drawn: a camera keeps
// its clip plane, a material its texture.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float nearClipPlane = 0.3f;
	}

	/// <summary>Blank placeholder art.</summary>
	public class Texture : Object
	{
	}

	public class Material
	{
		public Texture mainTexture;
	}

	/// <summary>Each renderer has a material of its own.</summary>
	public class MeshRenderer : Component
	{
		Material own;

		public Material material {
			get {
				if (own == null) own = new Material();
				return own;
			}
		}
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();

		public static float Range(float min, float max) {
			return min + (float)random.NextDouble() * (max - min);
		}
	}
}

// Stand-in for the Standard Assets image-effect base class (PostEffectsBase) that the game's blur derives from.
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class PostEffectsBase : MonoBehaviour
{
	protected bool is_supported = true;

	protected virtual bool check_resources()
	{
		Debug.LogWarning("check_resources () for " + ToString() + " should be overwritten.");
		return is_supported;
	}

	protected void Start()
	{
		check_resources();
	}

	protected Material check_shader_and_create_material(Shader shader, Material material)
	{
		if (shader == null)
		{
			Debug.Log("Missing shader in " + ToString());
			enabled = false;
			return null;
		}
		if (material != null && material.shader == shader) { return material; }
		return new Material(shader);
	}

	/// <summary>
	/// Ignores need_depth and always succeeds. The Standard Assets version checks platform
	/// image-effect and depth support.
	/// </summary>
	protected bool check_support(bool need_depth)
	{
		is_supported = true;
		return is_supported;
	}

	protected void report_auto_disable()
	{
		Debug.LogWarning("The image effect " + ToString() + " has been disabled as it's not supported on the current platform.");
	}
}

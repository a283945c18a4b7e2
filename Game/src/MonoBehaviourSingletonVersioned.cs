using UnityEngine;

/// <summary>
/// Each subclass names its own save key and version. load writes the version under that key plus
/// "::Version", and overrides such as PlayerManager's call it first.
/// </summary>
public abstract class MonoBehaviourSingletonVersioned<T> : MonoBehaviourSingleton<T> where T : MonoBehaviour
{
	#region Variables and Properties

	public abstract int SystemVersion { get; }

	protected abstract string SystemSaveKey { get; }

	#endregion

	#region Save

	public virtual void load()
	{
		SaveSystem.set_int(SystemSaveKey + "::Version", SystemVersion);
	}

	#endregion
}

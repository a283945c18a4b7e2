/// <summary>
/// Creates one T on the first read of Instance and returns that same object afterwards.
/// </summary>
public class Singleton<T> where T : class, new()
{
	#region Variables and Properties

	private static T s_instance = null;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new T();
			}

			return s_instance;
		}
	}

	#endregion
}

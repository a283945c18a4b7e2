public static class AdvisorGachaSale
{
	public static double SecondsRemaining
	{
		get { throw new System.NotImplementedException(); }
	}

	public static double get_max_percent_off()
	{
		throw new System.NotImplementedException();
	}
}

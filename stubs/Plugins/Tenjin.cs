// Stand-in for the Tenjin attribution SDK (not on this machine): one shared instance whose Connect
// only logs.
public class Tenjin
{
	private static Tenjin instance;

	private readonly string apiKey;

	private Tenjin(string apiKey)
	{
		this.apiKey = apiKey;
	}

	public static Tenjin getInstance(string apiKey)
	{
		if (instance == null) instance = new Tenjin(apiKey);
		return instance;
	}

	public void Connect()
	{
		UnityEngine.Debug.Log("Tenjin: connect (" + apiKey + ")");
	}
}

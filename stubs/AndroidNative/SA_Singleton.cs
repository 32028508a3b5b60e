// Stands in for the Android Native plugin's SA_Singleton: one instance of each service manager per run.
public abstract class SA_Singleton<T> where T : SA_Singleton<T>, new()
{
	static T instance_;

	public static T instance { get { return instance_ ??= new T(); } }
}

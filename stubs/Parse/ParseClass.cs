// Stand-in for the Parse client and its server: a class of users kept in memory for the run.
using System.Collections;
using System.Collections.Generic;

public class ParseClass
{
	internal class User
	{
		public string password;
		public Hashtable fields = new Hashtable();
	}

	internal static readonly Dictionary<string, User> s_users = new Dictionary<string, User>();

	public static readonly ParseClass users = new ParseClass();

	public ParseInstance New()
	{
		return new ParseInstance(null);
	}

	// Fails (error set) on an unknown user or a wrong password; otherwise json holds the user's fields.
	public static ParseInstance Authenticate(string username, string password)
	{
		ParseInstance instance = new ParseInstance(username);
		User user;
		if (username == null || !s_users.TryGetValue(username, out user))
			instance.Fail("unknown user");
		else if (user.password != password)
			instance.Fail("wrong password");
		else
			instance.Succeed(user);
		return instance;
	}

	// Test hook: forgets every user.
	public static void ResetServer()
	{
		s_users.Clear();
	}
}

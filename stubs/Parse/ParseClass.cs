// Stand-in for the Parse client and its server: a class of users kept in users.json in the server folder, read at first use and written at each change.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class ParseClass
{
	internal class User
	{
		public string password;
		public Hashtable fields = new Hashtable();
	}

	const string FILE_NAME = "users.json";

	static Dictionary<string, User> s_users;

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
		if (username == null || !Users.TryGetValue(username, out user))
			instance.Fail("unknown user");
		else if (user.password != password)
			instance.Fail("wrong password");
		else
			instance.Succeed(user);
		return instance;
	}

	// Test hook: forgets what was read, so the next use reads the file of the current data folder.
	public static void ResetServer()
	{
		s_users = null;
	}

	static string FilePath
	{
		get { return Path.Combine(Application.DataFolder("server"), FILE_NAME); }
	}

	// {"name":{"password":"...","fields":{...}}}
	internal static Dictionary<string, User> Users
	{
		get
		{
			if (s_users != null)
				return s_users;
			s_users = new Dictionary<string, User>();
			if (!File.Exists(FilePath))
				return s_users;
			Dictionary<string, object> json = MiniJSON.Json.Deserialize(File.ReadAllText(FilePath)) as Dictionary<string, object>;
			foreach (KeyValuePair<string, object> entry in json)
			{
				Dictionary<string, object> record = (Dictionary<string, object>)entry.Value;
				User user = new User();
				user.password = record["password"] as string;
				user.fields = new Hashtable((Dictionary<string, object>)record["fields"]);
				s_users[entry.Key] = user;
			}
			return s_users;
		}
	}

	internal static void Write()
	{
		Dictionary<string, object> json = new Dictionary<string, object>();
		foreach (KeyValuePair<string, User> entry in Users)
			json[entry.Key] = new Dictionary<string, object> { { "password", entry.Value.password }, { "fields", entry.Value.fields } };
		File.WriteAllText(FilePath, MiniJSON.Json.Serialize(json));
	}
}

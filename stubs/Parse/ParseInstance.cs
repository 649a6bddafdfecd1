// Stand-in for the Parse client's object request: fields to send, and the answer (isDone, error, json).
using System.Collections;

public class ParseInstance
{
	string m_username;
	readonly Hashtable m_pending = new Hashtable();

	public bool isDone;
	public string error;
	public Hashtable json;

	internal ParseInstance(string username)
	{
		m_username = username;
	}

	public void Set(string key, object value)
	{
		m_pending[key] = value;
	}

	// Adds a user from the set "username" and "password"; the other fields are stored with it.
	public void Create()
	{
		string name = m_pending["username"] as string;
		if (name == null)
		{
			Fail("username missing");
			return;
		}
		if (ParseClass.Users.ContainsKey(name))
		{
			Fail("username taken");
			return;
		}
		ParseClass.User user = new ParseClass.User();
		user.password = m_pending["password"] as string;
		ParseClass.Users[name] = user;
		m_username = name;
		Store(user);
	}

	// Stores the set fields into this user's record.
	public void Update()
	{
		ParseClass.User user;
		if (m_username == null || !ParseClass.Users.TryGetValue(m_username, out user))
		{
			Fail("no such user");
			return;
		}
		Store(user);
	}

	void Store(ParseClass.User user)
	{
		foreach (DictionaryEntry entry in m_pending)
		{
			if ((string)entry.Key != "username" && (string)entry.Key != "password")
				user.fields[entry.Key] = entry.Value;
		}
		m_pending.Clear();
		ParseClass.Write();
		Succeed(user);
	}

	internal void Fail(string message)
	{
		isDone = true;
		error = message;
	}

	internal void Succeed(ParseClass.User user)
	{
		isDone = true;
		error = null;
		json = new Hashtable(user.fields);
	}
}

// Stand-in for the Facebook SDK and its servers: the signed-in player, friends, scores, pictures, app requests and feed posts come from facebook.json in the server folder; deleted requests and posted scores are written back to it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Facebook
{
	public class FBUser
	{
		public string id;
		public string name;
		public int score;
		public bool picture;
	}

	public class FBRequest
	{
		public string id;
		public string fromId;
		public string fromName;
		public string data;
	}

	/// <summary>
	/// facebook.json: {"me":{"id","name","score","picture"},"friends":[same],"requests":[{"id","fromId","fromName","data"}]}
	/// </summary>
	public static class FB
	{
		public const string FILE_NAME = "facebook.json";

		private static bool m_isLoaded;
		private static FBUser m_me;
		private static List<FBUser> m_friends = new List<FBUser>();
		private static List<FBRequest> m_requests = new List<FBRequest>();
		private static Dictionary<string, Texture> m_pictures = new Dictionary<string, Texture>();

		public static bool IsLoggedIn { get; private set; }
		public static List<string> SentRequests { get; private set; } = new List<string>();
		public static List<string> Posts { get; private set; } = new List<string>();

		public static string DataPath
		{
			get { return System.IO.Path.Combine(Application.DataFolder("server"), FILE_NAME); }
		}

		public static string UserId { get { return IsLoggedIn ? m_me.id : string.Empty; } }
		public static string UserName { get { return IsLoggedIn ? m_me.name : string.Empty; } }
		public static int Score { get { return IsLoggedIn ? m_me.score : 0; } }

		public static List<FBUser> Friends { get { return IsLoggedIn ? m_friends : new List<FBUser>(); } }
		public static List<FBRequest> Requests { get { return IsLoggedIn ? m_requests : new List<FBRequest>(); } }

		/// <summary>Signs in as the file's "me"; without the file (or a "me" in it) sign-in fails.</summary>
		public static void Login(Action<bool> callback)
		{
			// Here the result is known at once and the callback runs inside this call with no
			// login dialog, whereas the real SDK answers later, after the user signs in.
			IsLoggedIn = Load() && m_me != null;
			Debug.Log(IsLoggedIn ? "Facebook login: " + m_me.name : "Facebook login failed");
			if(callback != null)
				callback(IsLoggedIn);
		}

		public static void PostScore(int score)
		{
			if(IsLoggedIn)
			{
				m_me.score = score;
				Save();
			}
		}

		public static bool AppRequest(string message)
		{
			if(!IsLoggedIn)
				return false;
			// No friend is asked here: the message is only recorded and true comes back at once,
			// while the real SDK reports its result through a callback.
			SentRequests.Add(message);
			Debug.Log("AppRequest: " + message);
			return true;
		}

		public static bool DeleteRequest(string id)
		{
			if(!IsLoggedIn || m_requests.RemoveAll(r => r.id == id) == 0)
				return false;
			Save();
			return true;
		}

		public static bool Feed(string text)
		{
			if(!IsLoggedIn)
				return false;
			// Nothing is posted anywhere: the text is only kept in Posts.
			Posts.Add(text);
			Debug.Log("Feed: " + text);
			return true;
		}

		/// <summary>The picture of the player or a friend whose entry has "picture": true, else null.</summary>
		public static Texture GetPicture(string id)
		{
			if(!IsLoggedIn || string.IsNullOrEmpty(id))
				return null;
			FBUser user = (m_me.id == id) ? m_me : m_friends.Find(f => f.id == id);
			if(user == null || !user.picture)
				return null;
			Texture texture;
			if(!m_pictures.TryGetValue(id, out texture))
			{
				texture = Resources.Load("FacebookPicture/" + id) as Texture;
				m_pictures[id] = texture;
			}
			return texture;
		}

		/// <summary>Test hook: logged out, everything read from the file dropped.</summary>
		public static void Reset()
		{
			IsLoggedIn = false;
			m_isLoaded = false;
			m_me = null;
			m_friends = new List<FBUser>();
			m_requests = new List<FBRequest>();
			m_pictures.Clear();
			SentRequests = new List<string>();
			Posts = new List<string>();
		}

		private static bool Load()
		{
			if(m_isLoaded)
				return true;
			if(!System.IO.File.Exists(DataPath))
				return false;

			Dictionary<string, object> json = MiniJSON.Json.Deserialize(System.IO.File.ReadAllText(DataPath)) as Dictionary<string, object>;
			if(json == null)
				return false;

			m_me = ReadUser(Get(json, "me") as Dictionary<string, object>);
			m_friends = new List<FBUser>();
			List<object> friends = Get(json, "friends") as List<object>;
			if(friends != null)
			{
				foreach(object item in friends)
				{
					FBUser friend = ReadUser(item as Dictionary<string, object>);
					if(friend != null)
						m_friends.Add(friend);
				}
			}
			m_requests = new List<FBRequest>();
			List<object> requests = Get(json, "requests") as List<object>;
			if(requests != null)
			{
				foreach(object item in requests)
				{
					Dictionary<string, object> r = item as Dictionary<string, object>;
					if(r == null)
						continue;
					FBRequest request = new FBRequest();
					request.id = Convert.ToString(Get(r, "id"));
					request.fromId = Convert.ToString(Get(r, "fromId"));
					request.fromName = Convert.ToString(Get(r, "fromName"));
					request.data = Convert.ToString(Get(r, "data"));
					m_requests.Add(request);
				}
			}
			m_isLoaded = true;
			return true;
		}

		private static void Save()
		{
			Dictionary<string, object> json = new Dictionary<string, object>();
			json["me"] = WriteUser(m_me);
			json["friends"] = m_friends.ConvertAll(WriteUser);
			json["requests"] = m_requests.ConvertAll(r => new Dictionary<string, object> { { "id", r.id }, { "fromId", r.fromId }, { "fromName", r.fromName }, { "data", r.data } });
			System.IO.File.WriteAllText(DataPath, MiniJSON.Json.Serialize(json));
		}

		private static Dictionary<string, object> WriteUser(FBUser user)
		{
			return new Dictionary<string, object> { { "id", user.id }, { "name", user.name }, { "score", user.score }, { "picture", user.picture } };
		}

		private static FBUser ReadUser(Dictionary<string, object> d)
		{
			if(d == null || Get(d, "id") == null)
				return null;
			FBUser user = new FBUser();
			user.id = Convert.ToString(Get(d, "id"));
			user.name = Convert.ToString(Get(d, "name"));
			user.score = Convert.ToInt32(Get(d, "score") ?? 0);
			user.picture = Get(d, "picture") is bool && (bool)Get(d, "picture");
			return user;
		}

		private static object Get(Dictionary<string, object> d, string key)
		{
			object value;
			return d.TryGetValue(key, out value) ? value : null;
		}
	}
}

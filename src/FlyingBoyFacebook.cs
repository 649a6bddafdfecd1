using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using Facebook;

/// <summary>
/// The game's Facebook wrapper: login, the friends' weekly ranking, gift requests, invites and feed
/// posts.
/// </summary>
public class FlyingBoyFacebook
{
    public enum ERquestType
    {
        Cloth,
    }

    public class FriendOne
    {
        public string id;
        public string name;
        public int score;
    }

    public class FacebookRequest
    {
        public ERquestType type;
        public string friendName;
        public string friendId;
        public string requestId;
    }

    // The game's own page, opened whether or not the player is signed in.
    private const string FACEBOOK_PAGE_URL = "https://www.facebook.com/pages/example-game";

    private static FlyingBoyFacebook m_instance = null;

    public static FlyingBoyFacebook Instance
    {
        get
        {
            if(m_instance == null)
            {
                m_instance = new FlyingBoyFacebook();
            }
            return m_instance;
        }
    }

    private List<FacebookRequest> m_requestList = new List<FacebookRequest>();
    private int m_iRequestCloth;

    public bool IsSessionValid()
    {
        return FB.IsLoggedIn;
    }

    public string GetMyFacebookId()
    {
        return FB.IsLoggedIn ? FB.UserId : string.Empty;
    }

    public void Login()
    {
        if(IsSessionValid() == false)
        {
            FB.Login(OnLogin);
        }
    }

    private void OnLogin(bool isSuccess)
    {
        if(isSuccess)
        {
            // GameData reloads the save file named after the Facebook id.
            GameData.Instance.LoginSuccess();
            UpdateFacebookRequests();
        }
    }

    public void InviteFriend()
    {
        if(FB.AppRequest("Come and fly higher than me!") == false)
        {
            return;
        }

        // The coin reward comes at most once per INVITE_REQUEST_DURATION_TIME.
        if(GameData.Instance.IsAvailableInviteRequest)
        {
            GameData.Instance.ResetInviteFriendRequestTime();
            GameData.Instance.InviteFriendReward();
        }
    }

    public void OpenFacebookPage()
    {
        Application.OpenURL(FACEBOOK_PAGE_URL);
    }

    /// <summary>
    /// Friends and the player, best score first; on a tie the friend stays ahead, so only beating a
    /// score changes the rank. Empty without a session.
    /// </summary>
    public List<FriendOne> GetFriendList()
    {
        List<FriendOne> list = new List<FriendOne>();
        if(IsSessionValid() == false)
        {
            return list;
        }

        foreach(FBUser friend in FB.Friends)
        {
            list.Add(new FriendOne { id = friend.id, name = friend.name, score = friend.score });
        }
        list.Add(new FriendOne { id = FB.UserId, name = FB.UserName, score = FB.Score });

        // OrderByDescending is stable, keeping the player behind friends with the same score.
        return list.OrderByDescending(item => item.score).ToList();
    }

    /// <summary>
    /// 1-based place in GetFriendList; "me" is the player. int.MaxValue when absent.
    /// </summary>
    public int GetRank(string id)
    {
        List<FriendOne> list = GetFriendList();
        for(int i = 0; i < list.Count; ++i)
        {
            if(list[i].id == id || (id == "me" && IsMe(list[i].id)))
            {
                return i + 1;
            }
        }
        return int.MaxValue;
    }

    public bool IsMe(string id)
    {
        return id == "me" || (IsSessionValid() && id == FB.UserId);
    }

    /// <summary>
    /// The score kept on the server is the player's best; a lower round leaves it.
    /// </summary>
    public void UploadFacebookScore(int score)
    {
        if(IsSessionValid() && score > FB.Score)
        {
            FB.PostScore(score);
        }
    }

    public void ShareScore(int score)
    {
        FB.Feed(string.Format("I flew {0}m high!", score));
    }

    public void ShareChangeRank()
    {
        // The rival is the friend listed right after the player, as the rank-change panel shows.
        List<FriendOne> list = GetFriendList();
        int rank = GetRank("me");
        if(rank < list.Count)
        {
            FB.Feed(string.Format("I flew {0}m and passed {1} ({2}m)!", list[rank - 1].score, list[rank].name, list[rank].score));
        }
    }

    public void ShareWinner()
    {
        int rank = GetRank("me");
        if(rank <= 3)
        {
            FB.Feed(string.Format("I am No.{0} among my friends this week with {1}m!", rank, FB.Score));
        }
    }

    /// <summary>
    /// Rebuilds the request list from the server; requests of unknown kinds are left out.
    /// </summary>
    public void UpdateFacebookRequests()
    {
        m_requestList.Clear();
        foreach(FBRequest request in FB.Requests)
        {
            ERquestType type;
            if(System.Enum.TryParse(request.data, out type) && System.Enum.IsDefined(typeof(ERquestType), type))
            {
                m_requestList.Add(new FacebookRequest { type = type, friendName = request.fromName, friendId = request.fromId, requestId = request.id });
            }
        }
    }

    public int RequestMessageCount
    {
        get { return m_requestList.Count; }
    }

    public List<FacebookRequest> GetRequestList()
    {
        return m_requestList;
    }

    /// <summary>
    /// Accepting a Cloth gift adds one cloth for HeartManager to take; an unknown id does nothing.
    /// </summary>
    public void DeleteRequest(ERquestType type, string requestId)
    {
        FacebookRequest request = m_requestList.Find(item => item.requestId == requestId);
        if(request == null)
        {
            return;
        }

        m_requestList.Remove(request);
        FB.DeleteRequest(requestId);

        if(type == ERquestType.Cloth)
        {
            ++m_iRequestCloth;
        }
    }

    public int RequestCloth
    {
        get { return m_iRequestCloth; }
    }

    public void ResetRequestCloth()
    {
        m_iRequestCloth = 0;
    }

    public Texture GetFriendPhoto(string id)
    {
        return FB.GetPicture(id == "me" ? GetMyFacebookId() : id);
    }

    public Texture GetDefaultPhoto()
    {
        return Resources.Load("DefaultPhoto") as Texture;
    }
}

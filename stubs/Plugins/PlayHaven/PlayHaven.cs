// Stand-in for the PlayHaven ad service: PlayHavenManager (the session and its events) and
// PlayHavenContentRequester (asks for the ad of a placement). No ad is shown: a request prints
// "[ad] request PLACEMENT" and ends at once in a dismissal raised through the manager's
// OnDismissContent.
using UnityEngine;

namespace PlayHaven
{
	public delegate void ErrorHandler(int requestId, Error error);
	public delegate void DismissHandler(int requestId, DismissType dismissType);

	public enum DismissType { Unknown, CloseButton, ContentUnit, NoContent }

	public class Error
	{
	}
}

public class PlayHavenManager : MonoBehaviour
{
	public delegate void CancelRequestHandler(int hashCode);

	public PlayHaven.ErrorHandler OnErrorOpenRequest;
	public PlayHaven.ErrorHandler OnErrorMetadataRequest;
	public PlayHaven.ErrorHandler OnErrorContentRequest;
	public CancelRequestHandler OnErrorCancelRequest;
	public PlayHaven.DismissHandler OnDismissContent;

	static int nextRequestId = 1;

	/// <summary>Opens the ad session.</summary>
	public int OpenNotification()
	{
		int id = nextRequestId++;
		Engine.Report("[ad] open");
		return id;
	}

	/// <summary>Requests the ad of a placement; it is dismissed at once.</summary>
	public int ContentRequest(string placement)
	{
		int id = nextRequestId++;
		Engine.Report("[ad] request " + placement);
		if (OnDismissContent != null)
			OnDismissContent(id, PlayHaven.DismissType.CloseButton);
		return id;
	}

	/// <summary>The manager of the current scene, if any.</summary>
	public static PlayHavenManager instance
	{
		get { return (PlayHavenManager)FindObjectOfType(typeof(PlayHavenManager)); }
	}
}

public class PlayHavenContentRequester : MonoBehaviour
{
	public string placement = string.Empty;

	/// <summary>Asks for the placement's ad; without a manager in the scene the request is only printed.</summary>
	public void Request()
	{
		PlayHavenManager manager = PlayHavenManager.instance;
		if (manager != null)
			manager.ContentRequest(placement);
		else
			Engine.Report("[ad] request " + placement);
	}
}

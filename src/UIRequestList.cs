/*
 * Shows the pending SZ3Facebook requests as a list, redrawing it when either requests or friends
 * refresh, and can accept every request at once.
 */
using UnityEngine;

public class UIRequestList : UIList<SZ3FacebookRequest>
{
	private void Start()
	{
		Initialize(SZ3Facebook.facebookRequests);
		SZ3Facebook.onRequestsRefreshed += Refresh;
		SZ3Facebook.onFriendsRefreshed += Refresh;
	}

	private void OnDestroy()
	{
		SZ3Facebook.onRequestsRefreshed -= Refresh;
		SZ3Facebook.onFriendsRefreshed -= Refresh;
	}

	public void AcceptAll()
	{
		SZ3Facebook.AcceptAllRequests();
	}
}

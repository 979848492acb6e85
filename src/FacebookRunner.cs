/*
 * Adds invitation rewards to the Facebook login flow. Invite merges the IDs a request was sent to
 * into a comma-separated list stored under INVITATION_SENT in PlayerPrefs. After each login, cloud
 * state is loaded first. Then any pending ID that now appears in the friend list earns one cup,
 * once per friend, and is removed from the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class FacebookRunner : FacebookCore
{

    private List<string> facebookIDToCheck;
    private string[] friendList;
    private List<string> removeList;

    protected override void Awake()
    {
        base.Awake();
        removeList = new List<string>();
    }

    protected override void OnLoggedIn(OnFacebookLoggedIn callback)
    {
        // The cloud progress comes back before the caller's callback, which may save to the cloud.
        Keys.LoadCloudState();
        base.OnLoggedIn(callback);

        // When no invitation is stored, nothing is pending, so the friend list is never fetched.
        string currentValue = PlayerPrefs.GetString("INVITATION_SENT", string.Empty);
        if (currentValue == string.Empty)
            return;

        string[] split = currentValue.Split(',');
        if (split != null)
        {
            facebookIDToCheck = new List<string>(split);
        }

        friendList = GetFriendIDList();


        CheckFriendInvites();
    }

    private void CheckFriendInvites()
    {
        if (facebookIDToCheck != null && friendList != null && friendList.Length > 0 && facebookIDToCheck.Count > 0)
        {
            removeList.Clear();

            for (int i = 0; i < friendList.Length; i++)
            {
                // The INVITED_ flag stored through Keys marks a friend who has already been
                // rewarded, so the cup is granted at most once per friend even if the ID comes
                // back into the pending list.
                if (Keys.GetInt("INVITED_" + friendList[i], 0) == 1)
                    continue;

                if (facebookIDToCheck.Contains(friendList[i]))
                {
                    Keys.SetInt("INVITED_" + friendList[i], 1);
                    GlobalData.AwardCups(1);

                    removeList.Add(friendList[i]);

                    mobileIntegration.trackEvent("Trofeos Recibidos", "Social Invitar", "TrofeosRecibidos-Social-InvitarAmigos", 1);
                }
            }

            if (removeList.Count > 0)
            {
                // Rewarded IDs are removed after the loop, not inside it. The rest of the list is
                // then written back, or cleared when empty, so unmatched invites are checked again
                // at the next login.
                facebookIDToCheck.RemoveAll(item => removeList.Contains(item));
            }

            if (facebookIDToCheck.Count == 0)
            {

                PlayerPrefs.SetString("INVITATION_SENT", string.Empty);
            }
            else
            {
                PlayerPrefs.SetString("INVITATION_SENT", string.Join(",", facebookIDToCheck.ToArray()));
            }

        }
    }

    public void Invite()
    {
        FacebookCore.instance.AppRequestPopup("Soccer Runner", LocaleManager.getLiteral("check_this_game"), "Invite message", 100, null, delegate(FBResult result)
        {
            if (result == null)
                return;

            bool parsed = false;
            // The dialog result is JSON. A null result, a parse failure or a cancelled dialog ends
            // the callback with nothing saved.
            Dictionary<string, object> decodedResult = (Dictionary<string, object>)fastJSON.JsonParser.JsonDecode(result.Text, ref parsed);
            if (!parsed)
                return;

            if (decodedResult.ContainsKey("cancelled"))
                return;

            // Only a sent request with recipients is recorded. New IDs are added to the stored
            // list without duplicates, or become the list when none is stored.
            if (decodedResult.ContainsKey("request") && decodedResult.ContainsKey("to"))
            {
                string pending = String.Empty;
                ArrayList ids = (ArrayList)decodedResult["to"];
                if (ids != null)
                {
                    pending = PlayerPrefs.GetString("INVITATION_SENT", string.Empty);
                    if (pending != string.Empty)
                    {
                        string[] split = pending.Split(',');
                        List<string> pendingList = new List<string>(split);
                        if (pendingList != null)
                        {
                            for (int i = 0; i < ids.Count; i++)
                            {
                                if (!pendingList.Contains((string)ids[i]))
                                    pendingList.Add((string)ids[i]);
                            }

                            if (pendingList.Count > 0)
                                pending = string.Join(",", pendingList.ToArray());
                        }
                    }
                    else
                    {
                        string[] flist = ids.ToArray(typeof(string)) as string[];
                        pending = string.Join(",", flist);
                    }

                    if (pending != string.Empty)
                        PlayerPrefs.SetString("INVITATION_SENT", pending);
                }
            }

        });

    }

}

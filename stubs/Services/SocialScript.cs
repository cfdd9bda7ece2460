// Stand-in for the platform sign-in service (Google Play Games / Game Center) with its
// achievements and leaderboard views. A local player signs in and out; opening a view logs
// which one would open and prints it to standard output, the host's screen.
using System;
using UnityEngine;

public class SocialScript : MonoBehaviour
{
    public bool isSignedIn;

    string playerName = "";

    public void signIn()
    {
        isSignedIn = true;
        playerName = "LocalPlayer";
        Debug.Log("SocialScript: signed in " + playerName);
    }

    public void signOut()
    {
        Debug.Log("SocialScript: signed out " + playerName);
        isSignedIn = false;
        playerName = "";
    }

    public void loadGoogleAchievements()
    {
        Debug.Log("SocialScript: the achievements view would open for " + playerName);
        Console.WriteLine("Achievements: " + playerName);
    }

    public void loadGoogleLeaderboard()
    {
        Debug.Log("SocialScript: the leaderboard view would open for " + playerName);
        Console.WriteLine("Leaderboard: " + playerName);
    }
}

using System;
using UnityEngine;

/// <summary>
/// Persistent singleton that owns the Steam client lifetime.
/// </summary>
public class SteamManager : MonoBehaviour
{
    // Singleton
    public static SteamManager instance;

    // Steam app id of the game
    private const uint SteamAppId = 0;

    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        { 
            Destroy(this.gameObject);
            // Returning stops a duplicate from initializing the client a second time.
            return;
        }

        try
        {
            Steamworks.SteamClient.Init(SteamAppId);
        }
        catch(Exception e)
        {
            // A failed init is only logged, so later Steam calls can still fail.
            Debug.LogException(e);
        }
    }

    // Shut down the Steam client when this manager is disabled
    private void OnDisable()
    {
        // Stops a destroyed duplicate from shutting down the shared client.
        if (instance != this) return;
        Steamworks.SteamClient.Shutdown();
    }

    // Update is called once per frame
    private void Update()
    {
        // Callbacks are only delivered while this pump runs each frame.
        Steamworks.SteamClient.RunCallbacks();
    }

    public void WipeStats()
    {
        // Passing true also clears achievements; StoreStats then uploads the reset and
        // RequestCurrentStats reloads it.
        Steamworks.SteamUserStats.ResetAll(true);
        Steamworks.SteamUserStats.StoreStats();
        Steamworks.SteamUserStats.RequestCurrentStats();
    }
}

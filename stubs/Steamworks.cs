// Stand-in for Steamworks.NET: the Steam client's language (env var STEAM_LANGUAGE) and SteamManager.
using System;
using UnityEngine;

namespace Steamworks
{
    public static class SteamApps
    {
        public static string GetCurrentGameLanguage()
        {
            var lang = Environment.GetEnvironmentVariable("STEAM_LANGUAGE");
            return string.IsNullOrEmpty(lang) ? "english" : lang;
        }
    }
}

// The Steam client stand-in is initialised from the start.
public class SteamManager : MonoBehaviour
{
    public static bool Initialized = true;
}

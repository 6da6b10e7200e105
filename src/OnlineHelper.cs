/*
 * Builds HTTP Basic Authorization header values for the matchmaker and player stats databases by
 * joining the key and password from PluginInterface with a colon and Base64-encoding the result.
 */
using System;

public static class OnlineHelper
{
    public static string GetMatchmakerDBAuthString()
    {
        string creds = PluginInterface.GetMatchmakerDBKey()+":"+PluginInterface.GetMatchmakerDBPass();
        // ASCII encoding turns any non-ASCII character in the key or password into '?' before
        // Base64.
        var data = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(creds));
        return "Basic "+data;
    }

    public static string GetPlayerStatsDBAuthString()
    {
        string creds = PluginInterface.GetPlayerStatsDBKey()+":"+PluginInterface.GetPlayerStatsDBPass();
        var data = System.Convert.ToBase64String(System.Text.Encoding.ASCII.GetBytes(creds));
        return "Basic "+data;
    }
}

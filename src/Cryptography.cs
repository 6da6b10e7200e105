using UnityEngine;

/// <summary>
/// Single entry point for encryption, so that changing the algorithm touches only this class.
/// </summary>
public static class Cryptography 
{
    // Please use the helper methods below.
    // In case we will change Cryptography method in
    // the future this class should be the only place
    // where encrypt/decrypt methods are calles and it
    // should be refactored to contain a implementation of new algorithm
    // and let the helper methods go to new method automatically.

    // Plugin for encryption. 

    public static string Encrypt(string value)
    {
        return PluginInterface.Encrypt(value);
    }

    public static string Decrypt(string value)
    {
        // Null or empty input is returned unchanged and never reaches the plugin. Encrypt has no
        // such guard.
        if (!string.IsNullOrEmpty(value))
        {
            return PluginInterface.Decrypt(value);
        }
		
		return value;
    }
}
